namespace CLI.Core
{
    /// <summary>
    /// A named parameter that a command accepts, given on the command line as -name=value.
    /// </summary>
    public class CLINamedParameter
    {
        private string name;
        private string shortName;
        private string description;

        public CLINamedParameter(string name, string shortName, string description)
        {
            this.name = name;
            this.shortName = shortName;
            this.description = description;
        }

        /// <summary>
        /// Gets the name of the parameter.
        /// </summary>
        public string Name
        {
            get { return name; }
        }

        /// <summary>
        /// Gets the short name of the parameter.
        /// </summary>
        public string ShortName
        {
            get { return shortName; }
        }

        /// <summary>
        /// Gets the description shown in the help of the command.
        /// </summary>
        public string Description
        {
            get { return description; }
        }
    }
}
