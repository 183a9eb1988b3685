using System;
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

        public ReportSetting(XmlNode node)
        {
            _setting = new RuntimeReportSetting(node);
        }

        public string Name => _setting.Name;

        /// <summary>The sub-report the setting belongs to; null for the main report.</summary>
        public string AssociatedSubreport => _setting.AssociatedSubreport;

        public void ToXml(XmlWriter writer, bool includeMergeableValues)
        {
            _setting.WriteXml(writer, includeMergeableValues);
        }
    }
}
