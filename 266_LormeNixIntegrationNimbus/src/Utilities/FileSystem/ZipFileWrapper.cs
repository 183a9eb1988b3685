using System.IO.Compression;

namespace LormeNix.Integration.Nimbus.Utilities.FileSystem
{
  /// <summary>
  /// IZipFile over System.IO.Compression.ZipFile.
  /// </summary>
  public class ZipFileWrapper : IZipFile
  {
    public void CreateFromDirectory(string sourceDirectoryName, string destinationArchiveFileName)
    {
      ZipFile.CreateFromDirectory(sourceDirectoryName, destinationArchiveFileName);
    }

    public void ExtractToDirectory(string sourceArchiveFileName, string destinationDirectoryName)
    {
      ZipFile.ExtractToDirectory(sourceArchiveFileName, destinationDirectoryName);
    }
  }
}
