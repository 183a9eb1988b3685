/*
 * Puts a FileStream behind IFileStream, either taking an existing stream or opening a path with
 * the given mode and access. Copying and seeking pass through to that stream, and disposing the
 * wrapper disposes the stream, so the wrapper owns it.
 */
using System.IO;

namespace LormeNix.Integration.Nimbus.Utilities.FileSystem
{
  public class FileStreamWrapper : IFileStream
  {
    FileStream _fileStream;

    public FileStreamWrapper(FileStream fileStream)
    {
      _fileStream = fileStream;
    }

    public FileStreamWrapper(string path, FileMode mode, FileAccess access)
    {
      _fileStream = new FileStream(path, mode, access);
    }

    public FileStream FileStream => _fileStream;
    public Stream Stream => _fileStream;

    public void CopyTo(IFileStream destination)
    {
      _fileStream.CopyTo(destination.FileStream);
    }

    public void Seek(long offset, SeekOrigin origin)
    {
      _fileStream.Seek(offset, origin);
    }

    public void Dispose()
    {
      Dispose(true);
      System.GC.SuppressFinalize(true);
    }

    protected virtual void Dispose(bool disposing)
    {
      _fileStream.Dispose();
    }
  }
}
