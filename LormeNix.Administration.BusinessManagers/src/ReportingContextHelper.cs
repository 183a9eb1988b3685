using LormeNix.Reporting.ReportEngine.DataContext;

namespace LormeNix.Administration.BusinessManagers
{
    /// <summary>
    /// Builds the reporting context parts of Management's entities: each part names Management's
    /// context manager, so that the report engine takes Management's data provider for it.
    /// </summary>
    public static class ReportingContextHelper
    {
        /// <summary>
        /// The full type name of Management's context manager (part 044).
        /// </summary>
        public const string ManagementContextManagerTypeName = "LormeNix.Management.Reporting.ManagementOutputDataProvider.ManagementContextManager";

        /// <summary>
        /// A context part of the type whose value is the entity's id, below the parent part (none for
        /// a primary part), carrying the application's data.
        /// </summary>
        public static DataContextPart CreateManagementDataContextPart(DataContextType contextType, string id, DataContextPart parent = null, object applicationData = null)
        {
            return new DataContextPart(contextType, id, DataContextValueType.Id)
            {
                Parent = parent,
                ApplicationData = applicationData,
                ContextManagerTypeName = ManagementContextManagerTypeName,
            };
        }
    }
}
