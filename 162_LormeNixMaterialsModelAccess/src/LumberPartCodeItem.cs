/*
 * Holds one lumber part code entry as a fixed set of values: material id, part code value handle,
 * stock length and tooltip, all set once in the constructor. Length and Usage are read from the
 * stored stock length each time they are asked for. The item also subscribes to the part code
 * value's change notifications and raises them again as its own, so anything bound to this item
 * sees those changes.
 */
using System;
using System.ComponentModel;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess.Interface;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class LumberPartCodeItem : HandleBase, IPartCodeItem
    {
        private readonly PartCodeValueHandle _partCodeValue;
        private readonly string _tooltip;
        private readonly Guid _materialId;
        private readonly StockLength _stockLength;

        public PartCodeValueHandle PartCodeValue
        {
            get { return _partCodeValue; }
        }

        public string Tooltip
        {
            get { return _tooltip; }
        }

        public Guid MaterialID
        {
            get { return _materialId; }
        }

        public StockLength StockLength
        {
            get { return _stockLength; }
        }

        /// <summary>
        /// Reads through _stockLength on every call rather than keeping its own copy of the length.
        /// </summary>
        public float Length
        {
            get { return _stockLength.Length; }
        }

        public StockLengthUsageTypes Usage
        {
            get { return _stockLength.Usage; }
        }

        public LumberPartCodeItem(Guid materialId, PartCodeValueHandle partCodeValue, StockLength stockLength, string tooltip)
        {
            _materialId = materialId;
            _partCodeValue = partCodeValue;
            _stockLength = stockLength;
            _tooltip = tooltip;
            // A null partCodeValue throws here. The event keeps a reference from the part code
            // value back to this item.
            PartCodeValue.PropertyChanged += OnPartCodeValueChanged;
        }

        /// <summary>
        /// Forwards PropertyChanged event from inner object to this object.
        /// </summary>
        /// <param name="sender">The sending object.</param>
        /// <param name="e">the event data.</param>
        public void OnPartCodeValueChanged(object sender, PropertyChangedEventArgs e)
        {
            // Raises the inner property's own name, not "PartCodeValue", so listeners see the same
            // name the inner handle reported.
            OnPropertyChanged(e.PropertyName);
        }
    }
}
