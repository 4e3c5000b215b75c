/*
 * Tests the command that lists the kit types and the commands that read or change each type's
 * repository folder, checking the printed text and KitManager's ToolsetsAllDirectory and
 * PlatformsAllDirectory properties against the paths that the base constructor registered.
 */
using System.IO;
using KitManagement.Core;
using Xunit;

namespace KM.Tests
{
    /// <summary>
    /// The kit-type and repository commands that Program registers beside the others.
    /// </summary>
    public class RepositoryCommandTests : KitTestBase
    {
        [Fact]
        public void GetAvailableKitTypesListsTheTypesWithTheirFlags()
        {
            string output;
            Assert.Equal(0, Run(out output, "gakt"));
            // Each type appears with its flag letter, and the console text ends with an extra
            // blank line.
            Assert.Equal("Toolset (t)\nPlatform (p)\nTestset (e)\n\n", output);
            Assert.Equal(0, Run(out output, "gakt", "-OutputToFile"));
            Assert.Equal(string.Empty, output);
            Assert.Contains("Output:\"Toolset (t)\\nPlatform (p)\\nTestset (e)\\n\"", ReadOutputFile("Results.txt"));
        }

        [Fact]
        public void GetCurrentKitDirectoryPrintsTheRepositoryByFullOrShortFlag()
        {
            string output;
            // The type flag is accepted as the full type name or as a short form; two letters, as
            // in -te and -to, tell Testset from Toolset.
            Assert.Equal(0, Run(out output, "gckd", "-Toolset"));
            Assert.Equal(Toolsets + "\n", output);
            Assert.Equal(0, Run(out output, "gckd", "-te"));
            Assert.Equal(Testsets + "\n", output);
        }

        [Fact]
        public void SetCurrentKitDirectoryChangesTheRepositoryByFullOrShortFlag()
        {
            string output;
            string folder = Path.Combine(Root, "other");
            // Without a type flag sckd fails, and the platform repository keeps the path that the
            // base constructor set.
            Assert.Equal(-1, Run(out output, "sckd", folder));
            Assert.Equal(Platforms, KitManager.PlatformsAllDirectory);
            Assert.Equal(0, Run(out output, "sckd", "-Platform", folder));
            Assert.Equal(folder, KitManager.PlatformsAllDirectory);
            Assert.Equal(0, Run(out output, "sckd", "-to", folder));
            Assert.Equal(folder, KitManager.ToolsetsAllDirectory);
            // The message is the one from the last run, for the Toolset change.
            Assert.Equal("Successfully changed Toolset repository to \"" + folder + "\"\n", output);
        }

        [Fact]
        public void SetKitAllDirectoryChangesTheRepositoryOfTheFlaggedType()
        {
            string output;
            string folder = Path.Combine(Root, "other");
            // Unlike sckd, skad without a type flag succeeds and changes the Toolset repository.
            Assert.Equal(0, Run(out output, "skad", folder));
            Assert.Equal(folder, KitManager.ToolsetsAllDirectory);
            // The Testsets path is just an existing folder to point at; only the platform
            // repository moves, as the next two checks confirm.
            Assert.Equal(0, Run(out output, "skad", "-pl", "-o", Testsets));
            Assert.Equal(Testsets, KitManager.PlatformsAllDirectory);
            Assert.Equal(folder, KitManager.ToolsetsAllDirectory);
            Assert.Contains("Error code:0", ReadOutputFile("Results.txt"));
            // Without a folder argument, skad fails and prints some message.
            Assert.Equal(-1, Run(out output, "skad"));
            Assert.NotEqual(string.Empty, output);
        }
    }
}
