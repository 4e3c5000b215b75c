using System;

namespace KitManagement.Core
{
    /// <summary>
    /// Thrown when the kit manager cannot carry out a request.
    /// </summary>
    public class ToolsetInstructionException : Exception
    {
        public ToolsetInstructionException(string message)
            : base(message)
        {
        }

        public ToolsetInstructionException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
