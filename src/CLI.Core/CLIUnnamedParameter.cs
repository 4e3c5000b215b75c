namespace CLI.Core
{
    /// <summary>
    /// Describes a positional parameter of a command for its help.
    /// </summary>
    public class CLIUnnamedParameter
    {
        private string name;
        private string description;

        public CLIUnnamedParameter(string name, string description)
        {
            this.name = name;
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
        /// Gets the description shown in the help of the command.
        /// </summary>
        public string Description
        {
            get { return description; }
        }
    }
}
