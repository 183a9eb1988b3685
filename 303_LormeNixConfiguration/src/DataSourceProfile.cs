using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Foundation.Utilities;

namespace LormeNix.Configuration
{
    /// <summary>
    /// Represent a data source/connection string/profile
    /// </summary>
    public sealed class DataSourceProfile
    {
        #region Variables

        /// This is to keep track of the schema version of this profile string.
        /// Whenever a new element is added to profile string this should be incremented.
        /// V1 is the first version with the following elements to the string
        ///   isPasswordEncrypted
        private static readonly int _currentSchemaVersion = 1;

        /// <summary>
        /// A comma joins server and port in SQL Server data sources, as in "srv,1433"; splitting on
        /// it separates the port.
        /// </summary>
        private static readonly char[] _portSeparator = new char[] { ',' };
        /// <summary>
        /// Profile tokens are joined with this multi-character separator, so a field value that
        /// contains it would shift every later token.
        /// </summary>
        private const string _separator = "&,&,&";

        private static readonly string _encPassword = "ENCRYPTION_PASSWORD_PLACEHOLDER";

        private string _keyName = string.Empty;
        private string _profileName = string.Empty;
        /// <summary>
        /// A profile starts out valid; only the CreateFrom methods clear this.
        /// </summary>
        private bool _isValid = true;

        private string _dbServer = string.Empty;
        private DatabaseAuthenticationMode _dbAuthMode;
        private string _dbName = string.Empty;
        private string _dbUser = string.Empty;
        private string _dbPassword = string.Empty;
        private bool _isPasswordEncrypted;
        /// <summary>
        /// Both timeouts start at the API minimums, and the setters below never let them drop below
        /// those values.
        /// </summary>
        private int _dbConnectTimeout = ConfigurationAPI.MinimumConnectTimeoutValue;
        private int _dbCommandTimeout = ConfigurationAPI.MinimumCommandTimeoutValue;

        private int _serverPort;
        private bool _isServerPortEnabled;

        #endregion

        #region Public Properties

        /// <summary>
        /// Key used in the ini file to access this data source profile
        /// </summary>
        public string KeyName
        {
            get { return _keyName; }
            set { _keyName = EmptyIfNull(value); }
        }

        /// <summary>
        /// Name associated with this profile
        /// </summary>
        public string ProfileName
        {
            get { return _profileName; }
            set { _profileName = EmptyIfNull(value); }
        }

        /// <summary>
        /// Is this profile valid for use?
        /// </summary>
        public bool IsValid
        {
            get { return _isValid; }
            private set { _isValid = value; }
        }

        /// <summary>
        /// Sql server to use to connect to database for this profile
        /// </summary>
        public string DBServer
        {
            get { return _dbServer; }
            set { _dbServer = EmptyIfNull(value); }
        }

        /// <summary>
        /// How to authenticate to database for this profile
        /// </summary>
        public DatabaseAuthenticationMode DBAuthMode
        {
            get { return _dbAuthMode; }
            set { _dbAuthMode = value; }
        }

        /// <summary>
        /// Database we should connect to for this profile
        /// </summary>
        public string DBName
        {
            get { return _dbName; }
            set { _dbName = EmptyIfNull(value); }
        }

        /// <summary>
        /// User we should use to connect to this database for this profile
        /// </summary>
        public string DBUser
        {
            get { return _dbUser; }
            set { _dbUser = EmptyIfNull(value); }
        }

        /// <summary>
        /// Password we should use for this profile
        /// </summary>
        public string DBPassword
        {
            get { return _dbPassword; }
            set { _dbPassword = EmptyIfNull(value); }
        }

        /// <summary>
        /// Is the sql password in this profile already encrypted?
        /// </summary>
        public bool IsPasswordEncrypted
        {
            get { return _isPasswordEncrypted; }
            set { _isPasswordEncrypted = value; }
        }

        /// <summary>
        /// Encrypted version of the existing password (used for storing profile in ini file)
        /// </summary>
        public string DBPasswordEncrypted
        {
            get
            {
                string encrypted = _dbPassword;
                // An already encrypted password is returned as is, so it is never encrypted twice.
                if (!_isPasswordEncrypted)
                {
                    using (var crypto = new Crypto(_encPassword))
                    {
                        encrypted = crypto.EncodeString(_dbPassword);
                    }
                }
                return encrypted;
            }
        }

        /// <summary>
        /// Decrypted readable text of the password in this profile
        /// </summary>
        public string DBPasswordText
        {
            get
            {
                string pwdText = _dbPassword;
                if (_isPasswordEncrypted)
                {
                    using (var crypto = new Crypto(_encPassword))
                    {
                        try
                        {
                            pwdText = crypto.DecodeString(_dbPassword);
                        }
                        catch (Exception exception)
                        {
                            // If this failed, then reset it to blank and unencrypted
                            SuiteLogger.Instance.WriteError("Failed to decrypt sql password." + string.Format(" Resetting to blank.\nException: {0}", exception));
                            pwdText = string.Empty;
                            _dbPassword = string.Empty;
                            _isPasswordEncrypted = false;
                        }
                    }
                }
                return pwdText;
            }
        }

