/*
 * Wraps one query parameter for the designer's parameter list, with its display name, sort order,
 * required flag, default, allowed values and value-list settings, all fixed at construction. Only
 * IsSelected can change afterwards, and each set reports the change through OnPropertyChanged.
 * Both public constructors chain into the private one: one fills plain defaults from a name, the
 * other copies every setting from a QueryParameterDescriptor.
 */
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.SystemHelper;
using System;

namespace LormeNix.Reporting.DesignerModel
{
    public class DesignQueryParameterDescriptor : BaseObservable
    {
        private string _displayName;
        private bool _isSelected;
        private DesignQueryParameter _queryParameter;
        private int _sortOrder;
        private bool _isRequired;
        private string _defaultValue;
        private string[] _validValues;
        private Guid _parameterValueListId;
        private string _parameterValueListConfig;

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                // Raised on every set, even when the value is unchanged; the string has to stay
                // equal to the property name.
                OnPropertyChanged("IsSelected");
            }
        }

        public string DisplayName
        {
            get { return _displayName; }
        }

        public DesignQueryParameter QueryParameter
        {
            get { return _queryParameter; }
        }

        public int SortOrder
        {
            get { return _sortOrder; }
        }

        public bool IsRequired
        {
            get { return _isRequired; }
        }

        public string DefaultValue
        {
            get { return _defaultValue; }
        }

        public string[] ValidValues
        {
            get { return _validValues; }
        }

        public Guid ParameterValueListId
        {
            get { return _parameterValueListId; }
        }

        public string ParameterValueListConfig
        {
            get { return _parameterValueListConfig; }
        }

        /// <summary>
        /// Defaults used here are sort order 0, selected, not required, no default or valid values,
        /// Guid.Empty as list id and an empty config string.
        /// </summary>
        public DesignQueryParameterDescriptor(DesignQueryParameter queryParameter, string displayName)
            : this(queryParameter, displayName, 0, true, false, null, null, Guid.Empty, string.Empty)
        { }

        /// <summary>
        /// descriptor must not be null, since every setting is read from it; the ValidValues array
        /// is stored by reference, not copied.
        /// </summary>
        public DesignQueryParameterDescriptor(DesignQueryParameter queryParameter, QueryParameterDescriptor descriptor, bool isSelected)
            : this(queryParameter, descriptor.DisplayName, descriptor.SortOrder , isSelected, descriptor.IsRequired, descriptor.DefaultValue, descriptor.ValidValues, descriptor.ParameterValueListId, descriptor.ParameterValueListConfig)
        { }

        private DesignQueryParameterDescriptor(DesignQueryParameter queryParameter, string displayName, int sortOrder, bool isSelected, bool isRequired, 
                                                   string defaultValue, string[] validValues, Guid parameterValueListId, string parameterValueListConfig)
        {
            _queryParameter = queryParameter;
            // A null, empty or whitespace name falls back to the parameter's Name, so "  " shows
            // Name; queryParameter is only dereferenced in that case.
            _displayName = string.IsNullOrWhiteSpace(displayName) ? queryParameter.Name : displayName;
            _isSelected = isSelected;
            _sortOrder = sortOrder;
            _isRequired = isRequired;
            _defaultValue = defaultValue;
            _validValues = validValues;
            _parameterValueListId = parameterValueListId;
            _parameterValueListConfig = parameterValueListConfig;
        }
    }
}
