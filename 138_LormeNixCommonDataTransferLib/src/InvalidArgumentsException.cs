using System;



namespace LormeNix.Common.DataTransferLib
{

    /// <summary>
    /// The exception that indicates that invalid arguments were supplied to
    /// a function.
    /// </summary>

    public sealed class InvalidArgumentsException : Exception
    {
        
        /// <summary>
        /// Constructs an instance of <see cref="InvalidArgumentsException"/> class with the specified message.
        /// </summary>
        /// <param name="message">The message describing this exception.</param>
        
        public InvalidArgumentsException(string message)
            : base(message)
        {
        }
    }
}
