using System.ComponentModel;
using LormeNix.Foundation.Core;

namespace LormeNix.Reporting.BusinessEntities.SecurityLogic
{
    /// <summary>
    /// Reporting permission.
    /// </summary>
    public enum ReportingPermission
    {
        /// <summary>
        /// Permission to view the templates node.
        /// </summary>
        [ResourceDescription("ReportsTemplates", typeof(Resources))] ReportsTemplates,

        /// <summary>
        /// Permission to view the schemes node.
        /// </summary>
        [ResourceDescription("ReportsSchemes", typeof(Resources))] ReportsSchemes,

        /// <summary>
        /// Permission to view reports and schemes that are not in the top level
        /// branches of the reports management tree view.
        /// </summary>
        [ResourceDescription("ReportSpecificPermissions", typeof(Resources))] ReportSpecificPermssions,
        Administrator,
        Execute,
        CustomOutput,
        ManageSchemes,
        EditPublicTaskGalleries,
        ConfigureFacilityPrinter,
        PrinterMapping,
        EditFacilityProgramMapping,
        ManageSchemeSettings,
        ManageReportSettings,
        CanManageNationalReferenceData,
        EditOthersProcessingQueueItem,
        AdministerReportingOutput,
        ManageReports,
    }
}
