using LormeNix.Reporting.SystemHelper;
using System;

namespace LormeNix.Reporting.ReportEngine.Integration
{
    /// <summary>
    /// A serializable pair of values for binding to a UI
    /// </summary>
    [Serializable]
    public class ValidParameterValue : BaseObservable
    {
        private string _displayValue;
        private object _dataValue;
        private bool _isValueUsed;

        public string DisplayValue { get { return _displayValue; } }
        public object DataValue { get { return _dataValue; } }

        /// <summary>
        /// Raises a change notice only when the value actually changes, so setting the same value
        /// again is silent.
        /// </summary>
        public bool IsValueUsed
        {
            get
            {
                return _isValueUsed;
            }
            set
            {
                if (_isValueUsed != value)
                {
                    _isValueUsed = value;
                    OnPropertyChanged("IsValueUsed");
                }
            }
        }

        /// <summary>
        /// Create an instance
        /// </summary>
        /// <param name="displayValue">The display Value</param>
        /// <param name="dataValue">The value format for Report</param>
        public ValidParameterValue(string displayValue, Object dataValue)
        {
            _displayValue = displayValue;
            _dataValue = dataValue;
        }
    }
}
