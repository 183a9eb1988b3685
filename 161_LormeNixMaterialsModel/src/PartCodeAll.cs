using System;

namespace LormeNix.Materials.Model
{
    /// <summary>
    /// A part code of a material at system or facility level, with its stock length, if it has
    /// one.
    /// </summary>
    public class PartCodeAll
    {
        private readonly Guid _id;
        private readonly Guid _materialId;
        private readonly PartCodeValue _partCodeValue;
        private readonly bool _isSystemLevel;
        private readonly StockLength _stockLength;

        public Guid Id => _id;
        public Guid MaterialId => _materialId;
        public PartCodeValue PartCodeValue => _partCodeValue;
        public bool IsSystemLevel => _isSystemLevel;
        public StockLength StockLength => _stockLength;

        public PartCodeAll(Guid id, Guid materialId, PartCodeValue partCodeValue, bool isSystemLevel, StockLength stockLength)
        {
            _id = id;
            _materialId = materialId;
            _partCodeValue = partCodeValue;
            _isSystemLevel = isSystemLevel;
            _stockLength = stockLength;
        }
    }
}
