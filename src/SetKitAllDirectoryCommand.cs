/*
 * The index read and the setter call share one try, so a missing argument and a setter exception
 * are both reported as the exception message with -1. Platform is tested before Testset, and
 * anything else falls through to toolsets. Success writes one fixed message naming the directory
 * and returns CLIConstants.SUCCESS_CODE.
 */
using System.Collections.Generic;
using System.Security.Principal;

using CLI.Core;
using KitManagement.Core;

namespace KM
{
    /// <summary>
    /// Command that sets the repository directory of the flagged kit type, the toolset's when none
    /// is flagged, from the second unnamed argument.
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
                List<CLIUnnamedParameter> unnamedParameters
                    = new List<CLIUnnamedParameter>();

                // The single declared parameter has an empty name and description; Execute takes
                // the path from index 1.
                unnamedParameters.Add(new CLIUnnamedParameter("", ""));

                return unnamedParameters.ToArray();
            }
        }

        public override CLIFlag[] Flags
        {
            get
            {
                List<CLIFlag> flags = new List<CLIFlag>();
                // Execute never tests "Toolset" or "to". The toolset setter is the fallback
                // branch, so passing this flag has the same effect as passing no type flag.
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
            if (flags.Contains("OutputToFile") || flags.Contains("o"))
                outputToFile = true;
            

            // Starts empty so the success message can use it after the try. On success it holds
            // unnamedParameters[1], because the try only completes after that assignment.
            string directory = "";
            try
            {
                // Fewer than two unnamed arguments makes this index throw, and the catch reports it
                // as it does any error from the setter.
                directory = unnamedParameters[1];

                // Platform is tested before Testset, so with both -pl and -te only the platform
                // directory is set. In the other commands the last flag wins instead.
                if (flags.Contains("Platform") || flags.Contains("pl"))
                    KitManager.SetPlatformsAllDirectory(directory);
                else if (flags.Contains("Testset") || flags.Contains("te"))
                    KitManager.SetTestsetsAllDirectory(directory);
                else
                    KitManager.SetToolsetsAllDirectory(directory);
                     
            }
            catch (System.Exception e)
            {
                OutputHelper.WriteResults(e.Message, -1, outputToFile);
                return -1;
            }

            // For path "repo" this reports: Successfully changed kit repository to "repo",
            // whichever kit type was set.
            OutputHelper.WriteResults(string.Format("Successfully changed kit repository to \"{0}\"", directory), CLIConstants.SUCCESS_CODE, outputToFile);
            return CLIConstants.SUCCESS_CODE;

        }
    }
}
