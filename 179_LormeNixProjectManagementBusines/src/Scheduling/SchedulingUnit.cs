/*
 * Holds the unit size booked for one owner on one calendar. It also keeps an estimated size and a
 * calculation type, and the UnitSize setter uses the type to choose between the given size and the
 * estimate. The constructors only store values: the longer one chains to the shorter and then sets
 * sizes, database ids and the timestamp without applying the UnitSize rule. In ResolveDependencies
 * the copy's owner is remapped to its new id and its owner database id is cleared, so the copy
 * refers to the mapped owner. ParentId exposes the owner id through IParentId.
 */
using LormeNix.Administration.BusinessEntities.Scheduling;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Infrastructure.Entity;
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;

namespace LormeNix.ProjectManagement.BusinessEntities.Scheduling
{
    [Serializable]
    public class SchedulingUnit : BaseEntity, IParentId
    {
        #region Fields:

        Guid _calendarID;
        decimal _unitSize;
        decimal _estimatedUnitSize;
        Guid _ownerID;
        BusinessObjectType _ownerType;
        long _ownerDbId;
        decimal _deltaDiff;
        SchedulingUnitType _schedulingUnitType;
        SchedulingUnitSizeCalculationType _unitSizeCalculationType;

        /// <summary>
        /// Not serialized. Field initializers do not run on deserialization, so a deserialized unit
        /// reads false here until the property is set.
        /// </summary>
        [NonSerialized]
        bool _recalculateUnitSize = true;

        #endregion Fields:

        #region Constructors:

        public SchedulingUnit() { }

        public SchedulingUnit(Guid id, Guid calendarID, Guid ownerID, SchedulingUnitType schedulingUnitType, BusinessObjectType ownerType)
            : base(id)
        {
            _calendarID = calendarID;
            _ownerID = ownerID;
            _schedulingUnitType = schedulingUnitType;
            _ownerType = ownerType;
        }

        public SchedulingUnit(Guid id,
                               Guid calendarID,
                               Guid ownerID,
                               decimal unitSize,
                               decimal estimatedUnitSize,
                               SchedulingUnitSizeCalculationType unitSizeCalculationType,
                               SchedulingUnitType schedulingUnitType,
                               BusinessObjectType ownerType,
                               SqlBinary timestamp,
                               long ownerDbId,
                               long databaseId)
            : this(id, calendarID, ownerID, schedulingUnitType, ownerType)
        {
            // Stored as given, without the UnitSize setter's rule, so a loaded Automatic unit can
            // keep a size that differs from its estimate.
            _unitSize = unitSize;
            _estimatedUnitSize = estimatedUnitSize;
            _unitSizeCalculationType = unitSizeCalculationType;
            _ownerDbId = ownerDbId;
            _databaseId = databaseId;
            TimeStamp = timestamp;
        }

        #endregion Constructors:

        #region Properties:

        /// <summary>
        /// Gets the Calendar ID of the Unit
        /// </summary>
        public Guid CalendarID
        {
            get { return _calendarID; }
        }

        /// <summary>
        /// Gets or sets the Unit size of the calendar unit
        /// </summary>
        public decimal UnitSize
        {
            get { return _unitSize; }
            set
            {
                // With Automatic the estimate always wins; with Overridden only zero falls back to
                // it. For example, with an estimate of 8 under Overridden, setting 0 stores 8 and
                // setting 5 stores 5; under Automatic, setting 5 stores 8. Any other calculation
                // type keeps the value given, zero included.
                if ((value == decimal.Zero &&
                     (_unitSizeCalculationType == SchedulingUnitSizeCalculationType.Overridden)) ||
                    _unitSizeCalculationType == SchedulingUnitSizeCalculationType.Automatic)
                {
                    // Uses the estimate as it stands at this moment. Changing EstimatedUnitSize or
                    // UnitSizeCalculationType afterwards does not update UnitSize until it is set
                    // again.
                    value = _estimatedUnitSize;
                }

                Set(ref _unitSize, value);
            }
        }

        /// <summary>
        /// Gets or sets the estimated UnitSize
        /// </summary>
        public decimal EstimatedUnitSize
        {
            get { return _estimatedUnitSize; }
            set { Set(ref _estimatedUnitSize, value); }
        }

        /// <summary>
        /// Gets the Owner's ID of the work unit
        /// </summary>
        public Guid OwnerID
        {
            get { return _ownerID; }
        }

        /// <summary>
        /// Gets or sets the Owner Type of the work unit
        /// </summary>
        public BusinessObjectType OwnerType
        {
            get { return _ownerType; }
            set { _ownerType = value; }
        }

        /// <summary>
        /// Gets or sets the owner database id
        /// </summary>
        public long OwnerDbId
        {
            get { return _ownerDbId; }
            set { _ownerDbId = value; }
        }

        /// <summary>
        /// Gets or sets how the unit size is calculated
        /// </summary>
        public SchedulingUnitSizeCalculationType UnitSizeCalculationType
        {
            get { return _unitSizeCalculationType; }
            set { Set(ref _unitSizeCalculationType, value); }
        }

        /// <summary>
        /// Assigned directly with no rule, and nothing in this class computes it.
        /// </summary>
        public decimal DeltaDiff
        {
            get { return _deltaDiff; }
            set { _deltaDiff = value; }
        }

        public SchedulingUnitType SchedulingUnitType
        {
            get { return _schedulingUnitType; }
            set { Set(ref _schedulingUnitType, value); }
        }

        public Guid ParentId
        {
            get { return OwnerID; }
        }

        public bool RecalculateUnitSize
        {
            get { return _recalculateUnitSize; }
            set { _recalculateUnitSize = value; }
        }

        #endregion Properties:

        protected override void ResolveDependencies(BaseEntity copy, IDictionary<Guid, Guid> idDictionary)
        {
            // Base resolution runs first, then the copy's owner fields are adjusted.
            base.ResolveDependencies(copy, idDictionary);
            SchedulingUnit schUnitCopy = (SchedulingUnit)copy;
            // Looks the owner up by indexer, so an owner id missing from idDictionary throws
            // instead of keeping the source owner.
            schUnitCopy._ownerID = idDictionary[_ownerID];
            // Cleared to 0 so the copy carries no owner database id from the source.
            schUnitCopy.OwnerDbId = 0;
        }
    }
}
