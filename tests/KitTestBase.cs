using System;
using System.IO;
using KitManagement.Core;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace KM.Tests
{
    /// <summary>
    /// Gives each test its own application data folder (through XDG_CONFIG_HOME) and a repository
    /// with two toolsets, one platform and one testset, and runs KM.exe's entry point in-process.
    /// </summary>
    public abstract class KitTestBase : IDisposable
    {
        protected readonly string Root;
        protected readonly string Toolsets;
        protected readonly string Platforms;
        protected readonly string Testsets;

        protected KitTestBase()
        {
            Root = Path.Combine(Path.GetTempPath(), "km-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Root, "config"));
            Toolsets = Path.Combine(Root, "toolsets");
            Platforms = Path.Combine(Root, "platforms");
            Testsets = Path.Combine(Root, "testsets");
            WriteKit(Toolsets, "ts1", "<Kit name=\"Toolset One\"><Component name=\"Compiler\" optional=\"false\" installed=\"true\"/>"
                + "<Component name=\"Docs\" optional=\"true\" installed=\"false\"/><Component name=\"Samples\" optional=\"true\"/></Kit>");
            WriteKit(Toolsets, "ts2", "<Kit name=\"Toolset Two\"><Component name=\"Linker\" optional=\"false\"/></Kit>");
            WriteKit(Platforms, "pl1", "<Kit name=\"Platform One\"><IncludePath>inc</IncludePath><IncludePath>/usr/include</IncludePath></Kit>");
            WriteKit(Testsets, "te1", "<Kit name=\"Testset One\"/>");
            KitManager.SetToolsetsAllDirectory(Toolsets);
            KitManager.SetPlatformsAllDirectory(Platforms);
            KitManager.SetTestsetsAllDirectory(Testsets);
        }

        public void Dispose()
        {
            Directory.Delete(Root, true);
        }

        protected static void WriteKit(string repository, string folder, string manifest)
        {
            Directory.CreateDirectory(Path.Combine(repository, folder));
            File.WriteAllText(Path.Combine(repository, folder, "manifest.xml"), manifest);
        }

        /// <summary>
        /// Runs KM.exe's entry point with the arguments and returns its exit code and console output.
        /// </summary>
        protected static int Run(out string output, params string[] args)
        {
            StringWriter writer = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(writer);
            try
            {
                return (int)typeof(KitManager).Assembly.EntryPoint.Invoke(null, new object[] { args });
            }
            finally
            {
                Console.SetOut(console);
                output = writer.ToString().Replace("\r\n", "\n");
            }
        }

        /// <summary>
        /// Reads a file that a command wrote under the test's folder (Results.txt or KitMgr.txt),
        /// wherever its backslash path put it.
        /// </summary>
        protected string ReadOutputFile(string name)
        {
            return File.ReadAllText(Directory.GetFiles(Root, name, SearchOption.AllDirectories)[0]);
        }

        protected string Manifest(string folder)
        {
            return File.ReadAllText(Path.Combine(Toolsets, folder, "manifest.xml"));
        }

        protected static bool IsDefault(KitRequestEnum kitType, string name)
        {
            return ((Kit)KitManager.GetKit(kitType, name)).IsDefault;
        }
    }
}
