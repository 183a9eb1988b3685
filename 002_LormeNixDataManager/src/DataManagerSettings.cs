/*
 * Keeps one stored copy of the mail-server settings for the whole process, read once from an XML
 * file beside the entry assembly, and hands out separate working copies of it. Get copies the
 * stored values into a new object, Save copies an edited object back into the stored copy and
 * writes it to disk, and Reset puts the stored values back over an edited object. Every property
 * except FromAddress reads and writes through an owned SMTPSettingsViewModel, and CopyFrom decides
 * which values move between copies.
 */
namespace LormeNix.DataManager
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Xml.Serialization;

    using LormeNix.Foundation.UI.Controls;
    using LormeNix.Foundation.Utilities;
    using LormeNix.Foundation.Utilities.Serialization;

    /// <summary>
    /// This is simple poco class to save user setting to not break existing device.
    /// </summary>
    public sealed class DataManagerSettings : ObservableObject
    {
        private static readonly string _configurationDirectory;
        private static readonly string _configurationFile;

        private static readonly DataManagerSettings _instance;

        static DataManagerSettings()
        {
            // The folder is a subfolder named "DataManager" under the entry assembly's directory,
            // and the settings file sits inside it.
            _configurationDirectory = Path.Combine(
                Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), nameof(DataManager));
            _configurationFile = Path.Combine(_configurationDirectory, "settings.xml");

            // With no file yet, the stored copy holds the defaults of a new object. An exception
            // while reading the file is thrown from the static constructor, so it surfaces as a
            // TypeInitializationException on first use of the type.
            if (File.Exists(_configurationFile))
            {
                _instance = (DataManagerSettings)SerializationHelper.DeXmlSerializeObject(typeof(DataManagerSettings), _configurationFile);
            }
            else
            {
                _instance = new DataManagerSettings();
            }
        }

        #region instance fields

        private readonly SMTPSettingsViewModel _smtpSettings = new SMTPSettingsViewModel();
        private string _fromAddress = string.Empty;

        #endregion instance fields

        #region ctors

        /// <summary>
        /// Outside code cannot create instances, so callers get objects through Get.
        /// </summary>
        private DataManagerSettings()
        {
        }

        #endregion ctors

        #region public properties

        public static string ConfigurationDirectory => _configurationDirectory;

        public string SmtpServer
        {
            get => _smtpSettings.ServerAddress;
            set => _smtpSettings.ServerAddress = value;
        }

        public int PortNumber
        {
            get => _smtpSettings.ServerPort;
            set
            {
                // A positive port turns on UseSpecificPort; for example 587 sets it true, while 0
                // or a negative value turns it off but is still stored.
                _smtpSettings.UseSpecificPort = value > 0;
                _smtpSettings.ServerPort = value;
            }
        }

        public bool UseSSLConnection
        {
            get => _smtpSettings.UseSSLConnection;
            set => _smtpSettings.UseSSLConnection = value;
        }

        public bool UseAuthentication
        {
            get => _smtpSettings.UseAuthentication;
            set => _smtpSettings.UseAuthentication = value;
        }

        public string UserName
        {
            get => _smtpSettings.UserName;
            set => _smtpSettings.UserName = value;
        }

        public string Password
        {
            get => _smtpSettings.EncryptedPassword;
            set => _smtpSettings.EncryptedPassword = value;
        }

        public string FromAddress
        {
            get => _fromAddress;
            set
            {
                // Null becomes empty and surrounding spaces are trimmed, so "  x  " is stored as
                // "x". The value is copied to TestFromEmailAddress only when the trimmed value
                // differs from the current one.
                if (Set(ref _fromAddress, value?.Trim() ?? string.Empty))
                {
                    _smtpSettings.TestFromEmailAddress = _fromAddress;
                }
            }
        }

        public SMTPSettingsViewModel SMTPSettings => _smtpSettings;

        #endregion public properties

        #region public static methods

        /// <summary>
        /// Callers receive a copy, so edits stay out of the stored instance until Save is called.
        /// </summary>
        public static DataManagerSettings Get()
        {
            var settings = new DataManagerSettings();
            settings.CopyFrom(_instance);
            return settings;
        }

        public static void Save(DataManagerSettings settings)
        {
            // The argument is copied into the stored instance first, and that instance is what
            // gets written. The directory is created on first save because the constructor never
            // creates it.
            _instance.CopyFrom(settings);
            if (!Directory.Exists(_configurationDirectory))
            {
                Directory.CreateDirectory(_configurationDirectory);
            }

            SerializationHelper.XmlSerializeObject(_instance, _configurationFile);
        }

        /// <summary>
        /// Throws away unsaved edits by overwriting the given object with the last saved or loaded
        /// values.
        /// </summary>
        public static void Reset(DataManagerSettings settings)
        {
            settings.CopyFrom(_instance);
        }

        /// <summary>
        /// Values go through the property setters, so PortNumber recomputes UseSpecificPort and
        /// FromAddress is trimmed and copied to the test address. A null source throws before
        /// anything is changed.
        /// </summary>
        public void CopyFrom(DataManagerSettings other)
        {
            if (other == null)
            {
                throw new ArgumentNullException(nameof(other));
            }

            SmtpServer = other.SmtpServer;
            PortNumber = other.PortNumber;
            UseSSLConnection = other.UseSSLConnection;
            UseAuthentication = other.UseAuthentication;
            UserName = other.UserName;
            Password = other.Password;
            FromAddress = other.FromAddress;
        }

        #endregion public static methods
    }
}
