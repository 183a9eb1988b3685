/*
 * Represents a file held only in memory: the given bytes are its contents, Exists is always true
 * and FilePath throws.
 */
using System;
using System.IO;
using System.Linq;
using BelvoDex.Gateways.Designer.Client.Interfaces;

namespace BelvoDex.Gateways.Designer.Client.Common
{
  public sealed class TemporaryFileConfig<TMetaData> : IFileConfig
    where TMetaData : IFileMetaData
  {
    private readonly byte[] _contents;

    public string FilePath => throw new InvalidOperationException("Temporary file has no file path");

    public bool Exists => true;

    public string FileName { get; }

    public string Extension { get; }

    /// <summary>
    /// Each read returns a new stream positioned at the start, which the caller disposes.
    /// </summary>
    public Stream Stream => new MemoryStream(_contents);

    public TMetaData MetaData { get; set; }

    public TemporaryFileConfig(string fileName, byte[] contents, TMetaData metaData, string extension = null)
    {
      _contents = contents;
      this.FileName = fileName;
      // Without an explicit extension, takes the text after the last dot, so "a.tar.gz" gives "gz"
      // and a name with no dot gives the whole name.
      this.Extension = extension ?? fileName.Split('.').LastOrDefault();
      this.MetaData = metaData;
    }
  }
}
