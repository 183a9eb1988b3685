using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Reporting.ReportEngine.DataConnector;
using LormeNix.Reporting.ReportEngine.Localization;
using LormeNix.Reporting.ReportEngine.Packaging;
using LormeNix.Reporting.ReportEngine.Schemes;
using LormeNix.Reporting.ReportEngine.Units;

namespace LormeNix.Reporting.ReportEngine.PackageConnector
{
    /// <summary>
    /// The connector of a packaged scheme job: the scheme's output reports carry their report
    /// templates; the parameters and settings are those of the output report being run
    /// (CurrentOutputReportId).
    /// </summary>
    public class SchemePackageDataConnector : PackageConnectorBase, ISchemeDataConnector<PackagedScheme, PackagedOutputReport, PackagedDeliveryTarget>
    {
        private readonly PackagedScheme _scheme;

        public SchemePackageDataConnector(PackagedSchemeJob schemeJob, PackagedScheme packagedScheme)
            : base(schemeJob.UserId, schemeJob.UserAlias, schemeJob.UserFullName, schemeJob.SeatId, schemeJob.ProductName, schemeJob.ProductVersion)
        {
            _scheme = packagedScheme;
        }

        public PackagedScheme Scheme { get { return _scheme; } }

        public Guid CurrentOutputReportId { get; set; }

        internal override Guid PackageId { get { return _scheme.Id; } }
        internal override Dictionary<Guid, Language> Languages { get { return _scheme.Languages; } }
        internal override Dictionary<string, TranslationDictionary> Translations { get { return _scheme.Translations; } }
        internal override Dictionary<Guid, UnitsSet> UnitsSets { get { return _scheme.UnitsSets; } }
        internal override bool InternalUnitsImperial { get { return _scheme.AreInternalUnitsImperial; } }
        internal override Dictionary<Guid, byte[]> Images { get { return _scheme.Images; } }
        internal override List<PackagedSharedImage> SharedImages { get { return _scheme.SharedImages; } }
        internal override Dictionary<string, string> SharedStyles { get { return _scheme.SharedStyles; } }
        internal override Dictionary<Guid, PackagedSubreportDefinition> Subreports { get { return _scheme.Subreports; } }
        internal override Dictionary<string, PackagedCriDefinition> CriDefinitions { get { return _scheme.CriDefinitions; } }
        internal override string FrameImageCriSettingsXml { get { return _scheme.FrameImageCriSettingsXml; } }
        internal override string MemberImageCriSettingsXml { get { return _scheme.MemberImageCriSettingsXml; } }

        internal override IEnumerable<PackagedParameterDefinition> ParameterDefinitions
        {
            get { return _scheme.ParameterDefinitions.TryGetValue(CurrentOutputReportId, out var definitions) ? definitions.Values : Enumerable.Empty<PackagedParameterDefinition>(); }
        }

        internal override IEnumerable<PackagedSettingGroup> SettingGroups
        {
            get { return _scheme.SettingGroups.TryGetValue(CurrentOutputReportId, out var groups) ? groups.Values : Enumerable.Empty<PackagedSettingGroup>(); }
        }

        internal override string BuildTranslationKey(Guid targetId, string locale)
        {
            return _scheme.BuildTranslationKey(targetId, locale);
        }

        public override string GetParentSchemeName(Guid outputReportId)
        {
            return _scheme.TryGetOutputReportById(outputReportId, out PackagedOutputReport _) ? _scheme.Name : string.Empty;
        }

        public override bool TryGetReportId(Guid outputReportId, out Guid reportId)
        {
            bool found = _scheme.TryGetOutputReportById(outputReportId, out PackagedOutputReport outputReport);
            reportId = found ? outputReport.ReportDefinitionId : Guid.Empty;
            return found;
        }

        public override bool TryGetReportTemplateById(Guid reportId, out string template, out string name, out string description)
        {
            PackagedOutputReport outputReport = _scheme.OutputReports.FirstOrDefault(r => r.ReportDefinitionId == reportId);
            if (outputReport != null)
            {
                template = outputReport.Template;
                name = outputReport.ReportName;
                description = outputReport.ReportDescription;
                return true;
            }
            return TryGetSubreport(reportId, out template, out name, out description);
        }
    }
}
