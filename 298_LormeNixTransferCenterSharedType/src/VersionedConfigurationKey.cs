/*
 * Immutable key naming a configuration entry by name and path, with a desired and a minimum
 * supported version. The constructor checks the characters of name and path and stores null as
 * empty. Nothing can change afterwards.
 */
using System;
using System.IO;
using System.Linq;

namespace LormeNix.TransferCenter.SharedTypes
{
    [Serializable]
    public sealed class VersionedConfigurationKey
    {
        /// <summary>
        /// Concatenates the character '.' with the platform's invalid file-name characters, so a
        /// name such as "app.config" is rejected.
        /// </summary>
        private static readonly char[] _invalidNameChars = (".").Concat(System.IO.Path.GetInvalidFileNameChars()).ToArray();
        private static readonly char[] _invalidPathChars = System.IO.Path.GetInvalidPathChars();
        private readonly string _name;
        private readonly string _path;
        private readonly uint _desiredVersion;
        private readonly uint _minimumSupportedVersion;

        public VersionedConfigurationKey(string name, string path = null, uint desiredVersion = 0, uint minimumSupportedVersion = 0)
        {
            if (name != null && name.Any(c => _invalidNameChars.Contains(c)))
            {
                throw new ArgumentException("Badly formatted configuration key name", nameof(name));
            }

            // Comparing the null-conditional result with true skips the check for a null path,
            // which is then stored as empty.
            if (path?.Any(c => _invalidPathChars.Contains(c)) == true)
            {
                throw new ArgumentException("Badly formatted configuration key path", nameof(path));
            }

            _name = name ?? string.Empty;
            _path = path ?? string.Empty;
            // Versions are stored as given; no order between desired and minimum supported is
            // enforced, and both default to 0.
            _desiredVersion = desiredVersion;
            _minimumSupportedVersion = minimumSupportedVersion;
        }

        #region Public Properties

        public string Name
        {
            get { return _name; }
        }

        public string Path
        {
            get { return _path; }
        }

        public uint DesiredVersion
        {
            get { return _desiredVersion; }
        }

        public uint MinimumSupportedVersion
        {
            get { return _minimumSupportedVersion; }
        }

        #endregion Public Properties
    }
}
