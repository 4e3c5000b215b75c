/*
 * Drives each command through Run, which returns the exit code and hands back the console output.
 * The assertions expect toolset folders ts1 and ts2 named "Toolset One" and "Toolset Two", and a
 * platform folder pl1 named "Platform One". They also expect every printed line to end in "\n".
 * Several tests first call "sck" without checking its result, so that a later command can rely on
 * a current kit.
 */
using System.IO;
using KitManagement.Core;
using Xunit;

namespace KM.Tests
{
    /// <summary>
    /// One test a command, run through KM.exe's entry point on kits made on disk.
    /// </summary>
    public class CommandTests : KitTestBase
    {
        [Fact]
        public void HelpListsEveryCommandAndDescribesOne()
        {
            string output;
            // With no arguments the engine lists all commands and returns 0; the list shows full
            // names such as QueryXPathValue as well as aliases such as gckrd.
            Assert.Equal(0, Run(out output));
            Assert.Contains("QueryXPathValue", output);
            Assert.Contains("gckrd", output);
            // "help qxp" resolves the alias, and the help prints each named parameter as
            // "-Name=value, -ShortName=value".
            Assert.Equal(0, Run(out output, "help", "qxp"));
            Assert.Contains("Usage: KM.exe QueryXPathValue -xpath=path [KitName]", output);
            Assert.Contains("-xpath=value, -x=value", output);
        }

        [Fact]
        public void GetKitsListsTheKitsOfTheType()
        {
            string output;
            Assert.Equal(0, Run(out output, "gk", "-t"));
            // The names come in ordinal folder order (ts1 before ts2), and the expected text ends
            // with one extra blank line.
            Assert.Equal("Toolset One\nToolset Two\n\n", output);
            Assert.Equal(0, Run(out output, "gk", "-t", "-o"));
            // The -o flag sends the same list to Results.txt, where the expected text shows the
            // newlines escaped.
            Assert.Contains("Output:\"Toolset One\\nToolset Two\\n\"", ReadOutputFile("Results.txt"));
        }

        [Fact]
        public void GetKitComponentsListsTheCurrentOrNamedToolset()
        {
            string output;
            Run(out output, "sck", "-t", "ts1");
            Assert.Equal(0, Run(out output, "gco"));
            Assert.Contains("Components for toolset Toolset One (current):", output);
            Assert.Contains("Compiler (installed)", output);
            // "tofile" has no dash, so the engine passes it as an unnamed parameter; the expected
            // file text joins the output lines with commas.
            Assert.Equal(0, Run(out output, "gco", "Toolset Two", "tofile"));
            Assert.Contains("Output:\"Components for toolset Toolset Two:, ,Optional Components:, , , ,Default Components:, ,Linker\"", ReadOutputFile("KitMgr.txt"));
            // An unknown toolset gives 1, a code the command itself returns, not the engine's -1.
            Assert.Equal(1, Run(out output, "gco", "nope"));
        }

        [Fact]
        public void GetCurrentKitPrintsTheDefault()
        {
            string output;
            // Before any "sck" there is no current toolset, so the command returns -1.
            Assert.Equal(-1, Run(out output, "gck", "-t"));
            Run(out output, "sck", "-t", "ts2");
            Assert.Equal(0, Run(out output, "gck", "-t"));
            Assert.Equal("Toolset Two\n", output);
        }

        [Fact]
        public void GetCurrentKitRepositoryDirectoryPrintsTheRepository()
        {
            string output;
            Assert.Equal(0, Run(out output, "gckrd", "-p"));
            Assert.Equal(Platforms + "\n", output);
        }

        [Fact]
        public void SetCurrentKitSelectsByNameByFolderOrTheFirst()
        {
            string output;
            // The engine accepts a call with no flags, so the missing kit type is reported by the
            // command itself with -1.
            Assert.Equal(-1, Run(out output, "sck"));
            Assert.Equal("A kit-type must be specified.\n", output);
            // With no name the first kit in folder order, ts1, becomes current.
            Assert.Equal(0, Run(out output, "sck", "-t"));
            Assert.True(IsDefault(KitRequestEnum.Toolset, "ts1"));
            // A manifest name and a folder name both select a kit, matching GetKit, which tries
            // the name first and the folder second.
            Assert.Equal(0, Run(out output, "sck", "-t", "Toolset Two"));
            Assert.True(IsDefault(KitRequestEnum.Toolset, "ts2"));
            Assert.Equal(0, Run(out output, "sck", "-t", "ts1"));
            Assert.True(IsDefault(KitRequestEnum.Toolset, "ts1"));
            Assert.Equal(-1, Run(out output, "sck", "-t", "nope"));
            Assert.Equal("Unable to find Toolset kit \"nope\"\n", output);
        }

