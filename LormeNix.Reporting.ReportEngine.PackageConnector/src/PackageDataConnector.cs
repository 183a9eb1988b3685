using System;
using System.Collections.Generic;
using LormeNix.Reporting.ReportEngine.Localization;
using LormeNix.Reporting.ReportEngine.Packaging;
using LormeNix.Reporting.ReportEngine.Units;

namespace LormeNix.Reporting.ReportEngine.PackageConnector
{
    /// <summary>
    /// The connector of a packaged report job: the package holds one report, whose template is
    /// found under the package's id (and under any output report id, since the package is its
    /// only report), and its subreports.
    /// </summary>
    public class PackageDataConnector : PackageConnectorBase
    {
        private readonly PackagedReportDefinition _definition;

        public PackageDataConnector(PackagedReportJob reportJob, PackagedReportDefinition packagedReportDefinition)
            : base(reportJob.UserId, reportJob.UserAlias, reportJob.UserFullName, reportJob.SeatId, reportJob.ProductName, reportJob.ProductVersion)
        {
            _definition = packagedReportDefinition;
        }

        internal override Guid PackageId { get { return _definition.Id; } }
        internal override Dictionary<Guid, Language> Languages { get { return _definition.Languages; } }
        internal override Dictionary<string, TranslationDictionary> Translations { get { return _definition.Translations; } }
        internal override Dictionary<Guid, UnitsSet> UnitsSets { get { return _definition.UnitsSets; } }
        internal override bool InternalUnitsImperial { get { return _definition.AreInternalUnitsImperial; } }
        internal override Dictionary<Guid, byte[]> Images { get { return _definition.Images; } }
        internal override List<PackagedSharedImage> SharedImages { get { return _definition.SharedImages; } }
        internal override Dictionary<string, string> SharedStyles { get { return _definition.SharedStyles; } }
        internal override Dictionary<Guid, PackagedSubreportDefinition> Subreports { get { return _definition.Subreports; } }
        internal override Dictionary<string, PackagedCriDefinition> CriDefinitions { get { return _definition.CriDefinitions; } }
        internal override string FrameImageCriSettingsXml { get { return _definition.FrameImageCriSettingsXml; } }
        internal override string MemberImageCriSettingsXml { get { return _definition.MemberImageCriSettingsXml; } }
        internal override IEnumerable<PackagedParameterDefinition> ParameterDefinitions { get { return _definition.ParameterDefinitions.Values; } }
        internal override IEnumerable<PackagedSettingGroup> SettingGroups { get { return _definition.SettingGroups.Values; } }

        internal override string BuildTranslationKey(Guid targetId, string locale)
        {
            return _definition.BuildTranslationKey(targetId, locale);
        }

        /// <summary>
        /// A report package belongs to no scheme.
        /// </summary>
        public override string GetParentSchemeName(Guid outputReportId)
        {
            return string.Empty;
        }

        public override bool TryGetReportId(Guid outputReportId, out Guid reportId)
        {
            reportId = _definition.Id;
            return true;
        }

        public override bool TryGetReportTemplateById(Guid reportId, out string template, out string name, out string description)
        {
            if (reportId == _definition.Id)
            {
                template = _definition.Template;
                name = _definition.Name;
                description = _definition.Description;
                return true;
            }
            return TryGetSubreport(reportId, out template, out name, out description);
        }
    }
}
