/*
 * Sets the repository directory for a single kit type to the path given as the second unnamed
 * argument. Execute turns the -t, -p and -e flags into one KitRequestEnum and validates the path
 * before the type. It then calls the matching KitManager setter inside a try, so a failure comes
 * back as the exception message with -1. The path check, the type check and the setter call must
 * each pass before the success message is written.
 */
using System.Collections.Generic;
using System.Security.Principal;

using CLI.Core;
using KitManagement.Core;


/* Sets the current kit repository directory.
 * Returns success if the specified directory could be
 * set as the current repository. Otherwise returns
 * failure.
 */
namespace KM
{
    class SetCurrentKitRepositoryDirectoryCommand : CLICommand
    {
        public override string Name
        {
            get { return "SetCurrentKitRepositoryDirectory"; }
        }

        public override string Alias
        {
            get { return "srd"; }
        }

        public override string HelpSummary
        {
            get { return "Sets the repository location for a specified kit-type"; }
        }

        public override string Usage
        {
            get { return "SetCurrentKitRepositoryDirectory <Directory Path>"; }
        }

        public override string Notes
        {
            get
            {
                System.Text.StringBuilder notes = new System.Text.StringBuilder();

                notes.Append("If the directory specified does not exist, it will be ");
                notes.Append("created. Kits in the existing repository will not ");
                notes.Append("be moved, modified, or affected by this command. ");
                notes.Append("However, changing the repository location will prevent ");
                notes.Append("kits in the old repository from being found.");

                return notes.ToString();
            }
        }

        public override WindowsBuiltInRole RequiredExecutionLevel
        {
            get { return WindowsBuiltInRole.Administrator; }
        }

        public override CLIUnnamedParameter[] UnNamedParameters
        {
            get
            {
                List<CLIUnnamedParameter> unnamedParameters
                    = new List<CLIUnnamedParameter>();

                // Execute reads only index 1 of unnamedArgs, as the directory path; no kit name is
                // used.
                unnamedParameters.Add(new CLIUnnamedParameter("Kit Name",
                    "The name of the kit to set as the default."));
                unnamedParameters.Add(new CLIUnnamedParameter("Kit Directory",
                    "The directory name of a kit to set as the default."));

                return unnamedParameters.ToArray();
            }
        }

        public override CLIFlag[] Flags
        {
            get
            {
                List<CLIFlag> flags = new List<CLIFlag>();
                // Execute checks these long names and one-letter short names. They differ from the
                // two-letter short names that SetCurrentKitDirectory uses for the same types.
                flags.Add(new CLIFlag("Toolset", "t", "Returns current BREW MP Toolset."));
                flags.Add(new CLIFlag("Platform", "p", "Returns current BREW MP Platform."));
                flags.Add(new CLIFlag("Testset", "e", "Returns current BREW MP Testset."));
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

            // Each later check overwrites the earlier one, so with several flags the last wins: -t
            // -p -e sets only the testset repository. The value remains NONE when no type flag is
            // given.
            KitRequestEnum kitType = KitRequestEnum.NONE;

            if (flags.Contains("Toolset") || flags.Contains("t"))
                kitType = KitRequestEnum.Toolset;
            if (flags.Contains("Platform") || flags.Contains("p"))
                kitType = KitRequestEnum.Platform;
            if (flags.Contains("Testset") || flags.Contains("e"))
                kitType = KitRequestEnum.Testset;

            /* If the user did not provide a valid folder as
             * the directory to the current repository, then
             * error out. */
            if (unnamedArgs.Count < 2)
            {
                // The path check comes first, so a call with neither a path nor a type reports the
                // missing path.
                OutputHelper.WriteResults("A path must be specified.",
                    -1, outputToFile);
                return -1;
            }
            else if (kitType == KitRequestEnum.NONE)
            {
                // Without this check no setter below would match, and the command would still go
                // on to report success.
                OutputHelper.WriteResults("A kit-type must be specified.",
                    -1, outputToFile);
                return -1;
            }
            else
            {
                try
                {
                    /* Set the current kit directory to the directory that the 
                     * user specified. */
                    if (kitType == KitRequestEnum.Toolset)
                    {
                        // Exactly one of these three calls runs, since kitType holds a single
                        // value that cannot be NONE here.
                        KitManager.SetToolsetsAllDirectory(unnamedArgs[1]);
                    }
                    if (kitType == KitRequestEnum.Platform)
                    {
                        KitManager.SetPlatformsAllDirectory(unnamedArgs[1]);
                    }
                    if (kitType == KitRequestEnum.Testset)
                    {
                        KitManager.SetTestsetsAllDirectory(unnamedArgs[1]);
                    }
                }
                catch (System.Exception e)
                {
                    // An exception from the setter ends the command with its message and -1,
                    // skipping the success report.
                    OutputHelper.WriteResults(e.Message, 
                        -1, outputToFile);
                    return -1;
                }

            }

            /* Success */

            string returnString = string.Format(
                "Successfully changed kit repository to \"{0}\"", 
                unnamedArgs[1]);
            // Only the final else branch reaches this point, so unnamedArgs[1] exists. For path
            // "repo" the message reads: Successfully changed kit repository to "repo". The message
            // does not name the kit type.
            OutputHelper.WriteResults(returnString, 
                CLIConstants.SUCCESS_CODE, outputToFile);
            return CLIConstants.SUCCESS_CODE;
        }
    }
}
