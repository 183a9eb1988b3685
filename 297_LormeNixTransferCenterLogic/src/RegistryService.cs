/*
 * Stores and reads endpoints, per-user endpoint credentials, UI settings and versioned plugin
 * configuration in the 64-bit registry view under the application's root key, using HKLM for
 * system-level values and HKCU for user-level ones. The constructor moves older ".0"
 * single-endpoint values into the per-endpoint layout before any other call. Every access goes
 * through GetRegistryKey: readers treat a missing key as absent data, while writers always write
 * at user level and create the path first. Versioned values are stored as "Name.N" value names;
 * reads pick the highest N allowed by the key, and writes use DesiredVersion.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Reflection;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Exceptions;
using LormeNix.Foundation.Utilities.Security;
using LormeNix.TransferCenter.SharedTypes;
using Microsoft.Win32;

namespace LormeNix.TransferCenter.Logic {
	[ExcludeFromCodeCoverage]
	internal sealed class RegistryService : IConfigurationService {
		/// <summary>
		/// A null path opens the user root key itself, writable but not created, so a user with no
		/// root key skips the migration entirely.
		/// </summary>
		public RegistryService() {
			// force conversion of single line endpoint credentials
			using (var key = GetRegistryKey(null, ConfigurationLevel.User, RegistryKeyPermissionCheck.ReadWriteSubTree, false)) {
				if (key != null) {
					const string linkUserNameV0 = "LinkUserName.0";
					const string linkPasswordV0 = "LinkPassword.0";
					const string uiSettingsV0 = "UISettings.0";
					var linkUserName = key.GetValue(linkUserNameV0);
					// The legacy user name decides whether migration runs at all; without it the
					// other ".0" values are left untouched.
					if (linkUserName != null) {
						var userNameValue = linkUserName as string;
						var passwordValue = key.GetValue(linkPasswordV0) as byte[];
						var uiSettingsValue = key.GetValue(uiSettingsV0) as string;
						// Credentials are copied only when the user name is a non-empty string and
						// the password is binary; the password bytes are written back unchanged.
						if (!String.IsNullOrEmpty(userNameValue) && null != passwordValue) {
							// The default endpoint comes from the system hive and falls back to
							// Configuration.BuiltInEndpointKey, and that endpoint also becomes the
							// user's current one.
							var defaultId = GetDefaultEndpointId();
							if (String.IsNullOrEmpty(defaultId)) {
								defaultId = Configuration.BuiltInEndpointKey;
							}
							SetCurrentEndpointId(defaultId);
							SetEndpointCredentials(defaultId, userNameValue, passwordValue);
						}
						if (!String.IsNullOrEmpty(uiSettingsValue)) {
							SetUISettings(uiSettingsValue);
						}
						// All three legacy values are deleted even when they were not copied, so a
						// later construction finds nothing and the migration is not repeated;
						// false stops a missing value from throwing.
						key.DeleteValue(linkUserNameV0, false);
						key.DeleteValue(linkPasswordV0, false);
						key.DeleteValue(uiSettingsV0, false);
					}
				}
			}
		}

		private static readonly string _settingsRootKeyV1 = "Settings.1";
		private static readonly string _endpointsKeyName = "Endpoints";
		/// <summary>
		/// Path.Combine joins with a backslash, giving "Settings.1\Endpoints", which is the
		/// registry's own separator.
		/// </summary>
		private static readonly string _endpointsRootKey = Path.Combine(_settingsRootKeyV1, _endpointsKeyName);
		private static readonly string _defaultKey = "Default";
		private static readonly string _nameKey = "Name";
		private static readonly string _linkUriKey = "LinkUri";
		private static readonly string _linkUserNameKey = "LinkUserName";
		private static readonly string _linkPasswordKey = "LinkPassword";
		private static readonly string _currentKey = "Current";
		private static readonly string _uiSettingsKey = "UISettings";
		private static readonly string _locationKey = "Location";

		/// <summary>
		/// The default endpoint is read from HKLM, so a per-user value cannot override it; a
		/// missing or non-string value gives an empty string.
		/// </summary>
		public string GetDefaultEndpointId() {
			return GetRegistryValue<string>(_endpointsRootKey, ConfigurationLevel.System, _defaultKey) ?? String.Empty;
		}

		/// <summary>
		/// Each subkey of the system endpoints key becomes one Endpoint, with the subkey name as
		/// its Id. Name and Uri are null when missing or not strings, and a missing endpoints key
		/// gives an empty list. The nested Key initializer sets members on the Key object Endpoint
		/// already holds and does not create one.
		/// </summary>
		public IEnumerable<Endpoint> GetEndpoints() {
			var retval = new List<Endpoint>();
			using (var endpointsKey = GetRegistryKey(_endpointsRootKey, ConfigurationLevel.System, RegistryKeyPermissionCheck.ReadSubTree, false)) {
				if (endpointsKey != null) {
					foreach (var endpointSubKeyName in endpointsKey.GetSubKeyNames()) {
						using (var endpointSubKey = endpointsKey.OpenSubKey(endpointSubKeyName)) {
							if (endpointSubKey != null) {
								var nameValue = endpointSubKey.GetValue(_nameKey) as string;
								var linkUriValue = endpointSubKey.GetValue(_linkUriKey) as string;
								retval.Add(new Endpoint() {
									Key = { Id = endpointSubKeyName, Value = nameValue },
									Uri = linkUriValue
								});
							}
						}
					}
				}
			}

			return retval;
		}

		/// <summary>
		/// Credentials are read from the same relative path but in HKCU. The result is null when
		/// the user has no key for that endpoint, so callers can tell "never stored" from stored
		/// values; Password stays unset when there is no binary value.
		/// </summary>
		public EndpointCredentials GetEndpointCredentials(string endpointId) {
			if (String.IsNullOrEmpty(endpointId)) {
				throw new ArgumentNullOrEmptyException("endpointId");
			}

			EndpointCredentials retval = null;
			var fullPath = Path.Combine(_endpointsRootKey, endpointId);
			using (var key = GetRegistryKey(fullPath, ConfigurationLevel.User, RegistryKeyPermissionCheck.ReadSubTree, false)) {
				if (null != key) {
					retval = new EndpointCredentials();
					retval.UserName = key.GetValue(_linkUserNameKey) as string;
					var passwordBytes = key.GetValue(_linkPasswordKey) as byte[];
					if (null != passwordBytes) {
						retval.Password = StringEncryptor.Instance.Decrypt(passwordBytes);
					}
				}
			}
			return retval;
		}

		/// <summary>
		/// The password is encrypted with StringEncryptor before storage, which
		/// GetEndpointCredentials reverses on read.
		/// </summary>
		public void SetEndpointCredentials(string endpointId, EndpointCredentials credentials) {
			if (String.IsNullOrEmpty(endpointId)) {
				throw new ArgumentNullOrEmptyException("endpointId");
			}
			if (credentials == null) {
				throw new ArgumentNullException("credentials");
			}
			SetEndpointCredentials(endpointId, credentials.UserName, StringEncryptor.Instance.Encrypt(credentials.Password));
		}

		/// <summary>
		/// The key is created if necessary, so it is never null here; the name is written as REG_SZ
		/// and the password as REG_BINARY.
		/// </summary>
		private void SetEndpointCredentials(string endpointId, string userName, byte[] password) {
			var endpointPath = Path.Combine(_endpointsRootKey, endpointId);
			using (var key = GetRegistryKey(endpointPath, ConfigurationLevel.User, RegistryKeyPermissionCheck.ReadWriteSubTree, true)) {
				key.SetValue(_linkUserNameKey, userName, RegistryValueKind.String);
				key.SetValue(_linkPasswordKey, password, RegistryValueKind.Binary);
			}
		}

		/// <summary>
		/// The current endpoint is per user in HKCU, while the default one sits at the same
		/// relative path in HKLM.
		/// </summary>
		public string GetCurrentEndpointId() {
			return GetRegistryValue<string>(_endpointsRootKey, ConfigurationLevel.User, _currentKey) ?? String.Empty;
		}

		public void SetCurrentEndpointId(string endpointId) {
			if (String.IsNullOrEmpty(endpointId)) {
				throw new ArgumentNullOrEmptyException("endpointId");
			}

			SetRegistryValue(_endpointsRootKey, _currentKey, endpointId, RegistryValueKind.String);
		}

		/// <summary>
		/// The UI settings string lives directly under the user's "Settings.1" key; an empty string
		/// is accepted by the setter, but null is rejected.
		/// </summary>
		public string GetUISettings() {
			return GetRegistryValue<string>(_settingsRootKeyV1, ConfigurationLevel.User, _uiSettingsKey) ?? String.Empty;
		}

		public void SetUISettings(string settingsXml) {
			if (settingsXml == null) {
				throw new ArgumentNullException("settingsXml");
			}
			SetRegistryValue(_settingsRootKeyV1, _uiSettingsKey, settingsXml, RegistryValueKind.String);
		}

		/// <summary>
		/// Registry entries are skipped unless Utilities.NormalizePath returns true. The executing
		/// assembly's directory is added without normalization, and the case-insensitive set merges
		/// it with a registry entry only when the two strings match apart from case.
		/// </summary>
		public IReadOnlyList<string> GetInstalledLormeNixSuiteLocations() {
			var locations = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);

			using (var rootKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
			using (var lormenixKey = rootKey.OpenSubKey("Software\\LormeNix Industries")) {
				if (lormenixKey != null) {
					foreach (var subKeyName in lormenixKey.GetSubKeyNames()) {
						using (var appKey = lormenixKey.OpenSubKey(subKeyName)) {
							if (appKey != null) {
								var value = appKey.GetValue(_locationKey) as string;
								// The value added is whatever NormalizePath leaves in the ref
								// argument.
								if (Utilities.NormalizePath(ref value)) {
									locations.Add(value);
								}
							}
						}
					}
				}
			}

			// Let's also include the directory we're running in, but only toss it in if it's got a bunch of our binaries
			locations.Add(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));

			// Note that this list is potentially stale but I'm choosing to live with that.  If needed, we could force
			// the caller to unregister old locations during a suite uninstall.

			return locations.ToArray();
		}

		public string GetPluginConfigValue(VersionedConfigurationKey key, out uint versionRead) {
			// The cast gives null when the stored value is not a string, yet versionRead still
			// reports the version that was found.
			return GetVersionedValue(key, out versionRead) as string;
		}

		public void SetPluginConfigValue(VersionedConfigurationKey key, string value) {
			SetVersionedValue(key, value, RegistryValueKind.String);
		}

		/// <summary>
		/// Removes every stored version of the name at once, for example "Foo.1" and "Foo.3" for
		/// Name "Foo".
		/// </summary>
		public void DeletePluginConfigValue(VersionedConfigurationKey key) {
			if (key == null) {
				throw new ArgumentNullException("key");
			}
			using (var pathKey = GetRegistryKey(key.Path, ConfigurationLevel.User, RegistryKeyPermissionCheck.ReadWriteSubTree, false)) {
				if (pathKey != null) {
					var baseName = key.Name + ".";
					// GetValueNames returns an array, so deleting values while this query runs
					// does not disturb it. StartsWith here is case-sensitive and also matches
					// names such as "Foo.x", unlike the case-insensitive match used when reading.
					var valueNames = from s in pathKey.GetValueNames()
									 where s.StartsWith(baseName)
									 select s;
					foreach (var name in valueNames) {
						pathKey.DeleteValue(name, false);
					}
				}
			}
		}

		/// <summary>
		/// Deletes the whole subkey tree at key.Path under HKCU. For "Plugins\Foo", the parent is
		/// "Plugins" and the child is "Foo"; for a single segment such as "Foo", GetDirectoryName
		/// gives an empty string, which GetRegistryKey treats as the root key.
		/// </summary>
		public void DeletePluginConfigPath(VersionedConfigurationKey key) {
			if (key == null) {
				throw new ArgumentNullException("key");
			}

			if (String.IsNullOrWhiteSpace(key.Path)) {
				throw new ArgumentException("Cannot delete an empty configuration path", "key");
			}

			using (var parentPathKey = GetRegistryKey(Path.GetDirectoryName(key.Path), ConfigurationLevel.User, RegistryKeyPermissionCheck.ReadWriteSubTree, false)) {
				if (null == parentPathKey) {
					return;
				}

				// Note that if the sub key doesn't exist, the below is a no-op, no exception
				parentPathKey.DeleteSubKeyTree(Path.GetFileName(key.Path), false);
			}
		}

		/// <summary>
		/// Both a missing key (through ?.) and a value of another type give null; for example, a
		/// DWORD read as string returns null.
		/// </summary>
		private T GetRegistryValue<T>(string path, ConfigurationLevel level, string valueKey) where T : class {
			using (var key = GetRegistryKey(path, level, RegistryKeyPermissionCheck.ReadSubTree, false)) {
				return key?.GetValue(valueKey) as T;
			}
		}

		/// <summary>
		/// Writes always go to HKCU, and the path is created first, so the key is not null.
		/// </summary>
		private void SetRegistryValue(string path, string valueKey, object value, RegistryValueKind kind) {
			using (var key = GetRegistryKey(path, ConfigurationLevel.User, RegistryKeyPermissionCheck.ReadWriteSubTree, true)) {
				key.SetValue(valueKey, value, kind);
			}
		}

		#region Versioned Values

		private class VersionedKey {
			private readonly string _name = null;
			private readonly uint _version = 0;

			public VersionedKey(string name, uint version) {
				if (String.IsNullOrEmpty(name)) {
					throw new ArgumentNullOrEmptyException("name");
				}
				_name = name;
				_version = version;
			}

			public string Name => _name;

			public uint Version => _version;

			/// <summary>
			/// Returns null unless the name has exactly one dot followed by a valid uint. "Foo.7"
			/// becomes (Foo, 7), while "Foo.Bar.7" and "Foo" become null. A name such as ".7"
			/// yields an empty name, which the constructor rejects by throwing.
			/// </summary>
			public static VersionedKey Parse(string fullName) {
				VersionedKey retval = null;

				if (!String.IsNullOrEmpty(fullName)) {
					// Convert "MinimumCadVersion.43" to {"MinimumCadVersion", "43"}
					var parts = fullName.Split('.');

					// localVersionSeal.0 needs to be included as an old style value
					// so we're allowing that subkey to be considered a versioned key
					uint version;
					// TryParse rejects negative suffixes and values above 4294967295.
					if (2 == parts.Length && UInt32.TryParse(parts[1], out version)) {
						retval = new VersionedKey(parts[0], version);
					}
				}

				return retval;
			}

			public override string ToString() {
				return _name + '.' + _version.ToString();
			}
		}

		/// <summary>
		/// Among the "Name.N" values, it takes the highest N within [MinimumSupportedVersion,
		/// DesiredVersion], matching names case-insensitively. For example, with Foo.1, Foo.3 and
		/// Foo.5, a desired version of 4 and a minimum of 2, only 3 qualifies: Foo.3 is returned
		/// and versionRead is 3.
		/// </summary>
		private object GetVersionedValue(VersionedConfigurationKey key, out uint versionRead) {
			if (key == null) {
				throw new ArgumentNullException("key");
			}

			if (!String.IsNullOrWhiteSpace(key.Name)) {
				using (var pathKey = GetRegistryKey(key.Path, ConfigurationLevel.User, RegistryKeyPermissionCheck.ReadSubTree, false)) {
					if (pathKey != null) {
						// Parse all of the values that match our name
						var matchingValues = from s in pathKey.GetValueNames()
											 let vk = VersionedKey.Parse(s)
											 where null != vk &&
												   StringComparer.InvariantCultureIgnoreCase.Compare(vk.Name, key.Name) == 0 &&
												   vk.Version <= key.DesiredVersion &&
												   vk.Version >= key.MinimumSupportedVersion
											 select vk;

						var versionedKeys = matchingValues.ToArray();
						if (versionedKeys.Any()) {
							var version = versionedKeys.Max(vk => vk.Version);
							// The name is rebuilt with the caller's casing; registry value names
							// are case-insensitive, so this finds the entry that matched.
							var values = pathKey.GetValue(key.Name + "." + version);
							if (null != values) {
								versionRead = version;
								return values;
							}
						}
					}
				}
			}

			// A versionRead of 0 also means "not found", so only the null return tells a missing
			// value apart from a stored version 0.
			versionRead = 0;
			return null;
		}

		private void SetVersionedValue(VersionedConfigurationKey key, object value, RegistryValueKind valueKind) {
			if (String.IsNullOrWhiteSpace(key.Name)) {
				throw new ArgumentException("Cannot set a value for a nameless configuration key.", "key");
			}

			// Writes exactly at DesiredVersion, for example "Foo.4", and leaves other versions in
			// place.
			SetRegistryValue(key.Path, key.Name + "." + key.DesiredVersion, value, valueKind);
		}

		/// <summary>
		/// Paths are relative to Software\LormeNix Industries\TransferCenter in the 64-bit view,
		/// and a null path means that root. Returns null when the key is missing and not created.
		/// The caller disposes the returned key.
		/// </summary>
		private RegistryKey GetRegistryKey(string path, ConfigurationLevel level, RegistryKeyPermissionCheck permissionCheck, bool createIfNecessary) {
			RegistryKey retval = null;

			// The returned subkey is a separate handle, so disposing the base key here does not
			// close it.
			using (RegistryKey key = RegistryKey.OpenBaseKey(GetRegistryHive(level), RegistryView.Registry64)) {
				var subKeyLocation = String.IsNullOrEmpty(path)
										 ? "Software\\LormeNix Industries\\TransferCenter"
										 : Path.Combine("Software\\LormeNix Industries\\TransferCenter", path);
				retval = key.OpenSubKey(subKeyLocation, permissionCheck);
				if (null == retval && createIfNecessary) {
					// CreateSubKey also creates any missing intermediate keys along the path.
					retval = key.CreateSubKey(subKeyLocation, permissionCheck);
				}
			}

			return retval;
		}

		/// <summary>
		/// System maps to HKLM and User to HKCU; any other enum value throws.
		/// </summary>
		private RegistryHive GetRegistryHive(ConfigurationLevel level) {
			switch (level) {
				case ConfigurationLevel.System:
					return RegistryHive.LocalMachine;
				case ConfigurationLevel.User:
					return RegistryHive.CurrentUser;

				default:
					throw new NotImplementedException($"Unsupported value '{level}' for enum '{typeof(ConfigurationLevel).FullName}'");
			}
		}

		#endregion
	}
}
