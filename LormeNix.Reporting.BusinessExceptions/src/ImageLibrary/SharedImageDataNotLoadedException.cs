using System;
using System.Runtime.Serialization;

namespace LormeNix.Reporting.BusinessExceptions.ImageLibrary
{
    /// <summary>
    /// The data of a shared image could not be loaded (its file is missing or not an image); the
    /// message says why and the exception behind it is kept.
    /// </summary>
    [Serializable]
    public class SharedImageDataNotLoadedException : Exception
    {
        public SharedImageDataNotLoadedException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected SharedImageDataNotLoadedException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
