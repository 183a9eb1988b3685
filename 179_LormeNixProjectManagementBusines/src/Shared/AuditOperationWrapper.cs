/*
 * Lets an owner be audited through IAuditableEntity by its database id and business object type
 * alone, without passing the full entity.
 */
using LormeNix.Infrastructure.Entity;

namespace LormeNix.ProjectManagement.BusinessEntities.Shared
{
    public class AuditOperationWrapper : IAuditableEntity
    {
        #region constructoors
        public AuditOperationWrapper(long ownerDbId, Administration.BusinessEntities.TrackingPoints.BusinessObjectType ownerType)
        {
            this.OwnerType = ownerType;
            this.DatabaseId = ownerDbId;
        }
        #endregion constructoors

        #region properties
        /// <summary>
        /// Settable, unlike OwnerType, which is fixed at construction.
        /// </summary>
        public long? DatabaseId { get; set; }

        public Administration.BusinessEntities.TrackingPoints.BusinessObjectType OwnerType { get; }
        #endregion properties
    }
}
