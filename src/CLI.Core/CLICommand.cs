using System.Collections.Generic;
using System.Security.Principal;

namespace CLI.Core
{
    /// <summary>
    /// A command that the CLIEngine dispatches by its name or alias.
    /// </summary>
    public abstract class CLICommand
    {
        /// <summary>
        /// Gets the name of the command.
        /// </summary>
        public abstract string Name { get; }

        /// <summary>
        /// Gets a short alias for the command.
        /// </summary>
        public abstract string Alias { get; }

        /// <summary>
        /// Gets the one-line summary shown when all commands are listed.
        /// </summary>
        public abstract string HelpSummary { get; }

        /// <summary>
        /// Gets the usage line shown in the help of the command.
        /// </summary>
        public abstract string Usage { get; }

        /// <summary>
        /// Gets additional notes shown in the help of the command; empty by default.
        /// </summary>
        public virtual string Notes
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Gets the flags the command accepts, given as -FullName or -ShortName; none by default.
        /// </summary>
        public virtual CLIFlag[] Flags
        {
            get { return new CLIFlag[0]; }
        }

        /// <summary>
        /// Gets the unnamed parameters the command describes in its help; none by default.
        /// </summary>
        public virtual CLIUnnamedParameter[] UnNamedParameters
        {
            get { return new CLIUnnamedParameter[0]; }
        }

        /// <summary>
        /// Gets the named parameters the command accepts, given as -name=value; none by default.
        /// </summary>
        public virtual CLINamedParameter[] NamedParameters
        {
            get { return new CLINamedParameter[0]; }
        }

        /// <summary>
        /// Gets the role the current user must have to run the command. The default, 0, is no
        /// built-in role, so any user may run it.
        /// </summary>
        public virtual WindowsBuiltInRole RequiredExecutionLevel
        {
            get { return default(WindowsBuiltInRole); }
        }

        /// <summary>
        /// Runs the command. The unnamed parameters start with the command word itself at index 0.
        /// </summary>
        /// <returns>The exit code of the program.</returns>
        public abstract int Execute(List<string> unnamedParameters, Dictionary<string, string> namedParameters, List<string> flags);
    }
}
