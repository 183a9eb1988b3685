using LormeNix.Administration.BusinessEntities.TrackingPoints;

namespace LormeNix.ProjectManagement.BusinessEntities
{
    /// <summary>
    /// Gives each business object a type used in the tracking log.
    /// </summary>
    public interface IManagementBusinessObject
    {
        /// <summary>
        /// The Object Type used for tracking log
        /// </summary>
        BusinessObjectType BusinessObjectType { get; }
    }
}
