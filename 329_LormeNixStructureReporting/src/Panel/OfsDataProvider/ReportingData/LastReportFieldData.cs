/*
 * Stores one reporting field's names, description, type and data-set name together with a growing
 * list of its values as strings. The values can be compared later. Values are added one at a time
 * or merged from another instance.
 */
using System;
using System.Collections.Generic;

using Daldaren.Interfaces;

namespace LormeNix.Structure.Reporting.Panel.OfsDataProvider.ReportingData
{
    internal class LastReportFieldData : IMacroReportingFieldInfo
    {
        private List<string> _values;

        public string DisplayName { get; private set; }

        public string InternalName { get; private set; }

        public string Description { get; private set; }

        public string DataSet { get; private set; }

        public Type Type { get; private set; }

        public IEnumerable<string> Values { get { return _values; } }

        public LastReportFieldData(string displayName, string fieldName, string fieldDescription, Type type, object value, string dataSet)
        {
            DisplayName = displayName;
            InternalName = fieldName;
            Description = fieldDescription;
            Type = type;
            _values = new List<string>();
            DataSet = dataSet;
            AddValue(value);
        }

        /// <summary>
        /// Each call adds exactly one entry; null is stored as an empty string, so the count still
        /// matches the number of values given.
        /// </summary>
        public void AddValue(object fieldValue)
        {
            if (fieldValue != null)
            {
                _values.Add(fieldValue.ToString());
            }
            else
            {
                _values.Add(string.Empty);
            }
        }

        /// <summary>
        /// Appends all of the other field's values in order; its names and type are ignored.
        /// </summary>
        public void AddValue(LastReportFieldData otherData)
        {
            _values.AddRange(otherData.Values);
        }

        public override string ToString()
        {
            // Falls back to InternalName when DisplayName is blank. A field "Width" with three
            // values prints "Field Data - Width - 3 items".
            return string.Format("Field Data - {0} - {1} items", string.IsNullOrWhiteSpace(DisplayName) ? InternalName : DisplayName, _values.Count);
        }
    }
}
