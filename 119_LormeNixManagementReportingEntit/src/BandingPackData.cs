/*
 * Holds one banding pack row as read-only data: the GroupData base keeps the id, reference,
 * description, note, order and group type, and this class adds the owning structure id and an
 * optional delivery group id, both fixed at construction.
 */
using System;
using System.Linq;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Reporting;



namespace LormeNix.Management.Reporting.Entities
{
    /// <summary>
    /// Represents a poco entity loaded from the database
    /// </summary>
    public class BandingPackData : GroupData
    {
        private long _structureId;
        /// <summary>
        /// Nullable, and there is no setter, so it can only be supplied through the constructor.
        /// </summary>
        private Nullable<long> _structureDeliveryGroupId;

        public BandingPackData(long bandingPackId, long structureId,Nullable<long> structureDeliveryGroupId, string reference, string description, string formattedNote, int itemOrderInParent, CommonBusinessObjectType grouptype, Guid guidId)
            :base(bandingPackId,reference,description,formattedNote,itemOrderInParent,grouptype,guidId)
        {
            _structureId = structureId;
            _structureDeliveryGroupId = structureDeliveryGroupId;
        }

        public long StructureId
        {
            get { return _structureId; }
        }

        public Nullable<long> StructureDeliveryGroupId
        {
            get { return _structureDeliveryGroupId; }
        }
    }
}
