using System;
using System.Security.Principal;
using System.Collections.Generic;

using CLI.Core;
using KitManagement.Core;

namespace KM
{
    /// <summary>
    /// Prints the directory that KitManager reports for all kits of the selected type.
    /// </summary>
    class GetCurrentKitDirectoryCommand : CLICommand
    {
        #region Properties
        /// <summary>
        /// Gets the name of the command.
        /// </summary>
        public override string Name
        {
            get { return "GetCurrentKitDirectory"; }
        }

        /// <summary>
        /// Gets a short alias for the command.  
        /// For example, the alias for the VersionCommand is 'v'
        /// </summary>
        public override string Alias
        {
            get { return "gckd"; }
        }

        /// <summary>
        /// Gets a help summary suitable for when the MasterCommand lists all commands
        /// </summary>
        public override string HelpSummary
        {
            get { return "Writes the fully qualified path to the kit repository to the console"; }
        }

        /// <summary>
        /// Gets the usage for the command.  If something is looks roughly like:
        /// "Usage: MasterCmd gg <Parameter-A> <Parameter-B> [optional parameters] 
        /// </summary>
        public override string Usage
        {
            get { return "GetCurrentKitDirectory -[Toolset|Platform|Testset]"; }
        }

        /// <summary>
        /// Gets the list of named flags.  Named flags are flags that are passed to the command
        /// in a form like /SomeFlag.  They are not required, and may or may not have
        /// a parameter.
        /// </summary>
        public override CLIFlag[] Flags
        {
            get
            {
                // Execute reads these by position: 0 to 2 are the kit types and 3 is OutputToFile.
                List<CLIFlag> cliFlags = new List<CLIFlag>();
                cliFlags.Add(new CLIFlag("Toolset", "to", "Returns current BREW MP Toolset."));
                cliFlags.Add(new CLIFlag("Platform", "pl", "Returns current BREW MP Platform."));
                cliFlags.Add(new CLIFlag("Testset", "te", "Returns current BREW MP Testset."));
                cliFlags.Add(new CLIFlag("OutputToFile", "o", "Outputs the results to a file Results.txt in folder KM under user's application data folder."));
                return cliFlags.ToArray();
            }
        }
        #endregion

        /// <summary>
        /// This function is used to process the command provided by the user and take
        /// the appropriate action for this specific command.
        /// </summary>
        /// <param name="unnamedParameters">
        /// unnamedParameters is an array of strings that were provided as the command line parameters, 
        /// which have no name and not proceeded by a flag.
        /// </param>
        /// <param name="namedParmaeters">
        /// namedParmaeters is a dictionary collection where the key is the name of the flag. We use Cmdline styles flags.
        /// So a param with a key of S, is passed in as "/S" on the command line.  Any parameter that is passed needs 
        /// to have a matching key in this dictionary or we will generate an error, letting the user know that they 
        /// typed something wrong.
        /// </param>
        /// <param name="flags">
        /// flags are passed into the command by using "/FlagName".  The command processor only removes the "/" to 
        /// get the FlagName.  
        /// </param>
        /// <returns>
        /// Returns 0 for success, -1 for failure
        /// </returns>
        public override int Execute(List<string> unnamedParameters, Dictionary<string, string> namedParmaeters, List<string> flags)
        {
            bool bwriteToFile = false;
            // Output-to-file accepts either the full name or the short name "o".
            if (flags.Contains(this.Flags[3].FullName) || flags.Contains(this.Flags[3].ShortName))
            {
                bwriteToFile = true;
            }
            string currentKitPath = string.Empty;
            KitRequestEnum whichKit = KitRequestEnum.INVALID;
            // With several flags the last match wins.
            if (flags.Contains(this.Flags[0].FullName) || flags.Contains(this.Flags[0].ShortName))
            {
                whichKit = KitRequestEnum.Toolset;
            }
            if (flags.Contains(this.Flags[1].FullName) || flags.Contains(this.Flags[1].ShortName))
            {
                whichKit = KitRequestEnum.Platform;
            }
            if (flags.Contains(this.Flags[2].FullName) || flags.Contains(this.Flags[2].ShortName))
            {
                whichKit = KitRequestEnum.Testset;
            }
            // With INVALID none of these branches match, the path stays empty, and the command
            // reports "not configured".
            if (whichKit == KitRequestEnum.Toolset)
            {
                currentKitPath = KitManager.ToolsetsAllDirectory;
            }
            if (whichKit == KitRequestEnum.Platform)
            {
                currentKitPath = KitManager.PlatformsAllDirectory;
            }
            if (whichKit == KitRequestEnum.Testset)
            {
                currentKitPath = KitManager.TestsetsAllDirectory;
            }
            // Both a missing flag and an unset KitManager directory end up here with the same
            // message and -1.
            if (string.IsNullOrEmpty(currentKitPath))
            {
                OutputHelper.WriteResults("A repository is not configured.", -1, bwriteToFile);
                return -1;
            }

            OutputHelper.WriteResults(currentKitPath, CLIConstants.SUCCESS_CODE, bwriteToFile);
            return CLIConstants.SUCCESS_CODE;
        }
    }
}
