using System;
using System.Security.Principal;
using System.Collections.Generic;
using System.Text;

using CLI.Core;
using KitManagement.Core;

namespace KM
{
    /// <summary>
    /// This is to call and display the list of kits for the type of kit specified
    /// in the command line.
    /// </summary>
    class GetKitsCommand : CLICommand
    {
        #region Static Fields
        /// <summary>
        /// A local value of 0, used as both the result code and the return value.
        /// </summary>
        private static int SUCCESS_CODE = 0;
        #endregion
        #region Properties

        /// <summary>
        /// Gets a short alias for the command.  
        /// For example, the alias for the VersionCommand is 'v'
        /// </summary>
        public override string Alias
        {
            get { return "gk"; }
        }

        /// <summary>
        /// Gets a help summary suitable for when the MasterCommand lists all commands
        /// </summary>
        public override string HelpSummary
        {
            get { return "Displays a list of installed kits for a specified kit-type"; }
        }

        /// <summary>
        /// Gets the name of the command.
        /// </summary>
        public override string Name
        {
            get { return "GetKits"; }
        }

        /// <summary>
        /// Gets the usage for the command.  If something is looks roughly like:
        /// "Usage: MasterCmd gg <Parameter-A> <Parameter-B> [optional parameters] 
        /// </summary>
        public override string Usage
        {
            get { return "GetsKits [-t] [-p] [-e]"; }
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
                // Positions matter: 0 to 2 are the kit types and 3 is OutputToFile.
                List<CLIFlag> cliFlags = new List<CLIFlag>();
                cliFlags.Add(new CLIFlag("Toolset", "t", "Returns a list of installed Toolsets"));
                cliFlags.Add(new CLIFlag("Platform", "p", "Returns a list of installed Platforms"));
                cliFlags.Add(new CLIFlag("Testset", "e", "Returns a list of installed API Testsets"));
                cliFlags.Add(new CLIFlag("OutputToFile", "o", "Outputs the results to a file Results.txt in folder KM under user's application data folder"));
                return cliFlags.ToArray();
            }
        }

        /// <summary>
        /// Gets the list of windows builtin roles that are needed for this command.
        /// </summary>
        public override WindowsBuiltInRole RequiredExecutionLevel
        {
            get
            { return WindowsBuiltInRole.Administrator; }
        }
        #endregion

        /// <summary>
        /// This function is used to process the command provided by the user and take 
        /// the appropriate action for this specific command.
        /// </summary>
        /// <example>
        /// <![CDATA[
        ///       GetKits [Kit Flags]
        /// Kit Flags are toolset, platform, testset flags. Each of them have a short key.
        /// ]]>
        /// </example>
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
            if(flags.Contains(this.Flags[3].FullName) || flags.Contains(this.Flags[3].ShortName))
            {
                bwriteToFile = true;
            }
            var output = new StringBuilder();
            // Each selected type is appended to the same buffer, so several flags give one
            // combined list with no heading per type.
            if(flags.Contains(this.Flags[0].FullName) || flags.Contains(this.Flags[0].ShortName))
            {
                foreach (Toolset r in KitManager.GetKits(KitRequestEnum.Toolset))
                {
                    output.Append(r.Name);
                    // A literal backslash-n separator, not a line break.
                    output.Append(@"\n");
                }
                
            }
            if(flags.Contains(this.Flags[1].FullName) || flags.Contains(this.Flags[1].ShortName))
            {
                foreach (Platform r in KitManager.GetKits(KitRequestEnum.Platform))
                {
                    output.Append(r.Name);
                    output.Append(@"\n");
                }
                
            }
            if(flags.Contains(this.Flags[2].FullName) || flags.Contains(this.Flags[2].ShortName))
            {
                foreach (Testset r in KitManager.GetKits(KitRequestEnum.Testset))
                {
                    output.Append(r.Name);
                    output.Append(@"\n");
                }
            }
            // Always reported as success, even when no flag was given and the output is empty.
            OutputHelper.WriteResults(output.ToString(), SUCCESS_CODE, bwriteToFile);
            return SUCCESS_CODE;
        }
    }
}
