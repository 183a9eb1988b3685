using System;
using System.IO;

namespace LormeNix.Integration.Nimbus.Utilities.FileSystem
{
  /// <summary>
  /// IFileInfo over System.IO.FileInfo.
  /// </summary>
  public class FileInfoWrapper : IFileInfo
  {
    private FileInfo _fileInfo;

    public FileInfoWrapper(FileInfo fileInfo)
    {
      _fileInfo = fileInfo;
    }

    public FileInfoWrapper(string fileName) : this(new FileInfo(fileName))
    {
    }

    public string FullName => _fileInfo.FullName;

    public bool Exists => _fileInfo.Exists;

    public IDirectoryInfo Directory => new DirectoryInfoWrapper(_fileInfo.Directory);

    public string Name => _fileInfo.Name;

    public DateTime LastWriteTimeUtc => _fileInfo.LastWriteTimeUtc;

    public FileStream Open(FileMode open, FileAccess read) => _fileInfo.Open(open, read);

    public void Delete()
    {
      _fileInfo.Delete();
    }

    public void MoveTo(string destinationPath)
    {
      _fileInfo.MoveTo(destinationPath);
    }
  }
}
