using System;

namespace LormeNix.Administration.BusinessManagers.TrackingPoints
{
    public static partial class TrackingPointDefinitionIds
    {
        // The ids of the requested-delivery-date structure tracking point definitions of the two
        // regions (AP and NA), which the database seeds. No seed script is in the repository, so
        // the values are chosen here; the seeded rows must carry these ids.

        /// <summary>
        /// The structure's requested delivery date tracking point definition (AP region).
        /// </summary>
        public static readonly Guid StructureTrackingPoint_RequestedDeliveryDateId_AP = new Guid("4fb1c0eb-7442-4b56-99fd-4e6de8ff5166");

        /// <summary>
        /// The structure's requested delivery date tracking point definition (NA region).
        /// </summary>
        public static readonly Guid StructureTrackingPoint_RequestedDeliveryDateId_NA = new Guid("baf7a269-d5a0-444c-8489-d40437ef3923");
    }
}
