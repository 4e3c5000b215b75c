/*
 * Points the repository directory of one or more kit types at the path given as the second unnamed
 * argument. Execute first checks that the path is present. It then calls
 * KitManager.SetToolsetsAllDirectory, SetPlatformsAllDirectory and SetTestsetsAllDirectory, in
 * that order, for each type whose flag is set. The kitTypes list records which calls were made,
 * both to detect that no type was flagged and to build the final message. Unlike the commands that
 * pick one type, several type flags can be combined in one run here.
 */
using System.Collections.Generic;
using System.Security.Principal;

using CLI.Core;
using KitManagement.Core;


namespace KM
{
    class SetCurrentKitDirectoryCommand : CLICommand
    {
        public override string Alias
        {
            get { return "sckd"; }
        }

        public override string HelpSummary
        {
            get { return "Sets the default kit directory."; }
        }

        public override string Name
        {
            get { return "SetCurrentKitDirectory"; }
        }

        public override string Usage
        {
            get { return "SetCurrentKitDirectory [Kit Name] [Kit Directory Path]"; }
        }

        public override CLIUnnamedParameter[] UnNamedParameters
        {
            get
            {
                // Execute takes the path from index 1 of unnamedArgs and never reads a separate
                // kit name.
                List<CLIUnnamedParameter> unnamedParams
                    = new List<CLIUnnamedParameter>();

                unnamedParams.Add(new CLIUnnamedParameter(
                    "Kit Name", "The name of the kit to set as the default."));
                unnamedParams.Add(new CLIUnnamedParameter(
                    "Kit Directory Path", "The directory of a kit to set as the default."));

                return unnamedParams.ToArray();
            }
        }

        public override string Notes
        {
            get
            {
                System.Text.StringBuilder notes = new System.Text.StringBuilder();

                notes.Append("If the directory specified does not exist, it will be ");
                notes.Append("created. Kit in the existing repository will not ");
                notes.Append("be moved, modified, or affected by this command. ");
                notes.Append("However, changing the repository location will prevent ");
                notes.Append("kit in the old repository from being found.");

                return notes.ToString();
            }
        }

        public override WindowsBuiltInRole RequiredExecutionLevel
        {
            get { return WindowsBuiltInRole.Administrator; }
        }

        public override CLIFlag[] Flags
        {
            get
            {
                List<CLIFlag> flags = new List<CLIFlag>();
                // The short names here have two letters (to, pl, te). Execute checks each long and
                // short name, so both must stay in step with those checks.
                flags.Add(new CLIFlag("Toolset", "to", "Sets current BREW MP Toolset."));
                flags.Add(new CLIFlag("Platform", "pl", "Sets current BREW MP Platform."));
                flags.Add(new CLIFlag("Testset", "te", "Sets current BREW MP Testset."));
                flags.Add(new CLIFlag("OutputToFile", "o", "Outputs the results to a file Results.txt in folder KM under user's application data folder."));
                return flags.ToArray();
            }
        }

        
        public override int Execute(
            List<string> unnamedArgs,
            Dictionary<string, string> namedArgs,
            List<string> flags)
        {
            bool outputToFile = false;
            if (flags.Contains("OutputToFile") || flags.Contains("o"))
                outputToFile = true;
            
            // Filled in the same order the setters run, so it can be joined straight into the
            // success message.
            List<KitRequestEnum> kitTypes = new List<KitRequestEnum>();

            /* If the user did not provide a valid folder as
             * the directory to the current repository, then
             * error out. */
            if (unnamedArgs.Count < 2)
            {
                // Tested before the flags, so a missing path is reported even when no kit type is
                // flagged.
                OutputHelper.WriteResults("A path must be specified.",
                    -1, outputToFile);
                return -1;
            }
            else
            {
                try
                {
                    /* Set the current kit directory to the directory that the 
                     * user specified. */
                    if( flags.Contains("Toolset") || flags.Contains("to") ){
                        kitTypes.Add(KitRequestEnum.Toolset);
                        // Each setter gets the same path. If a later setter throws, the earlier
                        // ones stay applied, because nothing is undone before the failure is
                        // returned.
                        KitManager.SetToolsetsAllDirectory(unnamedArgs[1]);
                    }

                    if (flags.Contains("Platform") || flags.Contains("pl"))
                    {
                        kitTypes.Add(KitRequestEnum.Platform);
                        KitManager.SetPlatformsAllDirectory(unnamedArgs[1]);
                    }

                    if (flags.Contains("Testset") || flags.Contains("te"))
                    {
                        kitTypes.Add(KitRequestEnum.Testset);
                        KitManager.SetTestsetsAllDirectory(unnamedArgs[1]);
                    }
                    
                }
                catch(System.Exception e)
                {
                    // Reports the message of the first failing setter with -1. The kit-type check
                    // below is skipped on this path.
                    OutputHelper.WriteResults(e.Message,
                        -1, outputToFile);
                    return -1;
                }
                // Checked only after the try. With no type flag no setter has run, so this failure
                // leaves every repository as it was.
                if (kitTypes.Count == 0)
                {
                    OutputHelper.WriteResults("A kit-type must be specified.",
                        -1, outputToFile);
                    return -1;
                }

                /* Success */
                string returnString = string.Format(
                    "Successfully changed {0} repository to \"{1}\"",
                    string.Join(", ", kitTypes), unnamedArgs[1]);
                // string.Join lists the types in the order they were added. For example, -to -te
                // with path "repo" gives: Successfully changed Toolset, Testset repository to
                // "repo".
                OutputHelper.WriteResults(returnString,
                    CLIConstants.SUCCESS_CODE, outputToFile);
                return CLIConstants.SUCCESS_CODE;
            }
        }
    }
}
