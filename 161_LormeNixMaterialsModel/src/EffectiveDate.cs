using System;
using LormeNix.Materials.Common;

namespace LormeNix.Materials.Model
{
    /// <summary>
    /// A date from which a cost category's costs apply; Identity is the row's numeric id, if any.
    /// </summary>
    public class EffectiveDate
    {
        private readonly Guid _id;
        private readonly CostCategoryKey _costCategoryKey;
        private readonly DateTime _dateTime;
        private readonly long? _identity;

        public Guid Id => _id;
        public CostCategoryKey CostCategoryKey => _costCategoryKey;
        public DateTime DateTime => _dateTime;
        public long? Identity => _identity;

        public EffectiveDateKey Key => new EffectiveDateKey(_costCategoryKey, _id);

        /// <summary>
        /// A date not stored yet, so without an identity.
        /// </summary>
        public EffectiveDate(Guid id, CostCategoryKey costCategoryKey, DateTime dateTime)
            : this(id, costCategoryKey, dateTime, null)
        {
        }

        public EffectiveDate(Guid id, CostCategoryKey costCategoryKey, DateTime dateTime, long? identity)
        {
            _id = id;
            _costCategoryKey = costCategoryKey;
            _dateTime = dateTime;
            _identity = identity;
        }

        /// <summary>
        /// Whether item holds the same values; a provider writes nothing for an unchanged record.
        /// </summary>
        public bool Same(EffectiveDate item)
        {
            if (ReferenceEquals(this, item))
                return true;
            if (item == null)
                return false;
            return _id == item._id
                && _costCategoryKey == item._costCategoryKey
                && _dateTime == item._dateTime
                && _identity == item._identity;
        }
    }
}
