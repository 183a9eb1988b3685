/*
 * Holds one dated entry in a rate group's history, with a rate percent, an optional work-unit rate
 * and a collection of type entries. RateGroup reads EffectiveDate to decide which entry is
 * current. ParentId returns the owning rate group's id.
 */
using System;
using System.Collections.ObjectModel;
using System.Data.SqlTypes;
using EntityInfo = LormeNix.Infrastructure.Entity;

namespace LormeNix.Administration.BusinessEntities.OperationsCostsManagement
{
    [Serializable]
    public class RateGroupEffectiveDate : EntityInfo.CacheableEntity, EntityInfo.IParentId
    {
        #region Private member variables

        private DateTime _effectiveDate;
        private decimal _ratePercent;
        private decimal? _rateWorkUnit;

        private Guid _rateGroupId;
        private EntityInfo.EntityCollection<RateGroupEffectiveDateTypes> _rateGroupEffectiveDateTypes;

        #endregion Private member variables

        #region Constructor

        public RateGroupEffectiveDate()
        {
            // The type collection exists from construction; the other constructors chain here, so
            // it is never null.
            _rateGroupEffectiveDateTypes = new EntityInfo.EntityCollection<RateGroupEffectiveDateTypes>();
        }

        public RateGroupEffectiveDate(Guid id):this()
        {
            _id = id;
        }

        public RateGroupEffectiveDate(Guid id, Guid rateGroupId, DateTime effectiveDate, decimal ratePercent,
            decimal? rateWorkUnit, SqlBinary timeStamp):this()
        {
            _id = id;
            _rateGroupId = rateGroupId;
            _effectiveDate = effectiveDate;
            _ratePercent = ratePercent;
            _rateWorkUnit = rateWorkUnit;
            TimeStamp = timeStamp;
        }

        #endregion Constructor

        #region Public Properties

        public DateTime EffectiveDate
        {
            get { return _effectiveDate; }
            set
            {
                Set(ref _effectiveDate, value);
            }
        }

        public decimal RatePercent
        {
            // The value read passes through RateHelper.FormatRatePercent, while the setter stores
            // the raw value.
            get { return RateHelper.FormatRatePercent(_ratePercent); }
            set
            {
                Set(ref _ratePercent, value);
            }
        }

        public decimal? RateWorkUnit
        {
            get { return _rateWorkUnit; }
            set
            {
                Set(ref _rateWorkUnit, value);
            }
        }

        public Guid RateGroupId
        {
            get { return _rateGroupId; }
            set
            {
                Set(ref _rateGroupId, value);
            }
        }

        public ReadOnlyObservableCollection<RateGroupEffectiveDateTypes> RateGroupEffectiveDateTypes
        {
            // A new read-only wrapper is made on each call. It wraps the live collection, so later
            // additions show through but callers cannot add or remove.
            get { return new ReadOnlyObservableCollection<RateGroupEffectiveDateTypes>(_rateGroupEffectiveDateTypes); }
        }

        /// <summary>
        /// Gives code in this assembly the mutable collection behind the read-only wrapper.
        /// </summary>
        internal EntityInfo.EntityCollection<RateGroupEffectiveDateTypes> GetRateGroupEffectiveDateTypes()
        {
            return _rateGroupEffectiveDateTypes;
        }

        public Guid ParentId
        {
            get { return _rateGroupId; }
        }

        #endregion Public Properties
    }
}
