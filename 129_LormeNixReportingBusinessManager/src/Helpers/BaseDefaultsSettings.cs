/*
 * Keeps a set of named default values for one target in memory and stores them as XML in a
 * reporting settings record. The constructor looks up the record for the target under the generic
 * operating company owner. If that record exists, its clone is parsed into the dictionary. If not,
 * a new record is built and seeded from the generic record under GenericLormeNixId, when there is
 * one. The add, clear and get methods touch only the dictionary, so nothing is stored until
 * SaveSettings serializes it and inserts or updates the record.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using System.Xml;

using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities.Settings;
using LormeNix.Reporting.BusinessManagers.Settings;


namespace LormeNix.Reporting.BusinessManagers.Helpers
{
    /// <summary>
    /// Base provider for default run-time settings for heavyweight components such as Composer and the Designer.
    /// Relies on a setting entity including one or more xml properties.
    /// </summary>
    public abstract class BaseDefaultsSettings
    {
        /// <summary>
        /// Root element name used both when writing and when parsing; LoadSettings ignores a
        /// document whose top-level element has any other name.
        /// </summary>
        private const string DefaultSettingsTag = "DefaultSettings";

        /// <summary>
        /// Decides whether SaveSettings inserts or updates; it stays true until an insert returns
        /// no broken rules.
        /// </summary>
        private bool _isNewRecord;
        private Guid _defaultsTargetId;
        private ReportingSettings _reportingSettings;
        /// <summary>
        /// Keys become XML element names in ToXml and are compared case-sensitively, so "PageSize"
        /// and "pagesize" are separate defaults.
        /// </summary>
        private Dictionary<string, string> _defaultValues;

        /// <summary>
        /// Create the defaults provider for an owner.
        /// </summary>
        /// <param name="defaultsTargetId">Relates to a single operating system entity as the owner.</param>
        protected BaseDefaultsSettings(Guid defaultsTargetId)
        {
            _defaultsTargetId = defaultsTargetId;
            _defaultValues = new Dictionary<string, string>();

            //load existing settings
            ReportingSettings rs;
            ReportingSettingsManagerBC manager = ManagerBCMapper.Instance.GetManagerBC<ReportingSettingsManagerBC, ReportingSettings>();
            // This owner id is the same one CreateReportingSettings gives a new record, so after a
            // first successful save this lookup finds that record.
            rs = manager.GetByTargetAndOwnerIds(_defaultsTargetId, ReportingSettingsManagerBC.GenericOperatingCompanyId);
            if (rs == null)
            {
                _isNewRecord = true;
                // The dictionary is still empty here, so the XML built inside
                // CreateReportingSettings is an empty DefaultSettings element.
                _reportingSettings = CreateReportingSettings();

                //check for generic/prefab defaults
                ReportingSettings generic = manager.GetByTargetAndOwnerIds(_defaultsTargetId, ReportingSettingsManagerBC.GenericLormeNixId);
                // A new record starts from the generic defaults stored under GenericLormeNixId.
                // The first insert still saves them under the operating company id set in
                // CreateReportingSettings.
                if (generic != null)
                {
                    _reportingSettings.SettingsXml = generic.SettingsXml;
                    LoadSettings(_reportingSettings.SettingsXml);
                }
            }
            else
            {
                _reportingSettings = rs.Clone() as ReportingSettings;
                LoadSettings(_reportingSettings.SettingsXml);
            }
        }

        /// <summary>
        /// Add or update a default setting value.
        /// </summary>
        public void AddOrUpdateDefault(string propertyName, string value)
        {
            // The indexer adds or overwrites, so setting the same name twice keeps the last value;
            // a null name throws ArgumentNullException.
            _defaultValues[propertyName] = value;
        }

        /// <summary>
        /// Clear a default setting value.
        /// </summary>
        public void ClearDefault(string propertyName)
        {
            // Clearing a name that is not present does nothing.
            if (_defaultValues.ContainsKey(propertyName))
            {
                _defaultValues.Remove(propertyName);
            }
        }

        /// <summary>
        /// Attempt to get a default value, returns false when not present.
        /// </summary>
        public bool TryGetDefaultValue(string propertyName, out string defaultValue)
        {
            return _defaultValues.TryGetValue(propertyName, out defaultValue);
        }

        /// <summary>
        /// Save all the defaults to persistence.
        /// </summary>
        /// <returns>Any broken rules.</returns>
        public IList<BrokenRule> SaveSettings()
        {
            // The XML is rebuilt from the whole dictionary on every save, so defaults removed with
            // ClearDefault disappear from the stored record.
            _reportingSettings.SettingsXml = ToXml();

            ReportingSettingsManagerBC manager = ManagerBCMapper.Instance.GetManagerBC<ReportingSettingsManagerBC, ReportingSettings>();
            if (_isNewRecord)
            {
                // A new record with no defaults is not inserted and null is returned, so callers
                // must handle null as well as an empty list.
                if (_defaultValues.Count > 0)
                {
                    List<BrokenRule> brokenRules = manager.Insert(_reportingSettings);
                    if (brokenRules == null || brokenRules.Count == 0)
                    {
                        // A failed insert leaves the flag set, so the next save tries the insert
                        // again.
                        _isNewRecord = false;
                    }
                    return brokenRules;
                }
                return null;
            }
            else
            {
                List<BrokenRule> brokenRules = manager.Update(_reportingSettings);
                return brokenRules;
            }
        }

        private void LoadSettings(string xmlSettings)
        {
            // Clearing first makes a load replace the dictionary rather than merge into it.
            _defaultValues.Clear();
            if (!string.IsNullOrEmpty(xmlSettings))
            {
                XmlDocument document = new XmlDocument();
                // Malformed XML makes LoadXml throw an XmlException, which propagates out of the
                // constructor.
                document.LoadXml(xmlSettings);
                foreach (XmlNode node in document.ChildNodes)
                {
                    if (node.Name == DefaultSettingsTag)
                    {
                        foreach (XmlNode childNode in node.ChildNodes)
                        {
                            // Each child element adds one entry, so
                            // "<DefaultSettings><PageSize>A4</PageSize></DefaultSettings>" yields
                            // PageSize = "A4"; two children with the same name make Add throw
                            // ArgumentException.
                            _defaultValues.Add(childNode.Name, childNode.InnerText);
                        }
                        return;
                    }
                }
            }
        }

        private string ToXml()
        {
            XmlDocument settingsDoc = new XmlDocument();
            XmlNode settingsRoot = settingsDoc.CreateNode(XmlNodeType.Element, DefaultSettingsTag, string.Empty);

            foreach (KeyValuePair<string, string> pair in _defaultValues)
            {
                XmlNode valueNode = settingsDoc.CreateNode(XmlNodeType.Element, pair.Key, string.Empty);
                valueNode.InnerText = pair.Value;
                settingsRoot.AppendChild(valueNode);
            }
            settingsDoc.AppendChild(settingsRoot);

            XmlWriterSettings xws = new XmlWriterSettings();
            // With no declaration, the stored string starts directly with the root element.
            xws.OmitXmlDeclaration = true;

            StringBuilder parameters = new StringBuilder();
            using (XmlWriter xw = XmlWriter.Create(parameters, xws))
            {
                settingsDoc.WriteTo(xw);
                xw.Close();
            }
            // An empty dictionary gives "<DefaultSettings />", and one entry gives
            // "<DefaultSettings><PageSize>A4</PageSize></DefaultSettings>".
            return parameters.ToString();
        }

        private ReportingSettings CreateReportingSettings()
        {
            // New records are always owned by the generic operating company id, which matches the
            // lookup in the constructor.
            Guid operatingSystemId = ReportingSettingsManagerBC.GenericOperatingCompanyId;
            return new ReportingSettings(Guid.NewGuid(),
                true,
                ReportingSettingsOwnerType.OperatingCompany,
                operatingSystemId,
                SettingsTargetType.SystemConfiguration,
                _defaultsTargetId,
                ToXml(),
                null,
                new System.Data.SqlTypes.SqlBinary(new byte[8]));
        }
    }
}
