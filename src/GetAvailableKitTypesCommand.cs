using System;
using System.Collections.Generic;
using System.Text;

using CLI.Core;
using System.Security.Principal;
using KitManagement.Core;

namespace KM
{
    /// <summary>
    /// Prints a fixed list of kit types; it never asks KitManager for anything.
    /// </summary>
    class GetAvailableKitTypesCommand : CLICommand
    {
        #region Static Fields
        /// <summary>
        /// Kept as a local value here rather than taken from CLIConstants.SUCCESS_CODE, which the
        /// other commands use.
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
            get { return "gakt"; }
        }

        /// <summary>
        /// Gets a help summary suitable for when the MasterCommand lists all commands
        /// </summary>
        public override string HelpSummary
        {
            get { return "Returns a list of available kit-types"; }
        }

        /// <summary>
        /// Gets the name of the command.
        /// </summary>
        public override string Name
        {
            get { return "GetAvailableKitTypes"; }
        }

        /// <summary>
        /// Gets the usage for the command.  If something is looks roughly like:
        /// "Usage: MasterCmd gg <Parameter-A> <Parameter-B> [optional parameters] 
        /// </summary>
        public override string Usage
        {
           get{ return "GetAvailableKitTypesCommand";}
        }

        /// <summary>
        /// Gets the list of named flags.  Named flags are flags that are passed to the command
        /// in a form like /SomeFlag.  They are not required, and may or may not have
        /// a parameter.
        /// </summary>
        public override CLIFlag[] Flags
        {
          get{
                // Index 0 is the only flag, and Execute checks it by position.
                List<CLIFlag> cliFlags = new List<CLIFlag>();
                cliFlags.Add(new CLIFlag("OutputToFile", "o", "Outputs the results to a file Results.txt in folder KM under user's application data folder."));
                return cliFlags.ToArray();}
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
            if (flags.Contains(this.Flags[0].FullName) || flags.Contains(this.Flags[0].ShortName))
            {
                bwriteToFile = true;
            }
            StringBuilder output = new StringBuilder();
            // The letters shown in brackets are the kit-type flags of the other commands.
            output.Append(@"Toolset (t)");
            // The verbatim string adds a literal backslash followed by n, not a line break, so
            // whatever reads this output has to split on that two-character sequence.
            output.Append(@"\n");
            output.Append(@"Platform (p)");
            output.Append(@"\n");
            output.Append(@"Testset (e)");
            output.Append(@"\n");
            // The result is always reported as success, because there is no failure path in this
            // command.
            OutputHelper.WriteResults(output.ToString(), SUCCESS_CODE, bwriteToFile);
            return SUCCESS_CODE;
        }
    }
}
