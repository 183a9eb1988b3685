using System;

namespace LormeNix.Reporting.ReportEngine.DataProvider
{
    /// <summary>
    /// Describes an individual query parameter
    /// </summary>
    public class QueryParameterDescriptor
    {
        private string _name;
        private string _displayName;
        private string _description;
        private Type _expectedType;
        private int _sortOrder;
        private string _defaultValue;
        private string _initialValue;
        private string[] _validValues;
        private bool _isRequired;
        private Guid _parameterValueListId;
        private string _parameterValueListConfig;

        /// <summary>
        /// Creates a minimal describer
        /// </summary>
        /// <param name="name"></param>
        /// <param name="description"></param>
        public QueryParameterDescriptor(string name, string description)
            :
            this(name, description, null, 0, null)
        {
        }

        /// <summary>
        /// creates a name only describer
        /// </summary>
        /// <param name="name"></param>
        /// <param name="description"></param>
        /// <param name="displayName"></param>
        public QueryParameterDescriptor(string name, string description, string displayName)
            :
            this(name, description, displayName, 0, null)
        {
        }

        /// <summary>
        /// Creates a complete describer
        /// </summary>
        /// <param name="name"></param>
        /// <param name="description"></param>
        /// <param name="displayName"></param>
        /// <param name="sortOrder"></param>
        /// <param name="expectedType"></param>
        public QueryParameterDescriptor(string name, string description, string displayName, int sortOrder, Type expectedType)
        {
            _name = name;
            _description = description;
            _expectedType = expectedType;
            _sortOrder = sortOrder;

            // A blank or whitespace display name falls back to the parameter name.
            if (string.IsNullOrWhiteSpace(displayName))
                _displayName = name;
            else
                _displayName = displayName;
        }

        /// <summary>
        /// Name of query parameter
        /// </summary>
        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Display name is provided in report to the user
        /// </summary>
        public string DisplayName
        {
            get { return _displayName; }
        }

        /// <summary>
        /// Description of parameter that is provided to the report user
        /// </summary>
        public string Description
        {
            get { return _description; }
        }

        /// <summary>
        /// The expected type of the parameter data
        /// </summary>
        public Type ExpectedType
        {
            get { return _expectedType; }
        }

        /// <summary>
        /// The order mark
        /// </summary>
        public int SortOrder
        {
            get { return _sortOrder; }
        }

        /// <summary>
        /// The default value
        /// </summary>
        public string DefaultValue
        {
            get { return _defaultValue; }
            set { _defaultValue = value; }
        }

        /// <summary>
        /// Initial value
        /// </summary>
        public string InitialValue
        {
            get
            {
                // Fallback order is initial value, then default value, then null; whitespace-only
                // values are skipped.
                if (!string.IsNullOrWhiteSpace(_initialValue))
                    return _initialValue;
                if (!string.IsNullOrWhiteSpace(_defaultValue))
                    return _defaultValue;
                else
                    return null;
            }
            set {_initialValue = value; }
        }

        /// <summary>
        /// Valid values that the parameter can contain
        /// </summary>
        public string[] ValidValues
        {
            get { return _validValues; }
            set { _validValues = value; }
        }

        /// <summary>
        /// Is this parameter required
        /// </summary>
        public bool IsRequired
        {
            get { return _isRequired; }
            set { _isRequired = value; }
        }

        /// <summary>
        /// Id of the ValueList 
        /// </summary>
        public Guid ParameterValueListId
        {
            get { return _parameterValueListId; }
            set { _parameterValueListId = value; }
        }

        /// <summary>
        /// The ValueList config
        /// </summary>
        public string ParameterValueListConfig
        {
            get { return _parameterValueListConfig; }
            set { _parameterValueListConfig = value; }
        }
    }
}
