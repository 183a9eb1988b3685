using System.Collections.ObjectModel;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;

namespace LormeNix.Fusion.Model
{
    /// <summary>
    /// The report group relationships cached for the management screens (the projects shell's
    /// consolidation, part 182, reads a report group's item settings from them), filled by
    /// ReportGroupRelationshipManagerBC.RefreshReportGroupRelationships.
    /// </summary>
    public sealed partial class ApplicationModel
    {
        public static ObservableCollection<ReportGroupRelationship> ReportGroupRelationships { get; } = new ObservableCollection<ReportGroupRelationship>();
    }
}
