/*
 * Checks FeatureFinder's three ways of finding features on disk: by file extension, by a meta-file
 * name pattern within listed folders, and by one sub-folder per feature. The finder is built on
 * the file system wrappers and FileGlobber.
 */
using System.Collections.Generic;
using System.IO;
using BelreNor.Features;
using SystemWrapper.IO;
using Xunit;

namespace BelreNor.Tests
{
    public class FeatureFinderTests : TempFolderTest
    {
        private readonly FeatureFinder _finder = new FeatureFinder(new PathWrap(), new DirectoryWrap(), new FileGlobber());

        [Fact]
        public void FindByExtensionConvention_TakesEachFileOfTheExtension()
        {
            string door = Write("door.cpp", "");
            Write("notes.txt", "");

            // The .txt file is expected to be ignored. The matched file's path is expected as the
            // third argument, with the second left empty.
            Assert.Equal(new Feature("door", "", door), Assert.Single(_finder.FindByExtensionConvention(Root, ".cpp")));
        }

        [Fact]
        public void FindByNamingConvention_NamesEachMetaFile()
        {
            string door = Write("a/door.feature.cpp", "");
            Write("a/door.cpp", "");

            // A folder that does not exist is expected to be skipped without an error, and
            // door.cpp does not match the pattern.
            var features = _finder.FindByNamingConvention(new[] { At("a"), At("missing") }, "*.feature.cpp");

            Assert.Equal(new Feature("door", door), Assert.Single(features));
        }

        [Fact]
        public void FindByFolderConvention_TakesEachFeatureFolder()
        {
            string door = Write("features/door/door.c", "");
            string motor = Write("features/motor/motor.cpp", "");
            string lampMeta = Write("features/lamp/meta.c", "");
            Write("features/lamp/notes.txt", "");
            string gate = Write("features/gate/gate.cpp", "");
            Write("features/gate/meta.c", "");
            Write("features/_shared/shared.c", "");

            // Expected: four features, with _shared skipped. A folder holding files of the given
            // extension yields that file's path last. A folder with only the meta file, or with a
            // differently named .c file as door has, yields that path second. gate has both files
            // but is expected with only its .cpp path.
            var features = _finder.FindByFolderConvention(At("features"), "meta.c", "cpp");

            Assert.Equal(4, features.Count);
            Assert.Equal(new Feature("gate", "", gate), FeatureFinder.FindFeature(features, "gate"));
            // The HashSet lookup shows that Feature equality and hashing agree.
            Assert.Contains(new Feature("door", door, ""), new HashSet<Feature>(features));
            Assert.Equal(new Feature("door", door, ""), FeatureFinder.FindFeature(features, "door"));
            Assert.Equal(new Feature("motor", "", motor), FeatureFinder.FindFeature(features, "motor"));
            Assert.Equal(new Feature("lamp", lampMeta, ""), FeatureFinder.FindFeature(features, "lamp"));
            Assert.Null(FeatureFinder.FindFeature(features, "_shared"));
        }
    }
}
