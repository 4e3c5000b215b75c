using System.Security.Principal;
using System.Collections.Generic;

using CLI.Core;

namespace KM
{
    /// <summary>
    /// Reports failure without doing anything.
    /// </summary>
    class GetKitAllDirectoryCommand : CLICommand
    {
        #region Properties

        /// <summary>
        /// Gets the name of the command.
        /// </summary>
        public override string Name
        {
            get { return "GetKitAllDirectory"; }
        }

        /// <summary>
        /// Gets a short alias for the command.  
        /// For example, the alias for the VersionCommand is 'v'
        /// </summary>
        public override string Alias
        {
            get { return "gkad"; }
        }

        /// <summary>
        /// Gets a help summary suitable for when the MasterCommand lists all commands
        /// </summary>
        public override string HelpSummary
        {
            get { return "NOT IMPLEMENTED"; }
        }

        /// <summary>
        /// Gets the usage for the command.  If something is looks roughly like:
        /// "Usage: MasterCmd gg <Parameter-A> <Parameter-B> [optional parameters] 
        /// </summary>
        public override string Usage
        {
            get{ return "GetKitAllDirectory";}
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
        /// This command is not implemented and always reports failure.
        /// </summary>
        /// <param name="unnamedArgs"></param>
        /// <param name="namedArgs"></param>
        /// <param name="flags"></param>
        /// <returns>Always returns 1.</returns>
        public override int Execute(List<string> unnamedArgs, Dictionary<string, string> namedArgs, List<string> flags)
        {
            // Always returns 1, whatever arguments are passed.
            return 1;
        }
    }
}
