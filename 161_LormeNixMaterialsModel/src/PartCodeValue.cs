using System;

namespace LormeNix.Materials.Model
{
    /// <summary>
    /// A part code as a facility or the system orders it: its text, the inventory unit and whether it
    /// is a special order.
    /// </summary>
    public class PartCodeValue
    {
        private readonly string _text;
        private readonly Guid _inventoryUnitId;
        private readonly bool _isSpecialOrder;

        public string Text => _text;
        public Guid InventoryUnitId => _inventoryUnitId;
        public bool IsSpecialOrder => _isSpecialOrder;

        /// <summary>
        /// A part code with no text (blank counts as none), no inventory unit and no special order
        /// holds nothing and is not stored.
        /// </summary>
        public static bool IsEmptyPartCode(string text, Guid inventoryUnitId, bool? isSpecialOrder) =>
            string.IsNullOrWhiteSpace(text) && inventoryUnitId == Guid.Empty && isSpecialOrder != true;

        public PartCodeValue(string text, Guid inventoryUnitId, bool isSpecialOrder)
        {
            _text = text;
            _inventoryUnitId = inventoryUnitId;
            _isSpecialOrder = isSpecialOrder;
        }

        /// <summary>
        /// Whether item holds the same values; a provider writes nothing for an unchanged record.
        /// </summary>
        public bool Same(PartCodeValue item)
        {
            if (ReferenceEquals(this, item))
                return true;
            if (item == null)
                return false;
            return _text == item._text
                && _inventoryUnitId == item._inventoryUnitId
                && _isSpecialOrder == item._isSpecialOrder;
        }
    }
}
