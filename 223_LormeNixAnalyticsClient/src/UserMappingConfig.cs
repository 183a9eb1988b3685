/*
 * Supplies the base URL for the user-mapping post, read from UserMappingLocation.cfg in the
 * runtime directory. GetServerUrl loads the file once and keeps the URL in a static field. A
 * missing or unreadable file falls back to the property defaults.
 */
using System;
using System.IO;
using LormeNix.Foundation.Core;
using Newtonsoft.Json;

namespace LormeNix.Analytics.Client
{
    internal sealed class UserMappingConfig
    {
        private static readonly string _configFileName = "UserMappingLocation.cfg";
        private static string _serverUrl;

        public static string GetServerUrl()
        {
            if (_serverUrl == null)
            {
                var config = Load();
                // Scheme http, host ServerName, port PortNumber and no path;
                // SendUserMappingAsync's relative query is resolved against it. Later changes to
                // the file are not seen in the same process.
                _serverUrl = $"http://{config.ServerName}:{config.PortNumber}";
            }
            return _serverUrl;
        }

        private static UserMappingConfig Load()
        {
            try
            {
                var fullName = Path.Combine(RuntimeEnvironment.Instance.RuntimeDirectory, _configFileName);
                if (File.Exists(fullName))
                {
                    using (var reader = new StreamReader(fullName))
                    {
                        var serializedConfig = reader.ReadToEnd();
                        // JSON fields missing from the file keep the initializer defaults; a port
                        // above 32767 overflows short, throws, and all defaults are used.
                        return JsonConvert.DeserializeObject<UserMappingConfig>(serializedConfig);
                    }
                }
            }
            catch (Exception)
            {
            }

            return new UserMappingConfig();
        }

        public string ServerName { get; set; } = "LormeNixAnalyticsUserMapping";
        public short PortNumber { get; set; } = 9055;
    }
}