        /// <summary>
        /// Connection timeout setting for this profile
        /// </summary>
        public int DBConnectTimeout
        {
            get { return _dbConnectTimeout; }
            // Smaller values, zero and negatives included, are raised to the minimum.
            set { _dbConnectTimeout = Math.Max(value, ConfigurationAPI.MinimumConnectTimeoutValue); }
        }

        /// <summary>
        /// Command timeout setting for this profile
        /// </summary>
        public int DBCommandTimeout
        {
            get { return _dbCommandTimeout; }
            set { _dbCommandTimeout = Math.Max(value, ConfigurationAPI.MinimumCommandTimeoutValue); }
        }

        /// <summary>
        /// Gets or sets the SQL Real-time "DB" optional port number.
        /// </summary>
        public int ServerPort
        {
            get { return _serverPort; }
            set { _serverPort = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether SQL Real-time "DB" port number is enabled.
        /// </summary>
        public bool IsServerPortEnabled
        {
            get { return _isServerPortEnabled; }
            set { _isServerPortEnabled = value; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        public DataSourceProfile()
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Create a profile based on the pulling apart the pieces of a database connection string
        /// </summary>
        /// <param name="connectionString"></param>
        /// <returns></returns>
        public static DataSourceProfile CreateFromDBConnectionString(string connectionString)
        {
            if (connectionString == null)
                throw new ArgumentNullException("connectionString");

            var profile = new DataSourceProfile();
            try
            {
                var builder = new SqlConnectionStringBuilder(connectionString);
                // A data source without a comma gives one element, so the server is always index 0
                // and the port is read only when present.
                var dataSource = builder.DataSource.Split(_portSeparator);
                profile.DBServer = dataSource[0];
                if (dataSource.Length > 1)
                {
                    // The port is parsed with Convert, so text that is not a number throws and is
                    // caught below, which marks the partly filled profile invalid.
                    profile.ServerPort = Convert.ToInt32(dataSource[1]);
                    profile.IsServerPortEnabled = true;
                }

                profile.DBAuthMode = builder.IntegratedSecurity ? DatabaseAuthenticationMode.WindowsAuthentication : DatabaseAuthenticationMode.SqlAuthentication;
                profile.DBName = builder.InitialCatalog;
                profile.DBUser = builder.UserID;
                profile.DBPassword = builder.Password;
                profile.DBConnectTimeout = builder.ConnectTimeout;
                // Connection strings carry no command timeout, so the minimum is used.
                profile.DBCommandTimeout = ConfigurationAPI.MinimumCommandTimeoutValue;
            }
            catch (Exception)
            {
                profile.IsValid = false;
            }

            return profile;
        }

        /// <summary>
        /// Create a profile based on a collection of strings, like ones from a string that was created using GetDataSourceProfileString
        /// </summary>
        /// <param name="profileString"></param>
        /// <returns></returns>
        public static DataSourceProfile CreateFromProfileString(string profileString)
        {
            if (profileString == null)
                throw new ArgumentNullException("profileString");

            var profile = new DataSourceProfile();
            // Empty fields are kept so that positions stay fixed. Tokens 1 to 3 are written as
            // "DatabaseServer" and two empties and are only checked by the "Database" prefix test
            // here.
            string[] tokens = profileString.Split(new string[] { _separator }, StringSplitOptions.None);

            if (tokens.Length > 0)
                profile.ProfileName = tokens[0];
            // A string with one token, no separator, stays valid with only its name set.
            if (tokens.Length > 1 && tokens[1].StartsWith("Database") == false)
            {
                profile.IsValid = false;
            }

            DatabaseAuthenticationMode dba;
            int v, v2, v3;
            if (tokens.Length > 4)
            {
                var dataSource = tokens[4].Split(_portSeparator);
                profile.DBServer = dataSource[0];
                if (dataSource.Length > 1)
                {
                    // A port that is not numeric throws FormatException here, since this method
                    // has no catch.
                    profile.ServerPort = Convert.ToInt32(dataSource[1]);
                    profile.IsServerPortEnabled = true;
                }
            }

            // Unknown auth mode names are ignored, leaving the default enum value.
            if (tokens.Length > 5 && Enum.TryParse(tokens[5], out dba))
                profile.DBAuthMode = dba;
            if (tokens.Length > 6)
                profile.DBName = tokens[6];
            if (tokens.Length > 7)
                profile.DBUser = tokens[7];
            if (tokens.Length > 8)
                profile.DBPassword = tokens[8];
            if (tokens.Length > 9 && int.TryParse(tokens[9], out v))
                profile.DBConnectTimeout = v;
            if (tokens.Length > 10 && int.TryParse(tokens[10], out v2))
                profile.DBCommandTimeout = v2;

            // Attempt to parse the schema version in the next index of token array
            if (tokens.Length > 11 && int.TryParse(tokens[11], out v3) && v3 != 0)
            {
                // Check the version number and pull more data based on the schema version number
                //  IF SchemaVer 0 (Or not present) - Obsolete, do nothing
                if (v3 == _currentSchemaVersion) // SchemaVer 1
                {
                    profile.IsPasswordEncrypted = true;
                }
                else
                {
                    throw new ApplicationException(String.Format("Unsupported schema version {0} found in a data source profile!", v3));
                }
            }

            return profile;
        }

        public string ToDataSourceProfileString()
        {
            // Twelve tokens in the order CreateFromProfileString reads them. The password is
            // always written encrypted and the version is always written, so a round trip marks it
            // encrypted again.
            string[] tokens = new string[] {
                ProfileName, "DatabaseServer", string.Empty, string.Empty,
                (ServerPort > 0 && IsServerPortEnabled) ? DBServer + _portSeparator[0].ToString() + ServerPort.ToString() : DBServer,
                DBAuthMode.ToString(), DBName, DBUser, DBPasswordEncrypted, DBConnectTimeout.ToString(),
                DBCommandTimeout.ToString(), _currentSchemaVersion.ToString() };

            return string.Join(_separator, tokens);
        }

        /// <summary>
        /// Create a db connection string out of the values in this profile
        /// </summary>
        /// <returns></returns>
        public string ToDBConnectionString()
        {
            var builder = new SqlConnectionStringBuilder();
            if (DBAuthMode == DatabaseAuthenticationMode.WindowsAuthentication)
            {
                // With Windows authentication no user or password is written, even if the profile
                // has them.
                builder.IntegratedSecurity = true;
            }
            else
            {
                builder.IntegratedSecurity = false;
                builder.UserID = DBUser;
                // This reads the decrypted text, which can clear a password that fails to decrypt.
                builder.Password = DBPasswordText;
            }
            builder.DataSource = ((ServerPort > 0) && IsServerPortEnabled) ? DBServer + _portSeparator[0].ToString() + ServerPort.ToString() : DBServer;
            builder.InitialCatalog = DBName;
            // The command timeout is not part of a connection string and is left out.
            builder.ConnectTimeout = DBConnectTimeout;

            return builder.ToString();
        }

        /// <summary>
        /// Is this profile distinct from the other profiles?
        /// (note, ProfileName and other read-only info ignored for comparison)
        /// </summary>
        /// <returns></returns>
        public bool IsUnique(IEnumerable<DataSourceProfile> otherProfiles)
        {
            if (otherProfiles == null)
                throw new ArgumentNullException("otherProfiles");

            // Server and database names compare case-insensitively, while passwords compare
            // exactly on decrypted text.
            foreach (var profile in otherProfiles)
            {
                // If any of these cases match, then it's not unique...

                // dbserver, dbauthmode, dbname, dbconnecttimeout are all the same...
                if (profile.DBServer.Equals(DBServer, StringComparison.CurrentCultureIgnoreCase) &&
                    profile.DBAuthMode == DBAuthMode &&
                    profile.DBName.Equals(DBName, StringComparison.CurrentCultureIgnoreCase) &&
                    profile.DBConnectTimeout == DBConnectTimeout)
                {
                    // (extra check) if we're using sql auth, dbuser and dbpassword also have to be the same...
                    if (DBAuthMode == DatabaseAuthenticationMode.SqlAuthentication)
                    {
                        if ((profile.DBUser.Equals(DBUser, StringComparison.CurrentCultureIgnoreCase)) &&
                            (profile.DBPasswordText == DBPasswordText))
                        {
                            // not unique
                            return false;
                        }
                    }
                    else
                    {
                        // not unique
                        return false;
                    }
                }
            }
            return true; // no matches, so unique
        }

        public static string GenerateNextKeyName(IEnumerable<DataSourceProfile> profiles)
        {
            if (profiles == null)
                throw new ArgumentNullException("profiles");

            // Tries "sqlProfile1", "sqlProfile2" and so on, taking the first unused key without
            // regard to case; with sqlProfile1 and sqlProfile3 taken it returns sqlProfile2. The
            // loop ends once i overflows to a negative number.
            for (int i = 1; i >= 0; i++)
            {
                string candidateKey = Keys.BaseAutoDataSourceProfileKey + i.ToString();
                if (!profiles.Any((DataSourceProfile item) => string.Equals(item.KeyName, candidateKey, StringComparison.InvariantCultureIgnoreCase)))
                {
                    return candidateKey;
                }
            }

            throw new InvalidOperationException("Profile key cannot be generated. Collection is full");
        }
        #endregion

        #region Private Methods

        private string EmptyIfNull(string value)
        {
            return (value == null) ? string.Empty : value;
        }

        #endregion
    }
}
