using LormeNix.Persistence.Utilities;
using LormeNix.TrussBase;
using LormeNix.TransferCenter.SharedTypes;

namespace LormeNix.TransferCenter.Integration
{
    /// <summary>
    /// Provides commonly known methods to applications.
    /// </summary>
    public interface ITransferCenterHelper
    {
        /// <summary>
        /// Gets the type of the truss.
        /// </summary>
        /// <param name="truss">The truss.</param>
        /// <returns>The truss type as a <see cref="System.String"/>.</returns>
        string GetTrussType(ITruss truss);

        /// <summary>
        /// Gets the user engineering settings, silence failures by allowing settings to throw exceptions.
        /// </summary>
        /// <param name="facilityID">The facility id.</param>
        /// <returns>The settings if found.  Null if an exception is encountered.</returns>
        IUserEngineeringSettings GetUserEngineeringSettings(System.Guid facilityID);

        /// <summary>
        /// Gets the joint label option.
        /// </summary>
        /// <param name="jobContent">The job content.</param>
        /// <returns>The resource entry to display.</returns>
        string GetJointLabelOption(IJobContent jobContent);

        /// <summary>
        /// Gets the design code title.
        /// </summary>
        /// <param name="jobContent">The job content.</param>
        /// <returns>The resource entry to display</returns>
        string GetDesignCodeTitle(IJobContent jobContent);
        
        /// <summary>
        /// Gets the building code region.
        /// </summary>
        /// <param name="jobContent">The job content.</param>
        /// <returns>The region as a <see cref="BuildingCodeRegion"/>.</returns>
        BuildingCodeRegion GetBuildingCodeRegion(IJobContent jobContent);
    }
}
