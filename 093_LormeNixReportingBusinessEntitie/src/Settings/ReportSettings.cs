using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Text;
using System.Xml;
using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.ReportEngine.Resources;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.BusinessEntities.Settings
{
    /// <summary>
    /// Represents a group of the settings used for a report design.
    /// </summary>
    [Serializable]
    public class ReportSettings : ICloneable
    {
        /// <summary>
        /// Element name of the root that ToXml writes around all settings.
        /// </summary>
        public static readonly string RootEntityName = "ReportSettings";

        private EntityCollection<ReportSetting> _settings;
        /// <summary>
        /// The read-only wrapper is not serialized; the Settings getter creates it again from
        /// _settings on first use after deserialization.
        /// </summary>
        [NonSerialized]
        private ReadOnlyObservableCollection<ReportSetting> _readOnlySettings;

        #region Properties

        /// <summary>
        /// Gets a read-only collection of settings.
        /// </summary>
        /// <returns>A read-only collection of settings.</returns>
        public IReadOnlyList<ReportSetting> Settings
        {
            get
            {
                // The wrapper is created on first access and kept in _readOnlySettings, so later
                // calls return the same view over the live _settings.
                return CollectionHelper.LazyCreateReadOnlyObservableCollection(_settings, ref _readOnlySettings);
            }
        }

        /// <summary>
        /// Gets the setting with the specified name.
        /// </summary>
        /// <returns>A setting.</returns>
        /// <param name="name">The name of the setting.</param>
        public ReportSetting this[string name]
        {
            get
            {
                // Matching is ordinal and case-sensitive and ignores AssociatedSubreport, so the
                // first setting with this name wins whatever its sub-report. No match gives null,
                // not an exception.
                foreach (ReportSetting setting in _settings)
                {
                    if (setting.Name.Equals(name))
                    {
                        return setting;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the setting with the specified name and for a sub-report.
        /// </summary>
        /// <returns>A setting.</returns>
        /// <param name="name">The name of the setting.</param>        
        /// <param name="subreportName">The name of the sub-report.</param>  
        public ReportSetting this[string name, string subreportName]
        {
            get
            {
                foreach (ReportSetting setting in _settings)
                {
                    // Both name and sub-report must match exactly (ordinal). string.Compare treats
                    // two nulls as equal, so a null subreportName matches a setting with no
                    // associated sub-report.
                    if (string.Compare(setting.Name, name, StringComparison.Ordinal) == 0 &&
                        string.Compare(setting.AssociatedSubreport, subreportName, StringComparison.Ordinal) == 0)
                    {
                        return setting;
                    }
                }

                return null;
            }
        }

        #endregion

        #region Construction & Destruction

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportSettings"/> class.
        /// </summary>
        public ReportSettings()
            : this(null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportSettings"/> class.
        /// </summary>
        /// <param name="settingsDefinition">The XML containing the setting definitions.</param>
        public ReportSettings(string settingsDefinition)
        {
            _settings = new EntityCollection<ReportSetting>();

            // A null or empty definition gives an empty collection. Anything else must be
            // well-formed XML, or LoadXml throws from this constructor.
            if (!string.IsNullOrEmpty(settingsDefinition))
            {
                Parse(settingsDefinition);
            }
        }

        #endregion

        #region GetEditableSettings

        /// <summary>
        /// Gets an editable collection of settings.
        /// </summary>
        /// <returns>An editable collection of settings.</returns>
        public EntityCollection<ReportSetting> GetEditableSettings()
        {
            // Returns the live collection that Settings wraps, so changes made here show through
            // Settings.
            return _settings;
        }

        #endregion

        #region ToXml

        /// <summary>
        /// Returns the XML pertaining to the settings as a string.
        /// </summary>
        /// <returns>The XML pertaining to all settings.</returns>
        public string ToXml()
        {
            return ToXml(false);
        }

        /// <summary>
        /// Returns the XML pertaining to the settings as a string.
        /// </summary>
        /// <param name="includeMergeableValues">True if content, content type and sequence should be included.</param>
        /// <returns>The XML pertaining to all settings.</returns>
        public string ToXml(bool includeMergeableValues)
        {
            // The builder is read only after the using block disposes the writer, which flushes
            // it. Reading it earlier could give incomplete XML.
            StringBuilder xmlBuilder = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(xmlBuilder))
            {
                writer.WriteStartElement(RootEntityName);

                foreach (ReportSetting setting in _settings)
                {
                    setting.ToXml(writer, includeMergeableValues);
                }

                writer.WriteEndElement();
            }

            return xmlBuilder.ToString();
        }

        #endregion

        #region ToString

        /// <summary>
        /// Returns a string representing this report settings instance.
        /// </summary>
        /// <returns>A string representing this report settings instance.</returns>
        public override string ToString()
        {
            int settingsCount = _settings?.Count ?? 0;
            return string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("ReportSettings_ToString_Format"), settingsCount);
        }

        #endregion

        #region Parse

        /// <summary>
        /// Parses the report settings.
        /// </summary>
        /// <param name="settingsDefinition">The settings definition.</param>
        private void Parse(string settingsDefinition)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(settingsDefinition);
            // Every child node of the root element is handed to ReportSetting, not only elements.
            // The root's own name is not checked.
            foreach (XmlNode child in doc.DocumentElement.ChildNodes)
            {
                _settings.Add(new ReportSetting(child));
            }
        }

        #endregion

        #region Clone

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>A new object that is a copy of this instance.</returns>
        public object Clone()
        {
            // Each setting is cloned, so the copy shares no ReportSetting instances with this one.
            // The read-only wrapper is rebuilt lazily on the copy.
            ReportSettings newSettings = new ReportSettings();
            foreach (ReportSetting setting in _settings)
            {
                newSettings._settings.Add(setting.Clone() as ReportSetting);
            }

            return newSettings;
        }

        #endregion
    }
}
