/*
 * Stores per-machine analytics settings as JSON in Analytics.cfg inside a given folder. Load
 * returns the stored settings when the file exists and parses. Otherwise it creates settings with
 * a new GUID user id, an empty LastServer and ProductionOverride false, and saves them at once, so
 * later runs reuse the same UserId. Both methods throw ArgumentNullException when the folder is
 * null or doesn't exist, and both swallow file and JSON errors.
 */
using System;
using System.IO;
using Newtonsoft.Json;

namespace LormeNix.Analytics.Client
{
    internal class AnalyticsConfig
    {
        private const string ConfigFileName = "Analytics.cfg";
        public string UserId { get; set; }
        public ServiceDto LastServer { get; set; }
        public bool ProductionOverride { get; set; }

        /// <summary>
        /// Overwrites the whole file on each call; a failed write is lost silently, so the file can
        /// lag the object in memory.
        /// </summary>
        public void Save(DirectoryInfo configFolder)
        {
            if (configFolder == null || !configFolder.Exists)
            {
                throw new ArgumentNullException(nameof(configFolder));
            }
            try
            {
                var fullName = Path.Combine(configFolder.FullName, ConfigFileName);
                var serializedConfig = JsonConvert.SerializeObject(this);
                using (var writer = new StreamWriter(fullName))
                {
                    writer.AutoFlush = true;
                    writer.Write(serializedConfig);
                }
            }
            catch
            {
                // Catch all exceptions and discard any unprocessed information.
            }
        }

        public static AnalyticsConfig Load(DirectoryInfo configFolder)
        {
            if (configFolder == null || !configFolder.Exists)
            {
                throw new ArgumentNullException(nameof(configFolder));
            }
            try
            {
                var fullName = Path.Combine(configFolder.FullName, ConfigFileName);
                if (File.Exists(fullName))
                {
                    using (var reader = new StreamReader(fullName))
                    {
                        var serializedConfig = reader.ReadToEnd();
                        return JsonConvert.DeserializeObject<AnalyticsConfig>(serializedConfig);
                    }
                }
            }
            catch
            {
                // Catch all exceptions and discard any unprocessed information.
            }
            // Reached when the file is missing or reading or parsing threw; saving the fresh
            // settings then replaces an unreadable file.
            var config = new AnalyticsConfig
            {
                UserId = Guid.NewGuid().ToString(),
                LastServer = new ServiceDto(),
                ProductionOverride = false
            };
            config.Save(configFolder);
            return config;
        }
    }
}
