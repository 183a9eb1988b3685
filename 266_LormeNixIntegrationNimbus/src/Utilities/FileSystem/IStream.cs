using System;
using System.IO;

namespace LormeNix.Integration.Nimbus.Utilities.FileSystem
{
    /// <summary>
    /// Abstraction for IO.Stream
    /// </summary>
    public interface IStream: IDisposable
    {
        /// <summary>
        /// Reads the bytes from the current stream and writes them to another stream.
        /// </summary>
        void CopyTo(IFileStream destination);

        /// <summary>
        /// Sets the position within the current stream.
        /// </summary>
        void Seek(long offset, SeekOrigin origin);
        
        /// <summary>
        /// Gets the actual Stream object
        /// </summary>
        Stream Stream { get; }
    }
}
