using System.Collections.Generic;

namespace LormeNix.Management.Projects.EntityFramework.Models.Facility
{
    /// <summary>
    /// Creates the interface for a Container of Facility references.
    /// </summary>
    public interface IFacilityReferenceContainer
    {
        /// <summary>
        /// Interface implementation for a Facility Reference Collection
        /// </summary>
        ICollection<FacilityReferenceModel> FacilityReferences { get; }

        /// <summary>
        /// Tracks the reference Id for the manufaturing facility
        /// </summary>
        FacilityReferenceModel ManufacturingFacility { get; }
    }
}
