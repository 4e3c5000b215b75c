using System;
using System.Security.Principal;
using System.Collections.Generic;

using CLI.Core;
using KitManagement.Core;

namespace KM
{
    /// <summary>
    /// It provides the value of our current repository directory for a specified kit type.
    /// </summary>
    class GetCurrentKitRepositoryDirectoryCommand : CLICommand
    {

        #region Properties
        /// <summary>
        /// Gets the name of the command.
        /// </summary>
        public override string Name
        {
            get { return "GetCurrentKitRepositoryDirectory"; }
        }

        /// <summary>
        /// Gets a short alias for the command.  
        /// For example, the alias for the VersionCommand is 'v'
        /// </summary>
        public override string Alias
        {
            get { return "gckrd"; }
        }

        /// <summary>
        /// Gets a help summary suitable for when the MasterCommand lists all commands
        /// </summary>
        public override string HelpSummary
        {
            get { return "Displays the repository path for a specified kit type"; }
        }

        /// <summary>
        /// Gets the usage for the command.  If something is looks roughly like:
        /// "Usage: MasterCmd gg <Parameter-A> <Parameter-B> [optional parameters] 
        /// </summary>
        public override string Usage
        {
            get { return "GetCurrentKitRepositoryDirectory [-t] [-p] [-e]"; }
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
                // Execute reads these by position: 0 Toolset, 1 Platform, 2 Testset, 3
                // OutputToFile.
                List<CLIFlag> cliFlags = new List<CLIFlag>();
                cliFlags.Add(new CLIFlag("Toolset", "t", "Returns current BREW MP Toolset."));
                cliFlags.Add(new CLIFlag("Platform", "p", "Returns current BREW MP Platform."));
                cliFlags.Add(new CLIFlag("Testset", "e", "Returns current BREW MP Testset."));
                cliFlags.Add(new CLIFlag("OutputToFile", "o", "Outputs the results to a file Results.txt in folder KM under user's application data folder."));
                return cliFlags.ToArray();
            }
        }
        #endregion

        /// <summary>
        /// This function is used to process the command provided by the user and take
        /// the appropriate action for this specific command.
        /// </summary>
        /// <example>
        /// <![CDATA[
        /// GetCurrentKitRepositoryDirectory -t
        /// Will Output the current toolset path.
        ///  ]]>
        ///  </example>
        ///  <example>
        /// <![CDATA[
        /// GetCurrentKitRepositoryDirectory -p
        /// Will Output the current platform path.
        ///  ]]>
        ///  </example>
        /// <example>
        /// <![CDATA[
        /// GetCurrentKitRepositoryDirectory -e
        /// Will Output the current testset path.
        ///  ]]>
        ///  </example>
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
            // Index 3 is OutputToFile; either its full name or its short name enables file output.
            if( flags.Contains(this.Flags[3].FullName) || 
                                    flags.Contains(this.Flags[3].ShortName))
            {
                bwriteToFile = true;
            }
            // It starts empty so that the IsNullOrEmpty check below covers the case where no kit
            // type was selected.
            var currentKitPath = string.Empty;
            KitRequestEnum whichKit = KitRequestEnum.INVALID;
            // Either the full or the short name selects the kit type. The checks run in order and a
            // later flag overrides an earlier one, so -t -e resolves to Testset.
            if(flags.Contains(this.Flags[0].FullName) || flags.Contains(this.Flags[0].ShortName))
            {
                whichKit = KitRequestEnum.Toolset;
            }
            if( flags.Contains(this.Flags[1].FullName) || 
                flags.Contains(this.Flags[1].ShortName))
            {
                whichKit = KitRequestEnum.Platform;
            }
            if( flags.Contains(this.Flags[2].FullName) || 
                flags.Contains(this.Flags[2].ShortName))
            {
                whichKit = KitRequestEnum.Testset;
            }
            // The value comes from the KitManager all-kits directory property for the chosen type;
            // no per-kit lookup is done.
            if(whichKit == KitRequestEnum.Toolset)
            {
                currentKitPath = KitManager.ToolsetsAllDirectory;
            }
            if(whichKit == KitRequestEnum.Platform)
            {
                currentKitPath = KitManager.PlatformsAllDirectory;
            }
            if(whichKit == KitRequestEnum.Testset)
            {
                currentKitPath = KitManager.TestsetsAllDirectory;
            }
            // A null or empty directory from KitManager is treated the same as no flag: the
            // message is printed and -1 is returned.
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
