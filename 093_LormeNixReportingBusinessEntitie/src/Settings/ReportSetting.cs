using System;
using System.Collections.Generic;
using System.Xml;
using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.ReportEngine.Integration;

namespace LormeNix.Reporting.BusinessEntities.Settings
{
    /// <summary>
    /// One setting of a report design, as its ReportSetting element stores it: a local setting by
    /// name (and sub-report), a shared one by id. Reads and writes the element as the report
    /// engine's runtime setting does.
    /// </summary>
    [Serializable]
    public class ReportSetting : BaseEntity
    {
        private readonly RuntimeReportSetting _setting;

        /// <summary>A blank local setting, that a settings edit reports its broken rules against.</summary>
        public ReportSetting() : this(string.Empty, string.Empty, string.Empty)
        {
        }

        public ReportSetting(XmlNode node)
        {
            _setting = new RuntimeReportSetting(node);
        }

        /// <summary>A shared setting, named by its definition's id.</summary>
        public ReportSetting(Guid sharedSettingId, string value)
        {
            _setting = new RuntimeReportSetting(sharedSettingId, value);
        }

        /// <summary>A local setting of the main report.</summary>
        public ReportSetting(string group, string name, string value)
        {
            _setting = new RuntimeReportSetting(group, name, value);
        }

        /// <summary>A local setting of a sub-report.</summary>
        public ReportSetting(string group, string name, string value, string associatedSubreport)
        {
            _setting = new RuntimeReportSetting(group, name, value, associatedSubreport);
        }

        public string Name => _setting.Name;

        public string Value => _setting.Value;

        /// <summary>The sub-report the setting belongs to; null for the main report.</summary>
        public string AssociatedSubreport => _setting.AssociatedSubreport;

        /// <summary>The shared setting's id; null for a local setting.</summary>
        public Guid? SharedSettingId => _setting.SharedSettingId;

        public bool IsMergeable
        {
            get { return _setting.IsMergeable; }
            set { _setting.IsMergeable = value; }
        }

        public List<string> MergeableValues => _setting.MergeableValues;

        /// <summary>
        /// The less specific setting's merged values and its own value become this setting's
        /// merged values.
        /// </summary>
        public void SetMergeableValues(List<string> mergeableValues, string value)
        {
            _setting.SetMergeableValues(MergeableValueList.Combine(mergeableValues, value));
        }

        public void ToXml(XmlWriter writer, bool includeMergeableValues)
        {
            _setting.WriteXml(writer, includeMergeableValues);
        }
    }
}
