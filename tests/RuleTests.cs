/*
 * Checks how the command engine parses arguments and refuses bad ones, and calls the kit library
 * directly (GetKit, QueryXPath, GetKits) for the rules the commands rest on. Every test uses the
 * two toolsets, one platform and one testset that the base constructor writes.
 */
using System.IO;
using KitManagement.Core;
using Xunit;

namespace KM.Tests
{
    /// <summary>
    /// The engine's parsing and refusal rules, and the kit library's rules that the commands rest on.
    /// </summary>
    public class RuleTests : KitTestBase
    {
        [Fact]
        public void EngineSplitsNamedParametersAtTheFirstEqualsAndKeepsTheCommandWordFirst()
        {
            string output;
            // The command word in capitals is accepted. The XPath holds an '=' of its own, so
            // splitting only at the first '=' keeps the whole expression. Docs' installed
            // attribute in ts1 is "false".
            Assert.Equal(0, Run(out output, "QUERYXPATHVALUE", "-t", "-x=//Component[@name='Docs']/@installed", "Toolset One"));
            Assert.Equal("false\n", output);
        }

        [Fact]
        public void EngineRefusesUnknownCommandsFlagsAndNamedParametersWithoutRunning()
        {
            string output;
            Assert.Equal(-1, Run(out output, "nope"));
            // The refusal names the command and lists the known commands, GetKits among them.
            Assert.Contains("Unknown command \"nope\"", output);
            Assert.Contains("GetKits", output);
            // Flags are case-sensitive: -T is refused, and the usage of SetCurrentKit follows.
            Assert.Equal(-1, Run(out output, "sck", "-T", "ts1"));
            Assert.Equal("Unknown flag \"-T\".\nUsage: KM.exe SetCurrentKit [-t] [-p] [-e] <Kit Name>\n", output);
            Assert.Equal(-1, Run(out output, "sck", "-t", "-name=ts1"));
            // The refused named parameter stops the command before it runs, so ts1 is not made the
            // default.
            Assert.False(IsDefault(KitRequestEnum.Toolset, "ts1"));
            Assert.Equal(-1, Run(out output, "gck", "-P"));
        }

        [Fact]
        public void EngineReportsAnExceptionAndItsInnerException()
        {
            string output;
            Assert.Equal(-1, Run(out output, "rk", "-t", "nope"));
            // The outer message comes first, and the inner exception's message follows on the next
            // line.
            Assert.EndsWith("Unable to remove Toolset \"nope\"\nThere is no Toolset \"nope\".\n", output);
            Assert.Equal(-1, Run(out output, "rks", "-t"));
            Assert.Equal("A kit-type must be specified.\n", output);
        }

        [Fact]
        public void GetKitMatchesTheNameBeforeTheFolderName()
        {
            // Adds a folder named "Toolset Two" whose manifest says "Third". The lookup still
            // returns the kit named Toolset Two (folder ts2), because names match before folder
            // names. ts1 is found by folder name alone.
            WriteKit(Toolsets, "Toolset Two", "<Kit name=\"Third\"/>");
            Assert.Equal("Toolset Two", ((Kit)KitManager.GetKit(KitRequestEnum.Toolset, "Toolset Two")).Name);
            Assert.Equal("Toolset One", ((Kit)KitManager.GetKit(KitRequestEnum.Toolset, "ts1")).Name);
            // A lookup searches only the repository of the requested type, so a toolset folder
            // name finds no platform.
            Assert.Null(KitManager.GetKit(KitRequestEnum.Platform, "ts1"));
        }

        [Fact]
        public void QueryXPathReturnsZeroWithTheValueOrOneWhenNothingMatches()
        {
            Kit platform = (Kit)KitManager.GetKit(KitRequestEnum.Platform, "pl1");
            string value = "unchanged";
            // IncludePath[2] selects the second path, so the result is 0 and value becomes
            // "/usr/include". When nothing matches, the result is 1 and value keeps its prior
            // content.
            Assert.Equal(0, platform.QueryXPath("//IncludePath[2]", ref value));
            Assert.Equal("/usr/include", value);
            value = "unchanged";
            Assert.Equal(1, platform.QueryXPath("//Component", ref value));
            Assert.Equal("unchanged", value);
        }

        [Fact]
        public void DisableRefusesAValueThatIsNoKitType()
        {
            string output;
            Assert.Equal(-1, Run(out output, "dk"));
            Assert.StartsWith("Unable to disable current toolset.\n", output);
        }

        [Fact]
        public void GetKitsSkipsFoldersWithoutAManifestAndReturnsTheTypedArray()
        {
            // A folder without manifest.xml is not counted, so the toolsets still number 2.
            Directory.CreateDirectory(Path.Combine(Toolsets, "empty"));
            Assert.Equal(2, KitManager.GetKits(KitRequestEnum.Toolset).Length);
            // Testsets come back as a Testset[] array, and NONE gives an empty array.
            Assert.IsType<Testset[]>(KitManager.GetKits(KitRequestEnum.Testset));
            Assert.Empty(KitManager.GetKits(KitRequestEnum.NONE));
        }
    }
}
