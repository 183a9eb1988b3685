namespace LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration
{
    /// <summary>
    /// The report group relationships as a service (over <see cref="ReportGroupRelationshipManagerBC"/>),
    /// as the projects shell (part 182) registers it. No file resolves it or reads a member of it
    /// yet, so the contract declares none.
    /// </summary>
    public interface IReportGroupRelationshipService
    {
    }

    public class ReportGroupRelationshipManagerBCService : IReportGroupRelationshipService
    {
    }
}
