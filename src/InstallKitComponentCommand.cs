using System;
using System.Collections.Generic;
using System.Security.Principal;
using KitManagement.Core;
using CLI.Core;

namespace KM
{
    /// <summary>
    /// A command to install a toolset component.
    /// </summary>
    class InstallKitComponentCommand : CLICommand
    {
        #region Static Fields
        private static FileWriter fw;
        #endregion
        #region Properties

        /// <summary>
        /// Gets the name of the command.
        /// </summary>
        public override string Name
        {
            get { return "InstallKitComponent"; }
        }

        /// <summary>
        /// Gets a short alias for the command.  
        /// For example, the alias for the VersionCommand is 'v'
        /// </summary>
        public override string Alias
        {
            get { return "ikco"; }
        }

        /// <summary>
        /// Gets a help summary suitable for when the MasterCommand lists all commands
        /// </summary>
        public override string HelpSummary
        {
            get { return "Installs a specified component"; }
        }

        /// <summary>
        /// Gets the usage for the command.  If something is looks roughly like:
        /// "Usage: MasterCmd gg <Parameter-A> <Parameter-B> [optional parameters] 
        /// </summary>
        public override string Usage
        {
            get { return "InstallKitComponant <Component>"; }
        }

        /// <summary>
        ///  Gets the list of the unnamed paramters, that are passed to the command.  They are 
        ///  required to be entered in the order in which they appear
        /// </summary>
        public override CLIUnnamedParameter[] UnNamedParameters
        {
            get
            {
                // The component name is read from index 1, so Execute expects one entry before it.
                List<CLIUnnamedParameter> unnamedParameters = new List<CLIUnnamedParameter>();
                unnamedParameters.Add(new CLIUnnamedParameter("InstallComponent", "The name of the component to install."));
                unnamedParameters.Add(new CLIUnnamedParameter("", ""));
                return unnamedParameters.ToArray();
            }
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
                List<CLIFlag> cliFlags = new List<CLIFlag>();
                cliFlags.Add(new CLIFlag("OutputToFile", "o", "Outputs the results to a file Results.txt in folder KM under user's application data folder."));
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
        /// Returns 0 for success, 1 for failure
        /// </returns>
        public override int Execute(List<string> unnamedParameters, Dictionary<string, string> namedParmaeters, List<string> flags)
        {
            bool bwriteToFile = false;
            if( flags.Contains(this.Flags[0].FullName) || 
                            flags.Contains(this.Flags[0].ShortName))
            {
                bwriteToFile = true;
                fw = new FileWriter();
            }
            var installThis = "";
            try
            {
                // Inside the try, so a missing second argument ends up as the "Did not find a
                // current kit" message, not a crash.
                installThis = unnamedParameters[1];
                var knownKits = (Toolset[])KitManager.GetKits(KitRequestEnum.Toolset);
                foreach (var k in knownKits)
                {
                    // Every toolset marked as default is searched in order, and the first match
                    // returns.
                    if (k.IsDefault == true)
                    {
                        IEnumerable<ToolsetComponent> optionalComponents = k.OptionalComponents;
                        foreach (var op  in optionalComponents)
                        {
                            // Equals here is ordinal and case-sensitive.
                            if (op.Name.Equals(installThis))
                            {
                                // An exception thrown by Install is reported by the catch below as
                                // "Did not find a current kit", even though the kit was found.
                                op.Install();
                                if (bwriteToFile == true)
                                {
                                    // On success the file contains only the empty Output field and
                                    // the code; no confirmation text is written.
                                    fw.WriteErrorCode(CLIConstants.SUCCESS_CODE);
                                    fw.Close();
                                }
                                return CLIConstants.SUCCESS_CODE;
                             
                            }
                        }
                        IEnumerable<ToolsetComponent> defaultComponents = k.DefaultComponents;
                        foreach (var d in defaultComponents)
                        {
                            if (d.Name.Equals(installThis))
                            {
                                d.Install();
                                if (bwriteToFile == true)
                                {
                                    fw.WriteErrorCode(CLIConstants.SUCCESS_CODE);
                                    fw.Close();
                                }
                                return CLIConstants.SUCCESS_CODE;
                            }
                        }
                    }
                }
                // Reached when no default toolset exists or the name matches no component in it.
                if (bwriteToFile == true)
                {
                    fw.WriteOneLine("Unable to install " + installThis);
                }
                else
                {
                    Console.WriteLine("Unable to install {0}", installThis);
                }
            }
            catch (Exception kitMgrException)
            {
                if (bwriteToFile == true)
                {
                    fw.WriteOneLine(kitMgrException.Message);
                    fw.WriteOneLine("Did not find a current kit");
                }
                else
                {
                    Console.WriteLine(kitMgrException.Message);
                    Console.WriteLine("Did not find a current kit");
                }
            }

            // Both the not-found path and the exception path end here with code 1.
            if (bwriteToFile == true)
            {
                fw.WriteErrorCode(1);
                fw.Close();
            }
            return 1;
        }
    }
}
