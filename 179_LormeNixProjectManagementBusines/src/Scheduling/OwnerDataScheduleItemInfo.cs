/*
 * Carries only an owner's type, Guid and database id into scheduling code that expects an
 * IScheduleItemInfo, for objects with no scheduling data of their own. The three values are fixed
 * in the constructor and can only be read. Every setter and every other member throws
 * NotSupportedException, so callers may read only OwnerType, OwnerID and OwnerDbId.
 */
using System;
using LormeNix.Administration.BusinessEntities.Scheduling;
using LormeNix.Administration.BusinessEntities.TrackingPoints;

namespace LormeNix.ProjectManagement.BusinessEntities.Scheduling
{
    /// <summary>
    /// A class used for destined objects that have no existing data to base their scheduling from.
    /// </summary>
    public class OwnerDataScheduleItemInfo : IScheduleItemInfo
    {
        private readonly Administration.BusinessEntities.TrackingPoints.BusinessObjectType _ownerType;
        private readonly Guid _ownerID;
        private readonly long _ownerDbId;

        public OwnerDataScheduleItemInfo(BusinessObjectType ownerType, Guid ownerID, long ownerDbId)
        {
            _ownerType = ownerType;
            _ownerID = ownerID;
            _ownerDbId = ownerDbId;
        }

        #region Implementation of IScheduleItemInfo

        public Administration.BusinessEntities.TrackingPoints.BusinessObjectType OwnerType
        {
            get
            {
                return _ownerType;
            }
            // The interface requires a setter, but the owner type is readonly and set only in the
            // constructor, so any assignment throws.
            set
            {
                throw new NotSupportedException();
            }
        }

        public Guid OwnerID
        {
            get { return _ownerID; }
        }

        public long OwnerDbId
        {
            get
            {
                return _ownerDbId;
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// No calendar, unit size, facility or unit-size calculation type is held here. Reading any
        /// of them throws, so code using this object must not touch them.
        /// </summary>
        public Guid CalendarID
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        public decimal UnitSize
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public Guid? FacilitiesID
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        public SchedulingUnitSizeCalculationType UnitSizeCalculationType
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }
        #endregion
    }
}
