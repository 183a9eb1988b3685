using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Reporting.ReportEngine.DataContext;

namespace LormeNix.ProjectManagement.BusinessManagers.TrackingPoints
{
    /// <summary>
    /// Builds the reporting context of a Management entity, with which triggers, tracking points
    /// and gadgets run their reports.
    /// </summary>
    public interface IReportingContextBuilder
    {
        DataContextPart BuildDataContext(string id, BusinessObjectType businessObjectType);

        DataContextPart BuildDataContext(BusinessObjectType businessObjectType, long? databaseId);
    }
}
