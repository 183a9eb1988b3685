namespace LormeNix.Foundation.Utilities.Email
{
    using System;
    using System.IO;
    using System.Xml.Serialization;

    using LormeNix.Foundation.Utilities.Exceptions;

    /// <summary>
    /// The <see cref="SmtpClientConfig"/> class deserializes a Smpt configuration file into configuration values.
    /// </summary>
    public class SmtpClientConfig
    {
        /// <summary>
        /// Every string defaults to empty and every setter turns null into empty, so readers never
        /// see null strings.
        /// </summary>
        private string _serverName = string.Empty;

        /// <summary>
        /// 25 is the standard SMTP port, used when the file gives no value.
        /// </summary>
        private int _serverPortNumber = 25;

        private bool _isAuthenticationRequired;

        private bool _isUseSSL;
        
        private string _userName = string.Empty;
        
        private string _password = string.Empty;

        private string _fromAddress = string.Empty;

        private string _fromDisplayName = string.Empty;

        /// <summary>
        /// Arrays default to empty and setters turn null into empty, so EmailHelper can call Any()
        /// on them directly.
        /// </summary>
        private string[] _toAddresses = new string[0];

        private string[] _ccAddresses = new string[0];

        /// <summary>
        /// Gets or sets The name of the SMTP server to deliver mail to.
        /// </summary>
        public string ServerName
        {
            get
            {
                return _serverName;
            }

            set
            {
                _serverName = value ?? string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets the port used to communicate with the SMTP server used for this e-mail.
        /// </summary>
        public int ServerPortNumber
        {
            get
            {
                return _serverPortNumber;
            }

            set
            {
                // Not range-checked; SmtpClient throws on an invalid port when the client is
                // created.
                _serverPortNumber = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether or not authentication (user name and password)
        /// is required in order to access the SMTP server.
        /// </summary>
        public bool IsAuthenticationRequired
        {
            get
            {
                return _isAuthenticationRequired;
            }

            set
            {
                _isAuthenticationRequired = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the host supports SSL.
        /// </summary>
        public bool IsUseSSL
        {
            get
            {
                return _isUseSSL;
            }

            set
            {
                _isUseSSL = value;
            }
        }

        /// <summary>
        /// Gets or sets the user name to be used when authentication is required to access the SMTP server.
        /// </summary>
        public string UserName
        {
            get
            {
                return _userName;
            }

            set
            {
                _userName = value ?? string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets the password to be used when authentication is required to access the SMTP server.
        /// </summary>
        public string Password
        {
            get
            {
                return _password;
            }

            set
            {
                // Kept and serialized as plain text, so it ends up in the XML file as written.
                _password = value ?? string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets the address to send from.
        /// </summary>
        public string FromAddress
        {
            get
            {
                return _fromAddress;
            }

            set
            {
                _fromAddress = value ?? string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets the display name to be associated with the FromAddress for this email.
        /// </summary>
        public string FromDisplayName
        {
            get
            {
                return _fromDisplayName;
            }

            set
            {
                _fromDisplayName = value ?? string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets the email address(es) to send to.
        /// </summary>
        public string[] ToAddresses
        {
            get
            {
                return _toAddresses;
            }

            set
            {
                // The array itself is stored, so later changes to the caller's array show up here.
                _toAddresses = value ?? new string[0];
            }
        }

        /// <summary>
        /// Gets or sets the email addresses to CC the email to.
        /// </summary>
        public string[] CCAddresses
        {
            get
            {
                return _ccAddresses;
            }

            set
            {
                _ccAddresses = value ?? new string[0];
            }
        }

        /// <summary>
        /// Writes the smpt settings to the specified file.
        /// </summary>
        /// <param name="smtpConfig">The smpt configuration values.</param>
        /// <param name="filename">The path and file name to write the configuration to.</param>
        public static void WriteSmtpConfigurationFile(SmtpClientConfig smtpConfig, string filename)
        {
            if(smtpConfig == null)
            {
                throw new ArgumentNullException(nameof(smtpConfig));
            }

            if(string.IsNullOrWhiteSpace(filename))
            {
                throw new ArgumentNullOrWhiteSpaceException(nameof(filename));
            }

            var serializer = new XmlSerializer(typeof(SmtpClientConfig));
            // File.Create overwrites an existing file, and a failure partway through can leave it
            // partly written.
            using (var fs = File.Create(filename))
            {
                serializer.Serialize(fs, smtpConfig);
            }
        }

        /// <summary>
        /// Reads the smtp settings from the specified file.
        /// </summary>
        /// <param name="filename">The path and file name to read the configuration from.</param>
        /// <returns>The resultant smtp configuration values.</returns>
        public static SmtpClientConfig ReadSmtpConfigurationFile(string filename)
        {
            if (string.IsNullOrWhiteSpace(filename))
            {
                throw new ArgumentNullOrWhiteSpaceException(nameof(filename));
            }

            // Checking before opening gives a clearer message, but the file can still disappear
            // before Open, which then throws.
            if (!File.Exists(filename))
            {
                throw new ArgumentException($"File {filename} does not exist.");
            }

            var serializer = new XmlSerializer(typeof(SmtpClientConfig));
            // FileShare.Read lets others read the file at the same time but blocks writers while
            // it is open.
            using (var fs = File.Open(filename, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                // Malformed XML makes Deserialize throw InvalidOperationException. Elements
                // missing from the file keep their defaults, such as port 25.
                return (SmtpClientConfig)serializer.Deserialize(fs);
            }
        }
    }
}
