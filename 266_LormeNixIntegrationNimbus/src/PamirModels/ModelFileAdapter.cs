/*
 * Turns a model path into zipped bytes in memory. Each read of Stream passes the path and stored
 * name to CompressDirectory and copies the temporary zip into a new MemoryStream rewound to
 * position 0. It then deletes the zip, so every read does disk work.
 */
using System;
using System.IO;
using LormeNix.Integration.Nimbus.Utilities;
using LormeNix.Integration.Nimbus.Utilities.FileSystem;

namespace LormeNix.Integration.Nimbus.PamirModels
{
    internal class ModelFileAdapter
    {
        private readonly IFileInfo _modelFullPath;
        private readonly IFileUtilities _fileUtilities = new FileUtilities();
        private readonly string _name;

        public ModelFileAdapter(string modelFullPath, string name)
        {
            _modelFullPath = new FileInfoWrapper(modelFullPath);
            // A blank or null name falls back to the file name without its extension, so roof.job
            // gives roof.
            _name = !string.IsNullOrWhiteSpace(name) ? name : Path.GetFileNameWithoutExtension(_modelFullPath.FullName);
        }

        public MemoryStream Stream
        {
            get
            {
                IFileInfo new3DModelZipFile = _fileUtilities.CompressDirectory(_modelFullPath, _name);
                var result = new MemoryStream();
                using (var fileStream = new3DModelZipFile.Open(FileMode.Open, FileAccess.Read))
                {
                    fileStream.CopyTo(result);
                }

                result.Seek(0, SeekOrigin.Begin);
                new3DModelZipFile.Delete();
                return result;
            }
        }
    }
}
