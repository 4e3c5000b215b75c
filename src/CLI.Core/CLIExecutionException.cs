using System;

namespace CLI.Core
{
    /// <summary>
    /// Thrown by a command that failed while running; the engine reports it.
    /// </summary>
    public class CLIExecutionException : Exception
    {
        public CLIExecutionException(string message)
            : base(message)
        {
        }

        public CLIExecutionException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
