// Enums
using LormeNix.Administration.BusinessEntities.Scheduling;
using ScheduleTypes = LormeNix.ProjectManagement.BusinessEntities.Scheduling;

namespace LormeNix.ProjectManagement.DataAccess.Scheduling
{
    /// <summary>
    /// This structure provides the structure for unit sizes.
    /// </summary>
    public struct UnitSizeMap
    {
        /// <summary>
        /// Public mutable field; because UnitSizeMap is a struct, each copy carries its own value,
        /// so changing a copy leaves the original unchanged.
        /// </summary>
        public decimal UnitSize;
        public long OwnerID;
        /// <summary>
        /// Fully qualified here, but it is the same enum type the constructor parameter names
        /// through the using directive.
        /// </summary>
        public LormeNix.Administration.BusinessEntities.Scheduling.SchedulingUnitSizeCalculationType 
                                                                UnitSizeCalculationType;

        /// <summary>
        /// Parameterized Constructor 
        /// </summary>
        public UnitSizeMap(long ownerId, decimal unitSize, SchedulingUnitSizeCalculationType unitSizeCalculationType)
        {
            // The constructor sets all three fields; a default UnitSizeMap instead holds zero,
            // zero and the enum's zero value.
            UnitSize = unitSize;
            OwnerID = ownerId;
            UnitSizeCalculationType = unitSizeCalculationType;
        }
    }
}
