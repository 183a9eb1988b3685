/*
 * Adds primary and secondary symbol handles to an inventory entry and caches each handle's
 * ToString text at the moment it is assigned. Setters notify both the handle property and its
 * string property. Because the string is recomputed only on assignment, later edits to the same
 * handle object are not reflected until a different handle, or null, is assigned.
 */
namespace LormeNix.Materials.ModelAccess
{
    public abstract class MaterialSymbolInventoryHandle : InventoryHandle
    {
        private MaterialSymbolHandle _primarySymbol;
        private string _primarySymbolString;
        public override MaterialSymbolHandle PrimarySymbol
        {
            get { return _primarySymbol; }
            set
            {
                // Reference comparison: assigning the same instance again, even after editing it,
                // changes nothing and raises no notification.
                if (ReferenceEquals(value, _primarySymbol))
                {
                    return;
                }
                
                _primarySymbol = value;
                _primarySymbolString = _primarySymbol == null ? string.Empty : _primarySymbol.ToString();
                OnPropertyChanged("PrimarySymbol");
                OnPropertyChanged("PrimarySymbolString");
            }
        }
        public override string PrimarySymbolString
        {
            get { return _primarySymbolString;}
        }

        private MaterialSymbolHandle _secondarySymbol;
        private string _secondarySymbolString;
        public override MaterialSymbolHandle SecondarySymbol
        {
            get { return _secondarySymbol; }
            set
            {
                if (ReferenceEquals(value, _secondarySymbol))
                {
                    return;
                }

                _secondarySymbol = value;
                _secondarySymbolString = _secondarySymbol == null ? string.Empty : _secondarySymbol.ToString();
                OnPropertyChanged("SecondarySymbol");
                OnPropertyChanged("SecondarySymbolString");
            }
        }
        public override string SecondarySymbolString
        {
            get { return _secondarySymbolString; }
        }

        /// <summary>
        /// Null symbols are allowed and yield empty strings, and the fields are set directly, so
        /// construction raises no notifications.
        /// </summary>
        public MaterialSymbolInventoryHandle(
            MaterialHandle materialHandle, 
            bool inInventory,
            MaterialSymbolHandle primarySymbol,
            MaterialSymbolHandle secondarySymbol) : base (materialHandle, inInventory)
        {
            _primarySymbol = primarySymbol;
            _primarySymbolString = _primarySymbol == null ? string.Empty : _primarySymbol.ToString();
            _secondarySymbol = secondarySymbol;
            _secondarySymbolString = _secondarySymbol == null ? string.Empty : _secondarySymbol.ToString();
        }
    }
}
