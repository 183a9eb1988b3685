/*
 * An audit-tracking setting for a single property of a business object, identified by the
 * property's id and optionally a DynamicId; both are fixed at construction, while tracking and
 * reason settings come from the base class.
 */
using System;
using LormeNix.Infrastructure.BusinessEntities.BusinessObjects;

namespace LormeNix.Infrastructure.BusinessEntities.AuditTracking
{
    [Serializable]
    public class AuditTrackingPropertyConfiguration : AuditTrackingConfiguration
    {
        #region Fields

        private readonly Guid _businessPropertyId;
        private readonly DynamicId _dynamicId;

        #endregion

        #region Constructors

        public AuditTrackingPropertyConfiguration()
        {
        }

        /// <summary>
        /// dynamicId defaults to null and is stored as given, so callers must check DynamicId for
        /// null before using it.
        /// </summary>
        public AuditTrackingPropertyConfiguration(Guid id, Guid businessObjectId, Guid businessPropertyId, DynamicId dynamicId = null)
            : base(id, businessObjectId)
        {
            _businessPropertyId = businessPropertyId;
            _dynamicId = dynamicId;
        }

        public AuditTrackingPropertyConfiguration(Guid businessObjectId, Guid businessPropertyId, DynamicId dynamicId = null) 
            : this(Guid.NewGuid(), businessObjectId, businessPropertyId, dynamicId)
        {
        }

        #endregion

        #region Properties

        public Guid BusinessPropertyId
        {
            get
            {
                return _businessPropertyId;
            }
        }

        public DynamicId DynamicId
        {
            get
            {
                return _dynamicId;
            }
        }

        #endregion
    }
}
