using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.Helper.Settings
{
    /// <summary>
    /// Describes one of the valid values available for a setting
    /// </summary>
    public class SettingValidValueDescriptor : BaseObservable
    {
        #region Fields

        private string _displayValue;
        private string _value;
        private bool _isValueUsed;

        #endregion Fields

        #region Properties

        /// <summary>
        /// The string displayed to the end user
        /// </summary>
        public string DisplayValue { get { return _displayValue; } }

        /// <summary>
        /// The value for the setting
        /// </summary>
        public string Value { get { return _value; } }

        /// <summary>
        /// Whether the setting is used
        /// </summary>
        public bool IsValueUsed
        {
            get
            {
                return _isValueUsed;
            }
            set
            {
                // The change notification is raised only when the value actually changes, so
                // setting the same value twice raises no event.
                if (_isValueUsed != value)
                {
                    _isValueUsed = value;
                    OnPropertyChanged("IsValueUsed");
                }
            }
        }

        #endregion Properties

        #region Constructor

        /// <summary>
        /// Initialises a new instance of the <see cref="SettingValidValueDescriptor"/> class.
        /// </summary>
        /// <param name="displayValue"></param>
        /// <param name="value"></param>
        public SettingValidValueDescriptor(string displayValue, string value)
        {
            _displayValue = displayValue;
            _value = value;
        }

        #endregion Constructor
    }
}
