using System;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace LormeNix.DatabaseBuilderAPI
{
    /// <summary>
    /// The package of database scripts shipped beside the program (a zip archive, one folder per
    /// bundled dataset). Unpacking reports its progress after each entry.
    /// </summary>
    public class DatasetPacker
    {
        public string PackagePath { get; set; }

        public event EventHandler<int> UnpackProgress;

        public void UnpackPackage(string targetDirectory)
        {
            using (ZipArchive archive = ZipFile.OpenRead(PackagePath))
            {
                var entries = archive.Entries.ToList();
                for (int i = 0; i < entries.Count; i++)
                {
                    string path = Path.Combine(targetDirectory, entries[i].FullName);
                    if (entries[i].FullName.EndsWith("/"))
                    {
                        Directory.CreateDirectory(path);
                    }
                    else
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(path));
                        entries[i].ExtractToFile(path, true);
                    }
                    UnpackProgress?.Invoke(this, (i + 1) * 100 / entries.Count);
                }
            }
        }
    }
}
