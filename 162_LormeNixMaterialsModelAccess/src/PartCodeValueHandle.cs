/*
 * Holds an editable part-code value: its text, an inventory unit kept in step with that unit's
 * display text, and an optional special-order flag. The setters depend on each other, so the order
 * in which they are assigned matters. Giving text, or setting the special-order flag to true,
 * while no unit is chosen picks the default unit. Clearing the unit clears the text and the flag.
 * Display text and unit id are matched through the shared static FormulaUnits list. Each actual
 * change raises a property-changed notification.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Foundation.Units;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class PartCodeValueHandle : HandleBase
    {
        #region Public Properties

        private string _text = string.Empty;
        private Guid _inventoryUnitId;
        private string _inventoryUnitDisplayText = string.Empty;
        private bool? _isSpecialOrder;
        /// <summary>
        /// Static, so one list is shared by every instance.
        /// </summary>
        private static List<ApplicationSelectionListItem> _formulaUnits = new List<ApplicationSelectionListItem>();

        public static List<ApplicationSelectionListItem> FormulaUnits
        {
            get { return _formulaUnits; }
            set
            {
                // Null is turned into an empty list so lookups never meet a null list.
                _formulaUnits = value ?? new List<ApplicationSelectionListItem>();
            }
        }

        public string Text
        {
            get { return _text; }
            set
            {
                // Input is trimmed and null becomes ""; assigning the same trimmed text raises no
                // event.
                var text = value?.Trim() ?? string.Empty;

                if (_text != text)
                {
                    _text = text;
                    OnPropertyChanged("Text");

                    // Non-empty text needs a unit, so the default is filled in when none is set.
                    if (!string.IsNullOrEmpty(text) && InventoryUnitId == Guid.Empty)
                    {
                        InventoryUnitId = DefaultInventoryUnitId;
                    }
                }
            }
        }

        public Guid InventoryUnitId
        {
            get { return _inventoryUnitId; }
            set
            {
                if (SetInventoryUnitId(value))
                {
                    // Finds the unit's display text; an id not in FormulaUnits sets the display
                    // text to "".
                    var item = FormulaUnits.FirstOrDefault(x => _inventoryUnitId == x.Id);
                    SetInventoryUnitDisplayText(item?.Value);
                }
            }
        }

        public string InventoryUnitDisplayText
        {
            get { return _inventoryUnitDisplayText; }
            set
            {
                if (SetInventoryUnitDisplayText(value))
                {
                    // Maps display text back to a unit. An unknown text gives Guid.Empty, which
                    // also clears Text and IsSpecialOrder.
                    var item = FormulaUnits.FirstOrDefault(x => _inventoryUnitDisplayText == x.Value);
                    SetInventoryUnitId(item?.Id ?? Guid.Empty);
                }
            }
        }

        public bool? IsSpecialOrder
        {
            get { return _isSpecialOrder; }
            set
            {
                if (_isSpecialOrder != value)
                {
                    _isSpecialOrder = value;
                    OnPropertyChanged("IsSpecialOrder");

                    // A special order needs a unit, so the default is filled in when none is set.
                    if (_isSpecialOrder.GetValueOrDefault() && InventoryUnitId == Guid.Empty)
                    {
                        InventoryUnitId = DefaultInventoryUnitId;
                    }
                }
            }
        }

        public bool IsDefault
        {
            // Whether the value counts as empty is decided by PartCodeValue.IsEmptyPartCode from
            // the three fields.
            get { return PartCodeValue.IsEmptyPartCode(Text, InventoryUnitId, IsSpecialOrder); }
        }

        public bool HasValue
        {
            get { return !IsDefault; }
        }

        /// <summary>
        /// Chosen once, when the type is initialized, from whether the internal units are Imperial.
        /// </summary>
        public static readonly Guid DefaultInventoryUnitId = UnitsAPI.Instance.InternalUnits == InternalUnits.Imperial
            ? new Guid("78240FD2-9B94-4275-A6D9-C240A0054771")
            : new Guid("342CF87D-B8FC-48EF-9DE6-77D251E983E0");

        public static readonly Guid FormulaUnitSelectionListCategoryId = new Guid("E8604F94-B0D9-452A-892A-E530E532D65E");

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// A value whose special-order flag is left unset (the materials API's new part code items, part 159).
        /// </summary>
        public PartCodeValueHandle(string text, Guid? inventoryUnitId)
            : this(text, inventoryUnitId, null)
        {
        }

        public PartCodeValueHandle(string text, Guid? inventoryUnitId, bool? isSpecialOrder)
        {
            // The unit is set before the text on purpose. For ("abc", null), the unit stays empty
            // and the text then pulls in the default unit. In the reverse order, an empty unit
            // would wipe the text just set.
            InventoryUnitId = inventoryUnitId ?? Guid.Empty;
            Text = text;
            IsSpecialOrder = isSpecialOrder;
        }

        public PartCodeValueHandle(PartCodeValue partCodeValue) :
           this(partCodeValue.Text, partCodeValue.InventoryUnitId, partCodeValue.IsSpecialOrder)
        {}

        public PartCodeValueHandle(PartCodeValueHandle partCodeValue) :
           this(partCodeValue.Text, partCodeValue.InventoryUnitId, partCodeValue.IsSpecialOrder)
        {}

        public PartCodeValueHandle()
        {
            // The flag starts out null here, so setting it to false raises a change.
            ResetToDefaults();
        }

        public void ResetToDefaults()
        {
            Text = string.Empty;
            InventoryUnitId = Guid.Empty;
            IsSpecialOrder = false;
        }

        #endregion Public Methods

        #region Private Methods

        private bool SetInventoryUnitId(Guid value)
        {
            // Assigning the same id does nothing and returns false, so callers skip updating the
            // display text.
            if (_inventoryUnitId != value)
            {
                _inventoryUnitId = value;
                OnPropertyChanged("InventoryUnitId");

                // Without a unit the value cannot stand, so the text and special-order flag are
                // cleared too.
                if (_inventoryUnitId == Guid.Empty)
                {
                    Text = string.Empty;
                    IsSpecialOrder = false;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Trims the value and treats null as ""; returns whether the stored text changed.
        /// </summary>
        private bool SetInventoryUnitDisplayText(string? value)
        {
            var inventoryUnitDisplayText = value?.Trim() ?? string.Empty;

            if (_inventoryUnitDisplayText != inventoryUnitDisplayText)
            {
                _inventoryUnitDisplayText = inventoryUnitDisplayText;
                OnPropertyChanged("InventoryUnitDisplayText");

                return true;
            }

            return false;
        }

        #endregion Private Methods
    }
}
