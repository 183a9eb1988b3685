using System.IO;

namespace LormeNix.Integration.Nimbus.Utilities.FileSystem
{
  /// <summary>
  /// IPath over System.IO.Path.
  /// </summary>
  public class PathWrapper : IPath
  {
    public string Combine(params string[] paths) => Path.Combine(paths);

    public string GetDirectoryName(string path) => Path.GetDirectoryName(path);

    public string GetFileName(string path) => Path.GetFileName(path);

    public string GetFileNameWithoutExtension(string path) => Path.GetFileNameWithoutExtension(path);

    public string GetTempPath() => Path.GetTempPath();

    public char DirectorySeparatorChar => Path.DirectorySeparatorChar;
  }
}
