#:project ../src/BelreNor.csproj
#:project ../stubs/SystemWrapper/SystemWrapper.csproj
#:property Nullable=disable
// The BelreNor library's example: reads a C test file and prints its mocked headers with their
// options, its test expectations, its flavours as MSBuild properties, and the .c files linked to
// its headers in the given source folders (default: the test file's folder).
// Run: dotnet run examples/example.cs -- <test.c> [<source folder>...]
using System;
using System.IO;
using System.Linq;
using BelreNor;
using BelreNor.Flavours;
using BelreNor.Parsers;
using BelreNor.Utils;
using SystemWrapper.IO;

string testFile = args[0];
string source = File.ReadAllText(testFile);
string[] sourceFolders = args.Length > 1 ? args.Skip(1).ToArray() : new[] { Path.GetDirectoryName(Path.GetFullPath(testFile)) };
var parser = new CFileParser(new OptionParser());

Console.WriteLine("Mocked headers:");
var mocks = parser.FindFilesFromIncludedFileList(parser.GetIncludedFileListWithMetadata(source), "mock_");
string[] configs = parser.GetEmbeddedConfigMetadata(mocks);
for (int i = 0; i < mocks.Length; i++)
    Console.WriteLine("  " + (configs[i] == string.Empty ? "#" + mocks[i].FileName : configs[i]));

Console.WriteLine("Test expectations:");
foreach (var expectation in new ExpectationsParser(parser, new OptionParser()).ParseExpectations(source, "test"))
    Console.WriteLine("  " + expectation);

Console.WriteLine("Flavours:");
var flavours = new TestFlavours(new MetaScriptParser()).GetEncodedFlavours(parser.GetCommentedBlocks(source));
foreach (var line in TestFlavoursFormatter.FormatToMSBuildProperties(flavours))
    Console.WriteLine(line);

Console.WriteLine("Source links:");
var links = new SourceLinkFinder(new FileWrap(), parser).FindLinks(source, sourceFolders);
foreach (var line in SourceLinkFormatter.FormatToMSBuildProperties(links, "Compile"))
    Console.WriteLine(line);
