namespace CLI.Core
{
    /// <summary>
    /// A flag that a command accepts, given on the command line as -FullName or -ShortName.
    /// </summary>
    public class CLIFlag
    {
        private string fullName;
        private string shortName;
        private string description;

        public CLIFlag(string fullName, string shortName, string description)
        {
            this.fullName = fullName;
            this.shortName = shortName;
            this.description = description;
        }

        /// <summary>
        /// Gets the full name of the flag.
        /// </summary>
        public string FullName
        {
            get { return fullName; }
        }

        /// <summary>
        /// Gets the short name of the flag.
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
