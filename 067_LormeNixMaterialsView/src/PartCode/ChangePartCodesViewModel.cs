/*
 * Holds the choices of a dialog that can change a part code and an inventory unit, each paired
 * with a flag saying whether that change is wanted. Setting a value also sets its flag: a non-null
 * value turns the flag on and null turns it off. Each getter returns null while its flag is off,
 * so a caller reading both properties gets null for every change not chosen.
 */
using System.Collections.Generic;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Foundation.UI.ViewModel;

namespace LormeNix.Materials.View.PartCode
{
    internal sealed class ChangePartCodesViewModel : EmptyViewModel
    {
        #region Fields

        string _partCode = string.Empty;
        readonly IEnumerable<ApplicationSelectionListItem> _inventoryUnits;
        bool _isChangingInventoryUnit;
        ApplicationSelectionListItem _inventoryUnit;
        bool _isChangingPartCode;

        #endregion

        public ChangePartCodesViewModel(IEnumerable<ApplicationSelectionListItem> inventoryUnits)
        {
            _inventoryUnits = inventoryUnits;
        }

        #region Public

        public IEnumerable<ApplicationSelectionListItem> InventoryUnits => _inventoryUnits;

        public bool IsChangingInventoryUnit
        {
            get => _isChangingInventoryUnit;
            set => Set(ref _isChangingInventoryUnit, value);
        }

        public ApplicationSelectionListItem InventoryUnit
        {
            get => _isChangingInventoryUnit == false ? null : _inventoryUnit;
            set
            {
                Set(ref _inventoryUnit, value);
                IsChangingInventoryUnit = value != null;
            }
        }

        public bool IsChangingPartCode
        {
            get => _isChangingPartCode;
            set => Set(ref _isChangingPartCode, value);
        }

        public string PartCode
        {
            get => _isChangingPartCode == false ? null : _partCode.Trim();
            set
            {
                // Null is stored as an empty string so that the Trim in the getter never sees
                // null; for example, setting "  A1 " and reading it back gives "A1".
                Set(ref _partCode, value ?? string.Empty);
                IsChangingPartCode = value != null;
            }
        }

        #endregion
    }
}
