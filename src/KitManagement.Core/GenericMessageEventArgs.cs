using System;

namespace KitManagement.Core
{
    /// <summary>
    /// Carries a message that the kit manager makes available to its listeners.
    /// </summary>
    public class GenericMessageEventArgs : EventArgs
    {
        private string message;

        public GenericMessageEventArgs(string message)
        {
            this.message = message;
        }

        /// <summary>
        /// Gets the message.
        /// </summary>
        public string Message
        {
            get { return message; }
        }
    }
}
