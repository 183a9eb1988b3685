using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using LormeNix.Configuration;
using LormeNix.Foundation.Units;
// Both System.Windows.Forms and LormeNix.Configuration hold a Keys; the ini keys are meant.
using Keys = LormeNix.Configuration.Keys;

namespace LormeNix
{
    internal static class IniFile
    {
        [DllImport("kernel32")]
        private static extern int WritePrivateProfileString(string section,
            string key, string val, string filePath);

        internal static long IniWriteValue(string Section, string Key, string Value, string IniFilePath)
        {
            // kernel32 is there on Windows only; elsewhere (Mono) PrivateProfile makes the same edit.
            if (Environment.OSVersion.Platform != PlatformID.Win32NT) return PrivateProfile.Write(Section, Key, Value, IniFilePath);
            return WritePrivateProfileString(Section, Key, Value, IniFilePath);
        }
    }

    /// <summary>
    /// The ConfigurationAPI gives access to settings inside the LormeNix.ini file.
    /// </summary>
    public sealed class ConfigurationAPI
    {
        private static readonly ConfigurationAPI _instance = new ConfigurationAPI();
        private readonly Dictionary<string, Dictionary<string, string>> _sections = new Dictionary<string, Dictionary<string, string>>(StringComparer.InvariantCultureIgnoreCase);
        private readonly List<string> _validConfigurations = new List<string>();

        private string _lormeNixIniLocation = string.Empty;
        private string _currentConfiguration = string.Empty;

        private readonly int _imperial_internal;
        private readonly string _default = "Default";
        private readonly int _metric4_internal = 8;

        private readonly string _runtimeFolder;

        /// <summary>
        /// The singleton uses the runtime directory. The constructor throws when that directory is
        /// missing or empty.
        /// </summary>
        private ConfigurationAPI() : this(LormeNix.Foundation.Core.RuntimeEnvironment.Instance.RuntimeDirectory) { }

        internal ConfigurationAPI(string runtimeFolder)
        {
            if (string.IsNullOrEmpty(runtimeFolder))
            {
                throw new ArgumentNullException(nameof(runtimeFolder));
            }

            if (!Directory.Exists(runtimeFolder))
            {
                throw new ArgumentException($"Directory '{runtimeFolder}' does not exist.", nameof(runtimeFolder));
            }

            _runtimeFolder = runtimeFolder;

            // Reload must run before the override so that the override is checked against the
            // loaded configurations.
            ReloadINI();
            ProcessConfigurationOverride();
        }

        /// <summary>
        /// Returns the Instance for the object.
        /// </summary>
        public static ConfigurationAPI Instance
        {
            get
            {
                return _instance;
            }
        }

        internal static int MinimumConnectTimeoutValue { get { return 45; } }
        internal static int MinimumCommandTimeoutValue { get { return 90; } }
        internal static int MaximumCommandTimeoutValue { get { return 600; } }

        /// <summary>
        /// Runtime folder of the Configuration library.
        /// </summary>
        public string RuntimeFolder { get { return _runtimeFolder; } }

        /// <summary>
        /// Returns a read only list of valid configurations
        /// </summary>
        public IReadOnlyList<string> ValidConfigurations { get { return _validConfigurations; } }

        /// <summary>
        /// Returns the full path to the LormeNix.ini.
        /// If the data has not been set, it will queried from
        /// the global RuntimeEnvironment object.
        /// </summary>
        public string LormeNixINILocation
        {
            get
            {
                if (string.IsNullOrEmpty(_lormeNixIniLocation))
                {
                    // The path is resolved lazily, once. It is cached until SetLormeNixINILocation
                    // replaces it with an existing file.
                    _lormeNixIniLocation = LormeNix.Foundation.Core.RuntimeEnvironment.Instance.GetFullPathToIni("LormeNix.ini");
                }
                return _lormeNixIniLocation;
            }
        }

        internal bool SetCurrentConfigNotWriteToINI(string config)
        {
            return SetCurrentConfig(config, false);
        }

        internal void GetCurrentConfigEntry(
            string entry, out string retValue)
        {
            ReadLormeNixINIConfigData(_currentConfiguration, entry, out retValue);
        }

