using System.IO;

namespace LormeNix.Integration.Nimbus.Utilities.FileSystem
{
    /// <summary>
    /// Abstraction for IO.MemoryStream
    /// </summary>
    public interface IMemoryStream : IStream
    {
        /// <summary>
        /// Gets the underlying MemoryStream object.
        /// </summary>
        MemoryStream MemoryStream { get; }

        /// <summary>
        /// Writes the entire contents of the current memory stream to another stream.
        /// </summary>
        void WriteTo(IStream stream);
    }
}
