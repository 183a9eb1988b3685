/*
 * Holds one method parameter's reflected info with its display name, description and valid values.
 * Blank text becomes an empty string and a null value list becomes an empty array, so no property
 * returns null.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace LormeNix.Reporting.ReportEngine.Helpers
{
    public class CodeMethodParameterMetadata
    {
        private ParameterInfo _parameterInfo;
        private string _displayName;
        private string _description;
        private IList<MethodParameterValueInfo> _validValues;

        public ParameterInfo ParameterMetadata { get { return _parameterInfo; } }

        public string DisplayName { get { return _displayName; } }

        public string Description { get { return _description; } }

        public IList<MethodParameterValueInfo> ValidValues { get { return _validValues; } }

        public CodeMethodParameterMetadata(ParameterInfo parameter, string displayName, string description, IEnumerable<MethodParameterValueInfo> validValues)
        {
            _parameterInfo = parameter;
            _displayName = string.IsNullOrWhiteSpace(displayName) ? string.Empty : displayName;
            _description = string.IsNullOrWhiteSpace(description) ? string.Empty : description;
            if (validValues == null)
            {
                _validValues = new MethodParameterValueInfo[0];
            }
            else
            {
                // ToArray takes a snapshot, so a lazily evaluated query sequence is enumerated
                // once here.
                _validValues = validValues.ToArray();
            }
        }

        public override string ToString()
        {
            // For a parameter named count of type int with no display name this gives "count :
            // Int32".
            string dispName = string.IsNullOrWhiteSpace(_displayName) ? _parameterInfo.Name : _displayName;
            return $"{dispName} : {_parameterInfo.ParameterType.Name}";
        }
    }
}
