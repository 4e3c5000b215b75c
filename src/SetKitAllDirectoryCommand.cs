using System.Collections.Generic;
using System.Security.Principal;

using CLI.Core;
using KitManagement.Core;

namespace KM
{
    /// <summary>
    /// Command that sets the toolset repository directory from the second unnamed argument. The
    /// kit-type flags are declared but not read in Execute.
    /// </summary>
    class SetKitAllDirectoryCommand : CLICommand 
    {
        public override string Name
        {
            get { return "SetKitAllDirectory"; }
        }

        public override string Alias
        {
            get { return "skad"; }
        }

        public override string HelpSummary
        {
            get { return "Creates the specified environment variable per kit-type."; }
        }

        public override string Usage
        {
            get { return "SetKitAllDirectory [Kit-Type] [Directory Path]"; }
        }

        public override CLIUnnamedParameter[] UnNamedParameters
        {
            get {
                List<CLIUnnamedParameter> CLIUnnamedParameters
                    = new List<CLIUnnamedParameter>();

                CLIUnnamedParameters.Add(new CLIUnnamedParameter("", ""));

                return CLIUnnamedParameters.ToArray();
            }
        }

        public override CLIFlag[] Flags
        {
            get
            {
                List<CLIFlag> flags = new List<CLIFlag>();
                flags.Add(new CLIFlag("Toolset", "to", "Returns current BREW MP Toolset."));
                flags.Add(new CLIFlag("Platform", "pl", "Returns current BREW MP Platform."));
                flags.Add(new CLIFlag("Testset", "te", "Returns current BREW MP Testset."));
                flags.Add(new CLIFlag("OutputToFile", "o", "Outputs the results to a file results.txt in folder PM under user's application data folder."));
                return flags.ToArray();
            }
        }

        public override int Execute(
            List<string> unnamedParameters, 
            Dictionary<string, string> namedParmaeters, 
            List<string> flags)
        {
            bool outputToFile = false;
            // File output is chosen by the argument count rather than by the "o" flag: exactly
            // three unnamed arguments turns it on.
            if (unnamedParameters.Count == 3)
                outputToFile = true;
            

            string directory = "";
            try
            {
                // Fewer than two unnamed arguments makes this index throw. The empty catch then
                // swallows the exception, as it does any error from the setter.
                directory = unnamedParameters[1];

                KitManager.SetToolsetsAllDirectory(directory);
                     
            }
            catch
            {
            }

            // The result is 1 on every path, including failures, and no message is written.
            return 1;

        }
    }
}
