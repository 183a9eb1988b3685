/*
 * Holds a directory split into a root and a relative part, plus an optional file name, and keeps
 * the full path, file path and relative file path computed from them. The constructor either takes
 * a rooted path as the full path or stores the root and relative parts and builds the rest with
 * BuildPathsFromParts. SetRootPath later attaches or replaces the root and rebuilds. Equality
 * compares all six stored strings, while the hash uses only the file path or the full path.
 */
using System;
using System.IO;

namespace LormeNix.Common.BusinessEntities
{
    [Serializable]
    public sealed class DirectoryPath : ICloneable
    {
        private string _rootPath;
        private string _relativePath;
        private string _fileName;

        /// <summary>
        /// These three fields are derived; BuildPathsFromParts resets each to null and sets it only
        /// when both parts it combines are non-blank.
        /// </summary>
        private string _fullPath;
        private string _filePath;
        private string _relativeFilePath;

        public DirectoryPath()
        {

        }

        public DirectoryPath(string path) : this(rootPath: null, relativePath: path)
        {
        }

        public DirectoryPath(string rootPath, string relativePath, string fileName = null, bool evaluateExtension = true)
        {
            _fileName = fileName;

            // When the last segment has an extension it is taken as the file name, replacing any
            // fileName argument, so "C:\data\report.txt" gives file name "report.txt" and
            // directory "C:\data"; a directory such as "v1.2" is split the same way unless
            // evaluateExtension is false.
            if (Path.HasExtension(relativePath)
                && evaluateExtension)
            {
                _fileName = Path.GetFileName(relativePath);
                relativePath = Path.GetDirectoryName(relativePath);
            }

            // A rooted path becomes the full path directly and the relative part stays null; a
            // given root is then matched against it through SetRootPath to derive the relative
            // part.
            if (Path.IsPathRooted(relativePath))
            {
                _fullPath = relativePath;

                _filePath = null;
                if (!string.IsNullOrWhiteSpace(_fileName))
                {
                    _filePath = Path.Combine(_fullPath, _fileName);
                }

                if (!string.IsNullOrEmpty(rootPath))
                    SetRootPath(rootPath);
            }
            else
            {
                _rootPath = rootPath;
                _relativePath = relativePath;

                BuildPathsFromParts();
            }
        }

        public string RootPath { get { return _rootPath; } }
        public string RelativePath { get { return _relativePath; } }
        public string FullPath { get { return _fullPath; } }
        public string FilePath { get { return _filePath; } }
        public string RelativeFilePath { get { return _relativeFilePath; } }
        public string FileName { get { return _fileName; } }

        public void SetRootPath(string rootPath)
        {
            if (string.IsNullOrWhiteSpace(rootPath))
            {
                throw new ArgumentException("rootPath");
            }

            // With only a full path known, the root must be a case-insensitive prefix followed by
            // a separator: root "C:\data\" is trimmed to "C:\data", index 7 of "C:\data\sub" is a
            // separator, and removing 8 characters leaves "sub". A root that does not match
            // returns here and changes no field.
            if (string.IsNullOrWhiteSpace(_relativePath) 
                && !string.IsNullOrWhiteSpace(_fullPath))
            {
                string root = rootPath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
                if (_fullPath.StartsWith(root, StringComparison.OrdinalIgnoreCase)
                    && _fullPath.Length > root.Length + 1
                    && (_fullPath[root.Length] == Path.DirectorySeparatorChar
                        || _fullPath[root.Length] == Path.AltDirectorySeparatorChar))
                {
                    _relativePath = _fullPath.Remove(0, root.Length + 1);
                }
                else
                {
                    return;
                }
            }

            // The untrimmed root is stored; Path.Combine in BuildPathsFromParts adds no second
            // separator after a trailing one.
            _rootPath = rootPath;
            BuildPathsFromParts();
        }

        /// <summary>
        /// The copy is shallow, but every field is an immutable string, so calling SetRootPath on
        /// the clone leaves the original unchanged.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Returns null when the needed parts were never combined, for instance a relative path
        /// given without a root.
        /// </summary>
        public override string ToString()
        {
            if (!string.IsNullOrWhiteSpace(_fileName))
            {
                return _filePath;
            }
            
            return _fullPath;
        }

        private void BuildPathsFromParts()
        {
            _fullPath = null;
            if (!string.IsNullOrWhiteSpace(_rootPath)
                && !string.IsNullOrWhiteSpace(_relativePath))
            {
                _fullPath = Path.Combine(_rootPath, _relativePath);
            }

            _filePath = null;
            if (!string.IsNullOrWhiteSpace(_fullPath)
                && !string.IsNullOrWhiteSpace(_fileName))
            {
                _filePath = Path.Combine(_fullPath, _fileName);
            }

            _relativeFilePath = null;
            if (!string.IsNullOrWhiteSpace(_relativePath)
                && !string.IsNullOrWhiteSpace(_fileName))
            {
                _relativeFilePath = Path.Combine(_relativePath, _fileName);
            }
        }

        //Equals with FileName, FilePath, FullPath, RelativeFilePath, RelativePath, RootPath
        public override bool Equals(object obj)
        {
            if (this == obj)
                return true;

            DirectoryPath other = obj as DirectoryPath;
            if (other == null)
                return false;
                
            if (!string.Equals(_fileName, other._fileName))
                return false;
                
            if (!string.Equals(_filePath, other._filePath))
                return false;
                
            if (!string.Equals(_fullPath, other._fullPath))
                return false;
                
            if (!string.Equals(_relativeFilePath, other._relativeFilePath))
                return false;

            if (!string.Equals(_relativePath, other._relativePath))
                return false;

            if (!string.Equals(_rootPath, other._rootPath))
                return false;

            return true;
        }
        
        /// <summary>
        /// Equal instances share both paths, so hashing the file path, else the full path, else
        /// zero stays consistent with Equals.
        /// </summary>
        public override int GetHashCode()
        {
            int result = 0;
            
            if (!string.IsNullOrEmpty(_filePath))
                result = _filePath.GetHashCode();
            else if (!string.IsNullOrEmpty(_fullPath))
                result = _fullPath.GetHashCode();
                
            return result;
        }
    }
}
