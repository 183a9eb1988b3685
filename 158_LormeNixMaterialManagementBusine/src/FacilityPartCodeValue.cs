using System;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.MaterialManagement.BusinessEntities
{
    /// <summary>
    /// The value of a facility part code: its text, the inventory unit it counts in and whether the
    /// part is a special order.
    /// </summary>
    [Serializable]
    public class FacilityPartCodeValue : IFacilityPartCodeValue
    {
        private readonly string _text;
        private readonly Guid _inventoryUnitId;
        private readonly bool? _isSpecialOrder;

        public FacilityPartCodeValue()
            : this(string.Empty, Guid.Empty, false)
        {
        }

        public FacilityPartCodeValue(string text, Guid inventoryUnitId, bool? isSpecialOrder)
        {
            _text = text;
            _inventoryUnitId = inventoryUnitId;
            _isSpecialOrder = isSpecialOrder;
        }

        public string Text => _text;

        public Guid InventoryUnitId => _inventoryUnitId;

        /// <summary>
        /// Null where the part code leaves it unset.
        /// </summary>
        public bool? IsSpecialOrder => _isSpecialOrder;
    }
}
