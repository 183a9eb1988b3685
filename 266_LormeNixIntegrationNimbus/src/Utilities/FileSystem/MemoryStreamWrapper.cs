/*
 * Owns an in-memory buffer behind IMemoryStream for staging data before it goes to a file or
 * another stream. CopyTo copies from the current position onward, while WriteTo writes the whole
 * buffer whatever the position; both target the other wrapper's underlying stream.
 */
using System.IO;

namespace LormeNix.Integration.Nimbus.Utilities.FileSystem
{
  public class MemoryStreamWrapper : IMemoryStream
  {
    MemoryStream _memoryStream;

    public MemoryStreamWrapper()
    {
      _memoryStream = new MemoryStream();
    }

    public Stream Stream => _memoryStream;
    public MemoryStream MemoryStream => _memoryStream;

    public void CopyTo(IFileStream destination)
    {
      _memoryStream.CopyTo(destination.FileStream);
    }

    public void Seek(long offset, SeekOrigin origin)
    {
      _memoryStream.Seek(offset, origin);
    }

    public void WriteTo(IStream stream)
    {
      _memoryStream.WriteTo(stream.Stream);
    }

    public void Dispose()
    {
      Dispose(true);
      System.GC.SuppressFinalize(true);
    }

    protected virtual void Dispose(bool disposing)
    {
      _memoryStream.Dispose();
    }
  }
}
