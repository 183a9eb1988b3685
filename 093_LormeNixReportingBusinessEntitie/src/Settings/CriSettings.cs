using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Xml;
using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.BusinessEntities.Settings
{
    /// <summary>
    /// The custom report item settings of a report: a CriSettings element holding one CriSetting
    /// element per item. The prerequisite command settings take the same form under their own
    /// element.
    /// </summary>
    [Serializable]
    public class CriSettings
    {
        public static readonly string RootEntityName = "CriSettings";

        public static readonly string PrerequisiteCommandSettingsEntityName = "PrerequisiteCommandSettings";

        private readonly EntityCollection<CriSetting> _settings = new EntityCollection<CriSetting>();
        [NonSerialized]
        private ReadOnlyObservableCollection<CriSetting> _readOnlySettings;

        public CriSettings()
            : this(null)
        {
        }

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
                    _settings.Add(new CriSetting(child));
            }
        }

        /// <summary>True for the prerequisite command settings, which ToXml writes under their own element.</summary>
        public bool IsPrerequisiteCommandSettings { get; set; }

        public IReadOnlyList<CriSetting> Settings
        {
            get { return CollectionHelper.LazyCreateReadOnlyObservableCollection(_settings, ref _readOnlySettings); }
        }

        /// <summary>The live collection that Settings shows.</summary>
        public EntityCollection<CriSetting> GetEditableSettings()
        {
            return _settings;
        }

        /// <summary>The settings of the item of the given name (ordinal, case-sensitive); null when none has it.</summary>
        public CriSetting this[string criName]
        {
            get
            {
                foreach (CriSetting setting in _settings)
                {
                    if (string.Equals(setting.CriName, criName, StringComparison.Ordinal))
                        return setting;
                }
                return null;
            }
        }

        public string ToXml()
        {
            StringBuilder xmlBuilder = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(xmlBuilder))
            {
                writer.WriteStartElement(IsPrerequisiteCommandSettings ? PrerequisiteCommandSettingsEntityName : RootEntityName);
                foreach (CriSetting setting in _settings)
                    setting.ToXml(writer);
                writer.WriteEndElement();
            }
            return xmlBuilder.ToString();
        }
    }
}
