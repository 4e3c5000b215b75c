using System;
using System.Security.Principal;
using System.Collections.Generic;


using CLI.Core;
using KitManagement.Core;

namespace KM
{
    /// <summary>
    /// Gets the current kit for a specified kit-type
    /// </summary>
    class GetCurrentKitCommand : CLICommand
    {
        #region Properties
        /// <summary>
        /// Gets a short alias for the command.  
        /// For example, the alias for the VersionCommand is 'v'
        /// </summary>
        public override string Alias
        {
            get { return "gck"; }
        }

        /// <summary>
        /// Gets a help summary suitable for when the MasterCommand lists all commands
        /// </summary>
        public override string HelpSummary
        {
            get { return "Returns the current kit for a specified kit-type"; }
        }

        /// <summary>
        /// Gets the name of the command.
        /// </summary>
        public override string Name
        {
            get { return "GetCurrentKit"; }
        }

        /// <summary>
        /// Gets the usage for the command.  If something is looks roughly like:
        /// "Usage: MasterCmd gg <Parameter-A> <Parameter-B> [optional parameters] 
        /// </summary>
        public override string Usage
        {
            get { return "GetCurrentKit [-t] [-p] [-e]"; }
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
                // Execute indexes these by position: 0 Toolset, 1 Platform, 3 Testset, 4
                // OutputToFile. Index 2 is a second Platform entry with short name "P", which is
                // never checked.
                List<CLIFlag> cliFlags = new List<CLIFlag>();
                cliFlags.Add(new CLIFlag("Toolset", "t", "Returns a list of installed Toolsets"));
                cliFlags.Add(new CLIFlag("Platform", "p", "Returns a list of installed Platforms"));
                cliFlags.Add(new CLIFlag("Platform", "P", "Returns a list of installed Platforms"));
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
            get { return WindowsBuiltInRole.Administrator;}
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
            // Index 4 is OutputToFile.
            if (flags.Contains(this.Flags[4].FullName) || flags.Contains(this.Flags[4].ShortName))
            {
                bwriteToFile = true;
            }
            // Shared by all three kit types, so the failure message only appears when none of the
            // requested types has a default.
            bool hasFoundDefault = false;
            // Each selected type is written out with its own WriteResults call, so asking for
            // several types gives several separate outputs.
            if (flags.Contains(this.Flags[0].FullName) || flags.Contains(this.Flags[0].ShortName))
            {
                foreach (Toolset r in KitManager.GetKits(KitRequestEnum.Toolset))
                {
                    if (r.IsDefault == true)
                    {
                        hasFoundDefault = true;
                        OutputHelper.WriteResults(r.Name, CLIConstants.SUCCESS_CODE, bwriteToFile);
                        // Only the first kit marked as default is reported for each type.
                        break;
                    }
                }
            }
            if (flags.Contains(this.Flags[1].FullName) || flags.Contains(this.Flags[1].ShortName))
            {
                foreach (Platform r in KitManager.GetKits(KitRequestEnum.Platform))
                {
                    if (r.IsDefault == true)
                    {
                        hasFoundDefault = true;
                        OutputHelper.WriteResults(r.Name, CLIConstants.SUCCESS_CODE, bwriteToFile);
                        break;
                    }
                }
            }
            // Index 3 is Testset; index 2 is the duplicate Platform entry.
            if (flags.Contains(this.Flags[3].FullName) || flags.Contains(this.Flags[3].ShortName))
            {
                foreach (Testset r in KitManager.GetKits(KitRequestEnum.Testset))
                {
                    if (r.IsDefault == true)
                    {
                        hasFoundDefault = true;
                        OutputHelper.WriteResults(r.Name, CLIConstants.SUCCESS_CODE, bwriteToFile);
                        break;
                    }
                }
            }
            // This also fails when no kit-type flag is given at all, because then nothing was
            // searched.
            if (hasFoundDefault == false)
            {
                // The verbatim string keeps the backslash-n as two literal characters, the same
                // separator OutputHelper output uses elsewhere.
                OutputHelper.WriteResults(@"Failed to find default kit. \nPlease set a valid kit as the default.", -1, bwriteToFile);
                return -1;
            }
            return CLIConstants.SUCCESS_CODE;
        }
    }
}
