using System;

namespace CLI.Core
{
    /// <summary>
    /// Thrown by a command whose parameters are wrong; the engine reports it.
    /// </summary>
    public class CLIParameterException : Exception
    {
        public CLIParameterException(string message)
            : base(message)
        {
        }
    }
}
