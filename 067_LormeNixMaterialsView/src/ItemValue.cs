/*
 * Pairs text shown to the user with the internal value it stands for, plus a display count. The
 * one-string constructor uses the same text for both. Both constructors that take values set the
 * count to 1. The parameterless constructor leaves the count at 0 and both strings empty.
 */
namespace LormeNix.Materials.View
{
    public class ItemValue
    {
        private string _displayValue;
        private int _numberOfDisplay;
        /// <summary>
        /// Starting empty keeps InternalValue non-null after the parameterless constructor.
        /// </summary>
        private string _internalValue = string.Empty;

        public ItemValue()
        {
            _displayValue = string.Empty;
        }

        public ItemValue(string externalValue)
        {
            _displayValue = externalValue;
            _internalValue = externalValue;
            _numberOfDisplay = 1;
        }

        public ItemValue(string internalValue, string externalValue)
        {
            _displayValue = externalValue;
            _internalValue = internalValue;
            _numberOfDisplay = 1;
        }

        public string DisplayValue
        {
            get { return _displayValue; }
            set
            {
                // The equality check only skips a same-value assignment; no change notification is
                // raised.
                if (_displayValue != value)
                {
                    _displayValue = value;
                }
            }
        }

        public int NumberOfDisplay
        {
            get { return _numberOfDisplay; }
            set
            {
                _numberOfDisplay = value;
            }
        }

        public string InternalValue
        {
            get { return _internalValue; }
            set
            {
                if (_internalValue != value)
                {
                    _internalValue = value;
                }
            }
        }
    }
}
