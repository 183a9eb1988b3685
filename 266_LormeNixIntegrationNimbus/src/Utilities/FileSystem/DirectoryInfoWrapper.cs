/*
 * Puts a DirectoryInfo behind IDirectoryInfo so directory code can work against the interface.
 * Each call goes straight to the wrapped object; the listing methods fetch the children eagerly
 * but wrap them lazily through Select, so a new wrapper is made each time the result is
 * enumerated.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace LormeNix.Integration.Nimbus.Utilities.FileSystem
{
  public class DirectoryInfoWrapper : IDirectoryInfo
  {
    private DirectoryInfo _directoryInfo;
    
    public DirectoryInfoWrapper(DirectoryInfo directory)
    {
      _directoryInfo = directory;
    }

    public string FullName => _directoryInfo.FullName;
    public string Name => _directoryInfo.Name;

    public void Delete(bool recursive)
    {
      _directoryInfo.Delete(recursive);
    }

    public IEnumerable<IDirectoryInfo> GetDirectories()
    {
      return _directoryInfo.GetDirectories().Select(x => new DirectoryInfoWrapper(x));
    }

    public IEnumerable<IFileInfo> GetFiles(string searchPattern)
    {
      return _directoryInfo.GetFiles(searchPattern).Select(x => new FileInfoWrapper(x));
    }
    public IEnumerable<IFileInfo> GetFiles()
    {
      return _directoryInfo.GetFiles().Select(x => new FileInfoWrapper(x));
    }
  }
}
