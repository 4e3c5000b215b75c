/*
 * Runs KM.exe commands in-process through KitTestBase.Run and checks their exit codes, the
 * captured console text, and the Results.txt or KitMgr.txt file that a command writes when given
 * -OutputToFile or -o. Each test starts from the fresh folder and repository that the base
 * constructor builds. The tests run one at a time, which Run's swap of the global Console.Out
 * relies on.
 */
using KitManagement.Core;
using Xunit;

namespace KM.Tests
{
    /// <summary>
    /// The commands' own rules: file output by either flag name, and the messages and codes they
    /// give.
    /// </summary>
    public class OutputTests : KitTestBase
    {
        [Fact]
        public void GetKitsWritesResultsByTheFullFlagName()
        {
            string output;
            // When writing to the file, nothing reaches the console, and the file quotes the
            // output with its newline escaped as a literal backslash-n.
            Assert.Equal(0, Run(out output, "gk", "-p", "-OutputToFile"));
            Assert.Equal(string.Empty, output);
            Assert.Contains("Output:\"Platform One\\n\"", ReadOutputFile("Results.txt"));
        }

        [Fact]
        public void SetCurrentKitNamesTheTypeAndKitAndWritesByTheFullFlagName()
        {
            string output;
            // With no kit name, Toolset One is chosen, and a second run reports that it is already
            // the default but still returns 0.
            Assert.Equal(0, Run(out output, "sck", "-t"));
            Assert.Equal("Successfully changed default Toolset to \"Toolset One\"\n", output);
            Assert.Equal(0, Run(out output, "sck", "-t"));
            Assert.Equal("The default Toolset is already configured to \"Toolset One\"\n", output);
            // Once every platform is removed, sck -p has nothing to pick and fails with -1.
            KitManager.RemoveAll(KitRequestEnum.Platform);
            Assert.Equal(-1, Run(out output, "sck", "-p"));
            Assert.Equal("There are no available Platform to set as the default.\n", output);
            // The file message repeats the name as typed, te1, rather than the manifest name that
            // the nameless runs above print.
            Assert.Equal(0, Run(out output, "sck", "-e", "-OutputToFile", "te1"));
            Assert.Equal(string.Empty, output);
            Assert.Contains("Output:\"Successfully changed default Testset to \"te1\"\"", ReadOutputFile("Results.txt"));
        }

        [Fact]
        public void RemoveKitComponentWritesToTheFileWithTheNameIntact()
        {
            string output;
            // Makes ts1 the default so that rkco acts on its manifest.
            Run(out output, "sck", "-t", "ts1");
            Assert.Equal(0, Run(out output, "rkco", "-o", "Compiler"));
            // The file ends with Environment.NewLine, not the "\n" that Run gives console text.
            Assert.EndsWith("Error code:0" + System.Environment.NewLine, ReadOutputFile("KitMgr.txt"));
            Assert.Contains("name=\"Compiler\" optional=\"false\" installed=\"false\"", Manifest("ts1"));
        }

        [Fact]
        public void RemoveKitWritesMinusOneAsTheErrorCode()
        {
            string output;
            Assert.Equal(-1, Run(out output, "rk", "-o", "-t", "nope"));
            // CRLF is replaced here because Run normalizes only the console text, not the file.
            Assert.Contains("Output:\"There is no Toolset \"nope\".\"\nError code:-1", ReadOutputFile("Results.txt").Replace("\r\n", "\n"));
        }

        [Fact]
        public void ListKitIncludePathsFailsWithoutADefaultAndWritesTheFileWhenAsked()
        {
            string output;
            Assert.Equal(-1, Run(out output, "li", "-p"));
            Assert.StartsWith("A default kit is not defined", output);
            Run(out output, "sck", "-p");
            Assert.Equal(0, Run(out output, "li", "-p", "-o"));
            // The last include path, /usr/include, is followed by an escaped newline and then the
            // error code on its own line.
            Assert.Contains("/usr/include\\n\"\nError code:0", ReadOutputFile("Results.txt").Replace("\r\n", "\n"));
        }
    }
}
