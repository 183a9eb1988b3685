using System;

namespace LormeNix.Materials.Model
{
    /// <summary>
    /// The part code of one stock length of a material.
    /// </summary>
    public class PartCodeItem
    {
        private readonly Guid _id;
        private readonly PartCodeValue _partCodeValue;
        private readonly StockLength _stockLength;
        private readonly bool _storeInDb;

        public Guid Id => _id;
        public PartCodeValue PartCodeValue => _partCodeValue;
        public StockLength StockLength => _stockLength;
        public bool StoreInDb => _storeInDb;

        public PartCodeItem(Guid id, PartCodeValue partCodeValue, StockLength stockLength, bool storeInDb)
        {
            _id = id;
            _partCodeValue = partCodeValue;
            _stockLength = stockLength;
            _storeInDb = storeInDb;
        }

        /// <summary>
        /// Whether item holds the same values; a provider writes nothing for an unchanged record.
        /// </summary>
        public bool Same(PartCodeItem item)
        {
            if (ReferenceEquals(this, item))
                return true;
            if (item == null)
                return false;
            return _id == item._id
                && (_partCodeValue == null ? item._partCodeValue == null : _partCodeValue.Same(item._partCodeValue))
                && (_stockLength == null ? item._stockLength == null : _stockLength.Same(item._stockLength))
                && _storeInDb == item._storeInDb;
        }
    }
}
