using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using LormeNix.Reporting.ReportEngine.Integration;

namespace LormeNix.Reporting.BusinessEntities.Settings
{
    /// <summary>
    /// The custom report item settings of a report: a CriSettings element holding one CriSetting
    /// element per item, read and written as the report engine's runtime settings are.
    /// </summary>
    [Serializable]
    public class CriSettings
    {
        public static readonly string RootEntityName = "CriSettings";

        private readonly List<RuntimeCriSetting> _settings = new List<RuntimeCriSetting>();

        /// <summary>A null or empty definition gives no settings; anything else must be well-formed XML.</summary>
        public CriSettings(string settingsDefinition)
        {
            if (string.IsNullOrEmpty(settingsDefinition))
                return;
            XmlDocument document = new XmlDocument();
            document.LoadXml(settingsDefinition);
            foreach (XmlNode child in document.DocumentElement.ChildNodes)
            {
                if (child.NodeType == XmlNodeType.Element)
                    _settings.Add(new RuntimeCriSetting(child));
            }
        }

        public string ToXml()
        {
            StringBuilder xmlBuilder = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(xmlBuilder))
            {
                writer.WriteStartElement(RootEntityName);
                foreach (RuntimeCriSetting setting in _settings)
                    setting.WriteXml(writer);
                writer.WriteEndElement();
            }
            return xmlBuilder.ToString();
        }
    }
}
