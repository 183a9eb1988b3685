using System.IO;

namespace LormeNix.Integration.Nimbus.Utilities.FileSystem
{
  /// <summary>
  /// IDirectory over System.IO.Directory.
  /// </summary>
  public class DirectoryWrapper : IDirectory
  {
    public IDirectoryInfo CreateDirectory(string path) => new DirectoryInfoWrapper(Directory.CreateDirectory(path));

    public void Delete(string path, bool recursive)
    {
      Directory.Delete(path, recursive);
    }

    public string[] GetFiles(string directory, string searchPattern) => Directory.GetFiles(directory, searchPattern);
  }
}