        /// <summary>
        /// This function combines the local or network path, the data path object (e.g. jOBPATH) and the directory folder
        /// specified in the input argument to output the full directory path.
        /// To obtain the root data path of the LormeNix.INI, the input directory folder should be specified as "" (empty string).
        /// If the entry for the data object or data folder is not found, an empty string will be outputed for the full directory path.
        /// </summary>
        /// <param name="configarea"></param>
        /// <param name="file"></param>
        /// <param name="fullPath"></param>
        /// <param name="maxBytes"></param>
        internal void BuildConfigurationPath(ConfigAreaEnum configarea,
            string file, out string fullPath, int maxBytes)
        {
            BuildConfigurationPath(configarea, file, out fullPath, maxBytes, true);
        }

        /// <summary>
        /// Retrieves the current configuration from LormeNix.INI.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="maxBytes"></param>
        internal void GetCurrentConfiguration(out string name, int maxBytes)
        {
            name = string.Empty;
            if (CheckCurrentConfig())
            {
                if (GetEntry(Sections.Configurations, _currentConfiguration, out name, string.Empty, true))
                {
                    // Same one-position reserve as the path truncation. A name of exactly maxBytes
                    // characters loses its last character.
                    if (name.Length >= maxBytes)
                    {
                        name = name.Remove(maxBytes - 1);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the data for the specified section / key
        /// </summary>
        /// <param name="itemString"></param>
        /// <param name="dataString"></param>
        internal bool SetConfigurationData(string itemString, string dataString)
        {
            return WriteLormeNixINIConfigData(_currentConfiguration, itemString, dataString);
        }

        internal int GetCommandTimeout()
        {
            var timeoutsec = MinimumCommandTimeoutValue;
            if (CheckCurrentConfig())
            {
                // The current configuration's value wins over the Default section. An unparsable
                // value leaves the minimum.
                var dataString = GetValue(_currentConfiguration, Keys.CommandTimeout) ?? GetValue(_default, Keys.CommandTimeout);

                if (dataString != null && int.TryParse(dataString, out int timeout))
                {
                    timeoutsec = timeout;
                }
            }
            return timeoutsec;
        }

        internal InternalUnits GetInternalUnits()
        {
            int internalKey = GetUnitsValue(Keys.InternalUnits);

            // An unassigned readonly int field is 0, so a stored 0 selects imperial. Any other
            // value throws, and so does a missing key, which reads as -1.
            if (internalKey == _imperial_internal)
            {
                return InternalUnits.Imperial;
            }
            else if (internalKey == _metric4_internal)
            {
                return InternalUnits.Metric;
            }
            else
            {
                throw new System.ApplicationException(string.Format("Unknown Internal Unit Type {0} found in LormeNix.INI!", internalKey));
            }
        }

        internal int GetExternalUnits()
        {
            return GetUnitsValue(Keys.ExternalUnits);
        }

        private int GetUnitsValue(string unitsKey)
        {
            int unitVal = -1;
            if (CheckCurrentConfig())
            {
                string dataString = GetValue(_currentConfiguration, unitsKey);
                if (dataString == null)
                {
                    dataString = GetValue(_default, unitsKey);
                }
                if (dataString != null)
                {
                    // int.Parse throws on a non-numeric value, unlike the TryParse used for
                    // timeouts.
                    unitVal = int.Parse(dataString);
                }
            }
            return unitVal;
        }

        /// <summary>
        /// Reloads the LormeNix.INI.
        /// </summary>
        internal void ReloadINI()
        {
            _currentConfiguration = string.Empty;
            CheckCurrentConfig();
        }

        /// <summary>
        /// Reads a section / key from LormeNix.INI and outputs the data.
        /// </summary>
        /// <param name="sectionString"></param>
        /// <param name="entryString"></param>
        /// <param name="retString"></param>
        internal void ReadLormeNixINIConfigData(
            string sectionString, string entryString, out string retString)
        {
            ReadLormeNixINIConfigData(sectionString, entryString, out retString, true);
        }

        internal void ReadLormeNixINIConfigDataNoEnvSub(string sectionString, string entryString, out string dataString)
        {
            ReadLormeNixINIConfigData(sectionString, entryString, out dataString, false);
        }

        /// <summary>
        /// Reads a section / key from LormeNix.INI and outputs the data.
        /// </summary>
        /// <param name="sectionString"></param>
        /// <param name="entryString"></param>
        /// <param name="retString"></param>
        /// <param name="subEnv"></param>
        private void ReadLormeNixINIConfigData(string sectionString, string entryString, out string retString, bool subEnv)
        {
            retString = string.Empty;
            if (CheckCurrentConfig())
            {
                this.GetEntry(sectionString, entryString, out retString, string.Empty, subEnv);
            }
        }

        /// <summary>
        /// Writes data to the LormeNix.INI.
        /// </summary>
        /// <param name="configString"></param>
        /// <param name="itemString"></param>
        /// <param name="dataString"></param>
        /// <returns></returns>
        internal bool WriteLormeNixINIConfigData(
            string configString, string itemString, string dataString)
        {
            configString = configString?.Trim() ?? throw new ArgumentNullException(nameof(configString));
            itemString = itemString?.Trim() ?? throw new ArgumentNullException(nameof(itemString));
            dataString = dataString?.Trim() ?? throw new ArgumentNullException(nameof(dataString));

            bool retVal = false;
            if (configString.Length > 0 && itemString.Length > 0)
            {
                retVal = CheckCurrentConfig();
                // The file is written only when the value changes. An unchanged value returns true
                // without touching the file.
                if (retVal && GetValue(configString, itemString) != dataString)
                {
                    // WritePrivateProfileString returns nonzero on success. The cache is updated
                    // only after the file write succeeds.
                    if (IniFile.IniWriteValue(configString, itemString, dataString, LormeNixINILocation) > 0)
                    {
                        PutValue(configString, itemString, dataString);
                    }
                    else
                    {
                        retVal = false;
                    }
                }
            }

            return (retVal);
        }

        /// <summary>
        /// Deletes an entry from an LormeNix.INI.
        /// </summary>
        /// <param name="configString"></param>
        /// <param name="itemString"></param>
        /// <returns></returns>
        internal bool DeleteLormeNixINIConfigData(
            string configString, string itemString)
        {
            bool retVal = false;
            if (configString.Length > 0 && itemString.Length > 0)
            {
                if (CheckCurrentConfig())
                {
                    // A null value makes WritePrivateProfileString delete the key. Reloading is
                    // needed only when the cache still holds it.
                    if (IniFile.IniWriteValue(configString, itemString, null, LormeNixINILocation) > 0)
                    {
                        if (GetValue(configString, itemString) != null)
                        {
                            ReloadINI();
                        }
                        retVal = true;
                    }
                }
            }

            return (retVal);
        }

        /// <summary>
        /// Deletes a section from an LormeNix.INI.
        /// </summary>
        /// <param name="configString"></param>
        /// <returns></returns>
        internal bool DeleteLormeNixINIConfig(string configString)
        {
            bool retVal = false;
            if (configString.Length > 0)
            {
                if (CheckCurrentConfig())
                {
                    // The configuration's entry under the Configurations section is removed
                    // first. When it is absent, the section is kept and false is returned.
                    if (DeleteLormeNixINIConfigData(Sections.Configurations, configString))
                    {
                        // A null key makes WritePrivateProfileString remove the whole section.
                        if (IniFile.IniWriteValue(configString, null, null, LormeNixINILocation) > 0)
                        {
                            ReloadINI();
                            retVal = true;
                        }
                    }
                }
            }

            return (retVal);
        }

        /// <summary>
        /// Sets the full path name of the LormeNix.INI
        /// </summary>
        /// <param name="fullIniFileName"></param>
        /// <returns></returns>
        internal bool SetLormeNixINILocation(string fullIniFileName)
        {
            bool success = File.Exists(fullIniFileName);
            if (success)
            {
                _lormeNixIniLocation = fullIniFileName;
                ReloadINI();
            }
            return success;
        }

        internal void GetCurrentConfigEntryNoEnvSub(
            string entry, out string retValue)
        {
            ReadLormeNixINIConfigDataNoEnvSub(_currentConfiguration, entry, out retValue);
        }

        /// <summary>
        /// Gets an entry from the internal section / key structure
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <param name="defaultValue"></param>
        /// <param name="subEnv"></param>
        /// <returns></returns>
        internal bool GetEntry(string section, string key, out string value, string defaultValue, bool subEnv)
        {
            var rawValue = GetValue(section, key);
            bool retVal = rawValue != null;
            if (rawValue != null)
            {
                value = subEnv ? SubstituteEnvironmentVariables(rawValue) : rawValue;
            }
            else
            {
                value = defaultValue;
            }

            return retVal;
        }

        internal IReadOnlyDictionary<string,string> GetSection(string section)
        {
            // Returns null for an unknown section. The result is the live cache, not a copy.
            _sections.TryGetValue(section, out var retValue);
            return retValue;
        }

        /// <summary>
        /// Reads a segment of a string stored in an array
        /// </summary>
        private void GetFromLine(ref int pos, char separator,
            out string retValue, string line)
        {
            int start = pos;
            if (start < line.Length)
            {
                while (pos < line.Length && line[pos] != separator)
                {
                    pos++;
                }
                retValue = line.Substring(start, pos - start).Trim();
            }
            else
            {
                retValue = string.Empty;
            }
        }

        /// <summary>
        /// Gets the value from the [config][key] index.
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        private string GetValue(string section, string key)
        {
            string value = null;
            if (_sections.TryGetValue(section, out var items))
            {
                items.TryGetValue(key, out value);
            }
            return value;
        }

        /// <summary>
        /// Puts a value into the [config][key] index.
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="value"></param>
        private void PutValue(string section, string key, string value)
        {
            if (!_sections.TryGetValue(section, out var items))
            {
                items = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
                _sections[section] = items;
            }           

            items[key] = value ?? string.Empty;            
        }

        /// <summary>
        /// Is _configString current, if not read the data entries from _miteck.ini.
        /// </summary>
        /// <returns></returns>
        private bool CheckCurrentConfig()
        {
            bool success = false;

            if (!string.IsNullOrEmpty(LormeNixINILocation))
            {
                success = true;
                // An empty current configuration is the signal to reload. ReloadINI clears it for
                // exactly this reason, so every reader re-parses the file on its next call.
                if (string.IsNullOrEmpty(_currentConfiguration))
                {
                    success = ReadINI();
                    // Configuration names come from the Configurations section. The selection is
                    // stored separately as the Current key of the Configuration section.
                    _currentConfiguration = GetValue(Sections.Configuration, Keys.Current);
                    if (!IsConfigurationValid(_currentConfiguration))
                    {
                        //If the user's INI had an invalid configuration
                        //choose the first one that's valid.
                        _currentConfiguration = _validConfigurations.FirstOrDefault() ?? string.Empty;
                    }
                    // Profiles are built only after a successful read, because
                    // BuildDataSourceProfilesSection depends on _validConfigurations.
                    if (success)
                    {
                        BuildDataSourceProfilesSection();
                    }
                }
            }

            return (success);
        }

        private bool IsConfigurationValid(string config)
        {
            return !string.IsNullOrEmpty(config) && _validConfigurations.Contains(config, StringComparer.InvariantCultureIgnoreCase);
        }

        internal bool SetCurrentConfig(string config, bool isWriteToINI)
        {
            bool retVal = CheckCurrentConfig();
            if (IsConfigurationValid(config) == false)
            {
                // The specified config was not one that we are aware was valid,
                // so prompt the user to select what config to use
                using (var dlg = new ConfigDialog(this))
                {
                    // Cancelling the dialog keeps the current configuration.
                    config = dlg.ShowDialog() == DialogResult.OK ? dlg.SelectedConfiguration : _currentConfiguration;
                }

                // A choice made in the dialog is applied in memory only, whatever isWriteToINI
                // says. It recurses only with a valid name, otherwise it returns false.
                retVal = IsConfigurationValid(config) && SetCurrentConfigNotWriteToINI(config);
            }
            else if (retVal && _currentConfiguration != config)
            {
                retVal = false;
                // A valid name must also still have an entry in the Configurations section.
                if (GetEntry(Sections.Configurations, config, out string dummy, string.Empty, true))
                {
                    // Without writing to the INI the status is forced to 1, so the switch is
                    // applied in memory only.
                    long status = isWriteToINI ? IniFile.IniWriteValue(Sections.Configuration, Keys.Current, config, LormeNixINILocation) : 1;
                    if (status > 0)
                    {
                        _currentConfiguration = config;

                        PutValue(Sections.Configuration, Keys.Current, config);

                        retVal = true;
                    }
                }
            }

            return retVal;
        }

        private bool ReadINI()
        {
            // Both collections are rebuilt from the file on each read. Values set with PutValue
            // but never written to the file are lost on reload.
            _sections.Clear();
            _validConfigurations.Clear();

            using (StreamReader myTextReader = new StreamReader(LormeNixINILocation))
            {
                string currentSection = string.Empty;
                string item;
                while ((item = myTextReader.ReadLine()) != null)
                {
                    if (item.Length > 2)
                    {
                        if (item[0] == '[')
                        {
                            int pos = 1;
                            // The section name is the text between '[' and the first ']', trimmed;
                            // "[ Abc ]x" gives "Abc". Lines without a closing ']' take everything
                            // after '['.
                            GetFromLine(ref pos, ']', out currentSection, item);
                        }
                        else
                        {
                            int pos = 0;
                            // The key is the trimmed text before the first '='. A line with no '='
                            // becomes a key with an empty value, which the length check below
                            // discards.
                            GetFromLine(ref pos, '=', out string key, item);
                            // Skips past the '=' so the value starts after it. ReadLine never
                            // returns '\n', so the value runs to the end of the line.
                            pos++;
                            GetFromLine(ref pos, '\n', out string value, item);
                            // Entries with an empty section, key or value are dropped, so a "Key="
                            // line reads the same as a missing key. GetValue then returns null for
                            // it.
                            if (currentSection.Length > 0 && key.Length > 0 && value.Length > 0)
                            {
                                PutValue(currentSection, key, value);
                                // This is an exact, case-sensitive match, unlike the
                                // case-insensitive dictionaries. Every key under this section
                                // becomes a valid configuration name, in file order.
                                if (currentSection == Sections.Configurations)
                                {
                                    _validConfigurations.Add(key);
                                }
                            }
                        }
                    }
                }
            }
            // Returns false for a file with no usable entries. CheckCurrentConfig then reports
            // failure and skips building the profiles section.
            return _sections.Count > 0;
        }

        /// <summary>
        /// Replaces the in-memory profiles section with the profiles from the INI, plus one new
        /// profile for each distinct inline connection string found in any configuration.
        /// </summary>
        private void BuildDataSourceProfilesSection()
        {
            var profiles = new List<DataSourceProfile>();

            // Parse existing data source profiles from the INI.
            var profilesSection = GetSection(Sections.DataSourceProfiles);
            if (profilesSection != null)
            {
                foreach (var section in profilesSection)
                {
                    var profile = DataSourceProfile.CreateFromProfileString(section.Value);
                    profile.KeyName = section.Key;
                    profiles.Add(profile);
                }
            }

            // Parse the DBConnection string, if it is not a profile string then save it off also
            foreach (var config in _validConfigurations)
            {
                if (!string.IsNullOrEmpty(config))
                {
                    // Both database keys of every configuration are resolved, not just the current
                    // one, so switching configuration needs no rebuild.
                    AddDataSourceProfile(profiles, config, Keys.DBDefault);
                    AddDataSourceProfile(profiles, config, Keys.DBSecondary);
                }
            }

            // Build a new section based on the current list of profiles
            var newSection = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
            foreach (var profile in profiles)
            {
                newSection[profile.KeyName] = profile.ToDataSourceProfileString();
            }
            _sections[Sections.DataSourceProfiles] = newSection;
        }

        private void AddDataSourceProfile(ICollection<DataSourceProfile> dataSourceProfiles, string section, string dbConnKey)
        {
            string connString = GetValue(section, dbConnKey);
            if (!string.IsNullOrWhiteSpace(connString))
            {
                // If the connection string is a valid connection string, parse the connection string and add it as a profile
                if (Regex.IsMatch(connString, @"Data\s+Source\s*="))
                {
                    AddDataSourceProfile(dataSourceProfiles, connString);
                }
                else
                {
                    var profile = dataSourceProfiles.FirstOrDefault(p => p.KeyName == connString);
                    // Otherwise the connection string is a KeyName. Validate that this KeyName exists and set the 
                    // value to the DB Connection string. If not don't set the connection string.
                    PutValue(section, dbConnKey, profile?.ToDBConnectionString());
                }
            }
        }

        internal void AddDataSourceProfile(ICollection<DataSourceProfile> dataSourceProfiles, string connectionString)
        {
            var newProfile = DataSourceProfile.CreateFromDBConnectionString(connectionString);
            // Duplicate connection strings produce one profile only, so two configurations that
            // share a connection share a key.
            if (newProfile.IsUnique(dataSourceProfiles))
            {
                // Determine the next actual key name
                newProfile.KeyName = DataSourceProfile.GenerateNextKeyName(dataSourceProfiles);
                newProfile.ProfileName = newProfile.KeyName;
                dataSourceProfiles.Add(newProfile);

                // Write out the parsed and set key Profile
                Win32API.WriteStringToINI(Sections.DataSourceProfiles, newProfile.KeyName, newProfile.ToDataSourceProfileString(), LormeNixINILocation);
            }
        }

        internal string SubstituteEnvironmentVariables(
            string initialValue)
        {
            if (initialValue == null)
            {
                return null;
            }

            var result = new StringBuilder();
            const char delimiter = '%';
            int firstIndex = initialValue.IndexOf(delimiter);
            int lastIndex = initialValue.LastIndexOf(delimiter);
            // Substitution needs at least two '%' characters. A value with one or none is copied
            // unchanged.
            if (firstIndex >= 0 && lastIndex > firstIndex)
            {
                bool isVar = false;
                var varName = new StringBuilder();
                foreach (var ch in initialValue)
                {
                    // Each '%' toggles between literal text and a variable name. With A set to
                    // "C:\d", "%A%\x" gives "C:\d\x".
                    if (ch == delimiter)
                    {
                        if (isVar)
                        {
                            var name = varName.ToString();
                            var value = Environment.GetEnvironmentVariable(name);
                            // An unset or empty variable is written back with its delimiters, so
                            // "%B%" stays "%B%".
                            if (!string.IsNullOrEmpty(value))
                            {
                                result.Append(value);
                            }
                            else
                            {
                                result.Append(delimiter).Append(name).Append(delimiter);
                            }
                            varName.Clear();
                        }

                        // An empty name toggles too, so "%%" appends nothing and resets the state.
                        isVar = !isVar;
                    }
                    else
                    {
                        (isVar ? varName : result).Append(ch);
                    }
                }
                // An unclosed trailing name keeps its opening '%' with no closing one: "a%b%c%d"
                // with b unset gives "a%b%c%d".
                if (isVar)
                {
                    result.Append(delimiter).Append(varName.ToString());
                }
            }
            else
            {
                result.Append(initialValue);
            }

            return result.ToString();
        }

        /// <summary>
        /// This function combines the local or network path, the data path object (e.g. jOBPATH) and the directory folder
        /// specified in the input argument to output the full directory path.
        /// To obtain the root data path of the LormeNix.INI, the input directory folder should be specified as "" (empty string).
        /// If the entry for the data object or data folder is not found, an empty string will be outputed for the full directory path.
        /// </summary>
        /// <param name="configArea"></param>
        /// <param name="file"></param>
        /// <param name="fullPath"></param>
        /// <param name="maxBytes"></param>
        /// <param name="isAppendSlash"></param>
        private void BuildConfigurationPath(ConfigAreaEnum configArea, string file,
            out string fullPath, int maxBytes, bool isAppendSlash)
        {
            string fullConfigPath = string.Empty;
            bool tryLocal = true;
            bool tryNetwork = true;
            bool value = false;
            bool isFileSpecified = file?.Length > 0;

            fullPath = string.Empty;
            if (CheckCurrentConfig())
            {
                if (isFileSpecified)
                {
                    // A key named like the file in the current configuration overrides the area
                    // lookup. If its value is Local or Network, that base path is used; any other
                    // value is used as the path itself.
                    value = GetEntry(_currentConfiguration, file, out fullConfigPath, string.Empty, true);
                    if (value)
                    {
                        tryLocal = string.Equals(fullConfigPath, Locations.Local, StringComparison.InvariantCultureIgnoreCase);
                        tryNetwork = string.Equals(fullConfigPath, Locations.Network, StringComparison.InvariantCultureIgnoreCase);
                    }
                }

                // Both flags start true, so this branch runs when no file entry was found or the
                // entry named Local or Network.
                if (tryLocal || tryNetwork)
                {
                    if (!value)
                    {
                        string configPath;
                        // Data and the database areas default to the local data path when their
                        // key is missing. Jobs and programs have no default, so a missing key
                        // yields an empty path.
                        string defaultValue = Locations.Local;

                        switch (configArea)
                        {
                            case ConfigAreaEnum.CONFIGAREA_DATA:
                                configPath = Keys.DataLocation;
                                break;

                            case ConfigAreaEnum.CONFIGAREA_JOBS:
                                configPath = Keys.JobPath;
                                defaultValue = string.Empty;
                                break;

                            case ConfigAreaEnum.CONFIGAREA_PROGRAMS:
                                configPath = Keys.ProgramPath;
                                defaultValue = string.Empty;
                                break;

                            case ConfigAreaEnum.CONFIGAREA_DBACT:
                                configPath = Keys.DBAct;
                                break;

                            case ConfigAreaEnum.CONFIGAREA_DBARCH:
                                configPath = Keys.DBArch;
                                break;

                            case ConfigAreaEnum.CONFIGAREA_DBTEMP:
                                configPath = Keys.DBTemp;
                                break;

                            case ConfigAreaEnum.CONFIGAREA_DBTRAN:
                                configPath = Keys.DBTran;
                                break;

                            case ConfigAreaEnum.CONFIGAREA_DBREP:
                                configPath = Keys.DBRep;
                                break;

                            default:
                                return;
                        }

                        // GetEntry returns false only when the key is absent. The default value
                        // is then used, or, when it is empty, the method returns with an empty path.
                        if (GetEntry(_currentConfiguration, configPath, out fullConfigPath, defaultValue, true) || defaultValue.Length > 0)
                        {
                            tryLocal = string.Equals(fullConfigPath, Locations.Local, StringComparison.InvariantCultureIgnoreCase);
                            tryNetwork = string.Equals(fullConfigPath, Locations.Network, StringComparison.InvariantCultureIgnoreCase);
                        }
                        else
                        {
                            return;
                        }
                    }

                    if (tryLocal || tryNetwork)
                    {
                        // When the local or network data path key is missing, the result is the
                        // empty default, with no trailing separator and no file appended.
                        if (!GetEntry(_currentConfiguration,
                            tryLocal ? Keys.LocalDataPath : Keys.NetworkDataPath, out fullConfigPath,
                            string.Empty, true))
                        {
                            fullPath = fullConfigPath;
                            return;
                        }

                        string subPath;
                        switch (configArea)
                        {
                            case ConfigAreaEnum.CONFIGAREA_DBACT:
                                subPath = @"Database";
                                break;

                            case ConfigAreaEnum.CONFIGAREA_DBARCH:
                                subPath = @"Database\archive";
                                break;

                            case ConfigAreaEnum.CONFIGAREA_DBTEMP:
                                subPath = @"Database\temp";
                                break;

                            case ConfigAreaEnum.CONFIGAREA_DBTRAN:
                                subPath = @"Database\transfer";
                                break;

                            case ConfigAreaEnum.CONFIGAREA_DBREP:
                                subPath = @"Database\reports";
                                break;

                            default:
                                subPath = string.Empty;
                                break;
                        }
                        if (subPath != string.Empty)
                        {
                            // Database areas add a fixed subfolder below the data path. Data, jobs
                            // and programs use the data path as is.
                            fullConfigPath = Path.Combine(fullConfigPath, subPath);
                        }
                    }

                    // A separator is added before any file name, even when the caller asked for no
                    // trailing slash.
                    if (isAppendSlash || isFileSpecified)
                    {
                        if (!fullConfigPath.EndsWith("\\")) fullConfigPath += "\\";
                    }

                    if (isFileSpecified)
                    {
                        // Leading backslashes on the file are removed so the combined path never
                        // has a doubled separator.
                        if (file.StartsWith("\\"))
                        {
                            fullConfigPath += file.TrimStart('\\');
                        }
                        else
                        {
                            fullConfigPath += file;
                        }
                    }
                }
            }

            // Truncation reserves one position, as for a C string buffer. With maxBytes 10 and a
            // 12-character path, 9 characters remain. maxBytes of 0 or less with a non-empty path
            // throws.
            if (fullConfigPath.Length >= maxBytes)
            {
                fullConfigPath = fullConfigPath.Remove(maxBytes - 1);
            }

            fullPath = fullConfigPath;
        }

        private void ProcessConfigurationOverride()
        {
            if (ConfigLibraryHelper.Instance.IsSkippingConfigOverride)
            {
                return;
            }

            string overrideConfig = ConfigLibraryHelper.GetConfigurationOverride();
            if (string.IsNullOrEmpty(overrideConfig))
            {
                return;
            }

            bool didSet = SetCurrentConfigNotWriteToINI(overrideConfig);
            if (didSet)
            {
                // The resolved configuration is published for this process only, which can differ
                // from the override name in letter case.
                Environment.SetEnvironmentVariable(ConfigLibraryHelper.ConfigEnvironmentVariable, _currentConfiguration, EnvironmentVariableTarget.Process);
            }
        }
    }
}
