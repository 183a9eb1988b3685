/*
 * Wraps any Stream as an IStream, passing copy and seek calls through; disposing the wrapper
 * disposes the wrapped stream too, so the caller hands over ownership.
 */
using System.IO;

namespace LormeNix.Integration.Nimbus.Utilities.FileSystem
{
  public class StreamWrapper : IStream
  {
    Stream _stream;

    public StreamWrapper(Stream stream)
    {
      _stream = stream;
    }

    public Stream Stream => _stream;

    public void CopyTo(IFileStream destination)
    {
      _stream.CopyTo(destination.FileStream);
    }

    public void Seek(long offset, SeekOrigin origin)
    {
      _stream.Seek(offset, origin);
    }

    public void Dispose()
    {
      Dispose(true);
      System.GC.SuppressFinalize(true);
    }

    protected virtual void Dispose(bool disposing)
    {
      _stream.Dispose();
    }
  }
}
