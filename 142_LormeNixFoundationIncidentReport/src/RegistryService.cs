/*
 * Reads and writes values under a fixed per-user key in the 64-bit registry view, creating the
 * subkey when it does not yet exist. Both public methods resolve their key through GetRegistryKey
 * and dispose it after a single access.
 */
using System.IO;
using Microsoft.Win32;

namespace LormeNix.Foundation.IncidentReportClient
{
    public class RegistryService
    {
        private string _incidentReportRootKey = @"Software\LormeNix Industries\Incident Report Settings";

        public void SetRegistryValue(string path, string valueKey, object value, RegistryValueKind kind)
        {
            // With createIfNecessary set, a missing key is created, so SetValue always has a key
            // to write to.
            using (var key = GetRegistryKey(path, ConfigurationLevel.User, RegistryKeyPermissionCheck.ReadWriteSubTree, true))
            {
                key.SetValue(valueKey, value, kind);
            }
        }

        public T GetRegistryValue<T>(string path, string valueKey) where T : class
        {
            using (var key = GetRegistryKey(path, ConfigurationLevel.User, RegistryKeyPermissionCheck.ReadSubTree, true))
            {
                // Returns null when the value is missing or its stored type is not T.
                return key?.GetValue(valueKey) as T;
            }
        }

        private RegistryKey GetRegistryKey(string path, ConfigurationLevel level, RegistryKeyPermissionCheck permissionCheck, bool createIfNecessary)
        {
            RegistryKey key;
            // Only the base key is disposed at the end of this block; the subkey handle is
            // separate and is disposed by the caller's using statement.
            using (var rootKey = Microsoft.Win32.RegistryKey.OpenBaseKey(GetRegistryHive(level), RegistryView.Registry64))
            {
                // An empty path addresses the root key itself. Otherwise Path.Combine joins with a
                // backslash, so "IsEmailSubscriber" becomes the root key path followed by
                // \IsEmailSubscriber.
                var subKeyPath = string.IsNullOrEmpty(path)
                    ? _incidentReportRootKey
                    : Path.Combine(_incidentReportRootKey, path);
                key = rootKey.OpenSubKey(subKeyPath, permissionCheck);
                if (key == null && createIfNecessary)
                {
                    key = rootKey.CreateSubKey(subKeyPath, permissionCheck);
                }
            }
            return key;
        }

        private RegistryHive GetRegistryHive(ConfigurationLevel level)
        {
            switch (level)
            {
                case ConfigurationLevel.System:
                    return RegistryHive.LocalMachine;

                case ConfigurationLevel.User:
                    return RegistryHive.CurrentUser;

                default:
                    // Any ConfigurationLevel other than System or User throws.
                    throw new System.NotImplementedException(string.Format("Unsupported value '{0}' for enum '{1}'", level, typeof(ConfigurationLevel).FullName));
            }
        }
    }
}
