using System.IO;

namespace LormeNix.Integration.Nimbus.Utilities.FileSystem
{
  /// <summary>
  /// IFile over System.IO.File.
  /// </summary>
  public class FileWrapper : IFile
  {
    public void Copy(string sourceFileName, string destFileName, bool overwrite)
    {
      File.Copy(sourceFileName, destFileName, overwrite);
    }

    public void Delete(string path)
    {
      File.Delete(path);
    }

    public void Move(string sourceFileName, string destFileName)
    {
      File.Move(sourceFileName, destFileName);
    }

    public IFileStream Create(string path) => new FileStreamWrapper(File.Create(path));

    public bool Exists(string path) => File.Exists(path);
  }
}
