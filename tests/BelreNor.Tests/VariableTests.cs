/*
 * Checks how a C declaration is split into type, qualifiers, name, pointer depth and array length.
 * It also checks how fixed-width integer type names are ranked by their encoded size.
 */
using BelreNor.Parsers;
using Xunit;

namespace BelreNor.Tests
{
    public class VariableTests
    {
        [Fact]
        public void Variable_SplitsQualifiersPointersAndArrays()
        {
            var text = new Variable("static const char *", "*name");
            Assert.Equal("name", text.Name);
            Assert.Equal("char", text.Type);
            Assert.Equal("static const char", text.TypeWithQualifiers);
            // Stars are counted from both the type and the name, one each here. ToString then puts
            // all of them after the qualified type.
            Assert.Equal(2, text.PointerDepth);
            Assert.Equal("static const char** name", text.ToString());

            var table = new Variable("unsigned int", "table[10]");
            Assert.Equal("unsigned int", table.Type);
            Assert.Equal("table", table.Name);
            Assert.True(table.isArray);
            Assert.Equal(10, table.ArrayLength);
            // Empty brackets still mark an array, but with a length of 0.
            Assert.Equal(0, new Variable("u8", "buf[]").ArrayLength);
            Assert.False(table.Matches(new Variable("unsigned int", "other[4]")));

            Assert.True(Variable.CreateReturnVariable("void").isVoidType);
            // A void pointer does not count as a void type; only plain void does.
            Assert.False(new Variable("void*", "p").isVoidType);
        }

        [Fact]
        public void Variable_ComparesEncodedTypeSizes()
        {
            var u8 = new Variable("u8", "a");
            var u16 = new Variable("u16", "b");
            // uint32_t encodes 32 bits, while plain int has no fixed width and gives 0.
            Assert.Equal(32, new Variable("uint32_t", "c").EncodedTypeSize);
            Assert.Equal(0, new Variable("int", "d").EncodedTypeSize);
            Assert.True(u8.TypeComparableTo(u16));
            // s8 and u8 are not comparable, even though Compare below treats them as equal width.
            Assert.False(new Variable("s8", "e").TypeComparableTo(u8));
            // Two identical int types are not comparable, so a size of 0 rules out comparison.
            Assert.False(new Variable("int", "f").TypeComparableTo(new Variable("int", "g")));
            // Compare returns 1 when the second variable is wider, -1 when the first is wider, and
            // 0 for equal widths.
            Assert.Equal(1, Variable.Compare(u8, u16));
            Assert.Equal(-1, Variable.Compare(u16, u8));
            Assert.Equal(0, Variable.Compare(u8, new Variable("s8", "h")));
        }
    }
}