        [Fact]
        public void SetCurrentKitRepositoryDirectoryCreatesAndStoresTheFolder()
        {
            string output;
            string folder = Path.Combine(Root, "new testsets");
            Assert.Equal(-1, Run(out output, "srd", folder));
            Assert.Equal("A kit-type must be specified.\n", output);
            Assert.Equal(0, Run(out output, "srd", "-e", folder));
            Assert.True(Directory.Exists(folder));
            // Holds because SetAllDirectory stores Path.GetFullPath of the argument, which leaves
            // an already full path unchanged.
            Assert.Equal(folder, KitManager.TestsetsAllDirectory);
        }

        [Fact]
        public void IsCurrentKitTellsWhetherTheKitIsTheDefault()
        {
            string output;
            Run(out output, "sck", "-p", "pl1");
            Assert.Equal(0, Run(out output, "ick", "-p", "Platform One"));
            Assert.Equal("True\n", output);
            Run(out output, "sck", "-t", "ts1");
            Assert.Equal(0, Run(out output, "ick", "Toolset One"));
            Assert.Equal("True\n", output);
            // A name that matches no kit returns 1, with output ending in "Did not find nope".
            Assert.Equal(1, Run(out output, "ick", "-t", "nope"));
            Assert.EndsWith("Did not find nope\n", output);
        }

        [Fact]
        public void InstallKitComponentMarksItInstalledInTheManifest()
        {
            string output;
            Run(out output, "sck", "-t", "ts1");
            Assert.Equal(0, Run(out output, "ikco", "Samples"));
            Assert.Contains("<Component name=\"Samples\" optional=\"true\" installed=\"true\" />", Manifest("ts1"));
            Assert.Equal(1, Run(out output, "ikco", "Linker"));
            Assert.Equal("Unable to install Linker\n", output);
        }

        [Fact]
        public void RemoveKitComponentMarksItUninstalledInTheManifest()
        {
            string output;
            Run(out output, "sck", "-t", "ts1");
            Assert.Equal(0, Run(out output, "rkco", "Compiler"));
            Assert.Contains("<Component name=\"Compiler\" optional=\"false\" installed=\"false\" />", Manifest("ts1"));
        }

        [Fact]
        public void DisableKitLeavesNoCurrentKitAndTellsOnlyWhenVerbose()
        {
            string output;
            Run(out output, "sck", "-t", "ts1");
            // Without -v the command prints nothing, and Disable still removes the current-toolset
            // setting.
            Assert.Equal(0, Run(out output, "dk", "-t"));
            Assert.Equal(string.Empty, output);
            Assert.False(IsDefault(KitRequestEnum.Toolset, "ts1"));
            Run(out output, "sck", "-t", "ts2");
            Assert.Equal(0, Run(out output, "dk", "-t", "-v"));
            // The text matches the format of KitManager.Disable's message.
            Assert.Equal("Disabled the current Toolset \"Toolset Two\".\n", output);
            Assert.False(IsDefault(KitRequestEnum.Toolset, "ts2"));
        }

        [Fact]
        public void RemoveKitDeletesTheKitFolder()
        {
            string output;
            Assert.Equal(0, Run(out output, "rk", "-t", "Toolset Two"));
            Assert.False(Directory.Exists(Path.Combine(Toolsets, "ts2")));
            Assert.True(Directory.Exists(Path.Combine(Toolsets, "ts1")));
        }

        [Fact]
        public void RemoveKitsDeletesEveryKitOfTheType()
        {
            string output;
            // Without a type flag the command returns -1 and both toolsets remain; with -t every
            // toolset folder goes while the single platform stays.
            Assert.Equal(-1, Run(out output, "rks", "all"));
            Assert.Equal(2, KitManager.GetKits(KitRequestEnum.Toolset).Length);
            Assert.Equal(0, Run(out output, "rks", "-t", "all"));
            Assert.Empty(KitManager.GetKits(KitRequestEnum.Toolset));
            Assert.Single(KitManager.GetKits(KitRequestEnum.Platform));
        }

        [Fact]
        public void ListKitIncludePathsPrintsFullPaths()
        {
            string output;
            Assert.Equal(0, Run(out output, "li", "-p", "pl1"));
            // The relative path "inc" is joined to the kit folder and made full, while
            // "/usr/include" is already rooted, so Path.Combine returns it unchanged.
            Assert.Equal(Path.Combine(Platforms, "pl1", "inc") + "\n/usr/include\n", output);
        }

        [Fact]
        public void QueryXPathValuePrintsTheFirstMatch()
        {
            string output;
            // Only the first '=' splits the argument, so the xpath keeps its own '=', and
            // QueryXPath prints just the first match, "Docs".
            Assert.Equal(0, Run(out output, "qxp", "-t", "-xpath=//Component[@optional='true']/@name", "ts1"));
            Assert.Equal("Docs\n", output);
        }
    }
}
