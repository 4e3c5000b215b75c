namespace CLI.Core
{
    /// <summary>
    /// Values shared by the commands.
    /// </summary>
    public static class CLIConstants
    {
        /// <summary>
        /// The exit code of a command that succeeded.
        /// </summary>
        public const int SUCCESS_CODE = 0;
    }
}
