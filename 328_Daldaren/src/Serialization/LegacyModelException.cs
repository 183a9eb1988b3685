using System;

namespace Daldaren.Serialization
{
    /// <summary>
    /// The exception used to indicate that a legacy model that is not openable is trying to be opened.
    /// </summary>
    public class LegacyModelException : Exception
    {
        /// <summary>
        /// Raised when a model is too old to be opened; the message carries the details to show.
        /// </summary>
        public LegacyModelException(string message) : base(message)
        {
        }
    }
}
