using System;
using System.Data.SqlTypes;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.ProjectManagement.BusinessEntities.ProductionManualTracking
{
    /// <summary>
    /// A production shift of a facility, from its effective date: its workers and value.
    /// </summary>
    [Serializable]
    public class Shift : CacheableEntity
    {
        private string _name;
        private DateTime _effectiveDate;
        private short _workers;
        private short _value;
        private Guid _facilitiesId;

        public Shift()
        {
        }

        public Shift(Guid id, long databaseId, string name, DateTime effectiveDate, short workers, short value, Guid facilitiesId, SqlBinary timeStamp)
            : base(id)
        {
            DatabaseId = databaseId;
            _name = name;
            _effectiveDate = effectiveDate;
            _workers = workers;
            _value = value;
            _facilitiesId = facilitiesId;
            TimeStamp = timeStamp;
        }

        public string Name
        {
            get { return _name; }
            set { Set(ref _name, value); }
        }

        public DateTime EffectiveDate
        {
            get { return _effectiveDate; }
            set { Set(ref _effectiveDate, value); }
        }

        public short Workers
        {
            get { return _workers; }
            set { Set(ref _workers, value); }
        }

        public short Value
        {
            get { return _value; }
            set { Set(ref _value, value); }
        }

        public Guid FacilitiesId
        {
            get { return _facilitiesId; }
            set { Set(ref _facilitiesId, value); }
        }
    }
}
