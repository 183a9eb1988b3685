using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using LormeNix.Common.ConfigurationBlockComponent.MetaData;
using LormeNix.Foundation.ResourceManagement;

namespace LormeNix.Common.ConfigurationBlockComponent.Utility
{
    /// <summary>
    /// 	Configuration block settings
    /// </summary>
    internal static class Config
    {
        private const string SettingFileName = "ConfigurationBlockSettings.xml";
        private static ConfigurationBlockSettings _settings;

        /// <summary>
        /// Runs once per AppDomain; if the resource is missing or the XML is invalid, the type
        /// initializer fails and every later use of Config throws TypeInitializationException.
        /// </summary>
        static Config()
        {
            _settings = DeserializeConfigurationBlockSettings();
        }

        public static ConfigurationBlockSettings Settings
        {
            get { return _settings; }
        }

        /// <summary>
        /// 	Read blocks
        /// </summary>
        private static ConfigurationBlockSettings DeserializeConfigurationBlockSettings()
        {
            // Initialize the XmlSerializer, input the type of the custom object
            XmlSerializer reader = new XmlSerializer(typeof(ConfigurationBlockSettings));

            // Create Reader        
            Assembly assemb = Assembly.GetExecutingAssembly();
            // The resource name is the assembly name, a dot and the file name, for example
            // "MyAssembly.ConfigurationBlockSettings.xml", so the file must be embedded at the
            // project root.
            string resourceName = string.Format("{0}.{1}",assemb.GetName().Name,SettingFileName);

            // The stream is disposed after deserialization.
            using (Stream xmlStream = GlobalResources.GetEmbeddedResource(assemb, resourceName))
            {
                // Deserialize data
                return (ConfigurationBlockSettings)reader.Deserialize(xmlStream);
            }
        }

    }
}
