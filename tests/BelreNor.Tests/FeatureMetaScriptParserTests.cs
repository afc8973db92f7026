/*
 * Checks that each block comment's meta script is read as a feature name followed by task lines.
 * It also checks that scripts naming the same feature are merged into one.
 */
using System.Collections.Generic;
using BelreNor.Utils;
using Xunit;

namespace BelreNor.Tests
{
    public class FeatureMetaScriptParserTests
    {
        [Fact]
        public void ParseAndMerge_GivesOneScriptPerFeature()
        {
            // The third block names 'Door' with a capital letter, so merging is expected to ignore
            // case, keep the first spelling and append that block's tasks in order.
            string source =
                "/*\n!=->\n    door\n    open\n<-=!\n*/\n" +
                "void f(void) {}\n" +
                "/*\n!=->\n    motor\n    start\n<-=!\n*/\n" +
                "/*\n!=->\n    Door\n    close\n    lock\n<-=!\n*/\n";
            var parser = new FeatureMetaScriptParser(new MetaScriptParser());

            List<FeatureMetaScript> scripts = parser.ParseMetaScripts(source);
            Assert.Equal(new FeatureMetaScript("door", new[] { "open" }), scripts[0]);

            // The merged list keeps the order in which features first appear, so door comes before
            // motor.
            Assert.Equal(new List<FeatureMetaScript> {
                new FeatureMetaScript("door", new[] { "open", "close", "lock" }),
                new FeatureMetaScript("motor", new[] { "start" }) }, parser.MergeCommonTasks(scripts));
        }
    }
}
