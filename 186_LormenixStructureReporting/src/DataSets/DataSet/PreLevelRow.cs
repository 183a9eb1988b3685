/*
 * Holds a pair of strings, a name and a value, plus a reference to the row itself, in the
 * inherited containedFields store keyed by property name. The parameterless constructor must run
 * first to register the fields, and the copy constructor builds on it.
 */
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;

namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
    public class PreLevelRow : OfsDataProvider.BaseReportingRow
    {
        public string Name { get { return (string)containedFields[nameof(Name)].Value; } set { containedFields[nameof(Name)].Value = value; } }
        public OfsDataProvider.IDataRow ThisRow { get { return (OfsDataProvider.IDataRow)containedFields[nameof(ThisRow)].Value; } set { containedFields[nameof(ThisRow)].Value = value; } }
        /// <summary>
        /// nameof(Value) is the string "Value", naming this property, while the trailing .Value is
        /// the stored field's own member.
        /// </summary>
        public string Value { get { return (string)containedFields[nameof(Value)].Value; } set { containedFields[nameof(Value)].Value = value; } }

        public PreLevelRow()
        {
            var nameField = new OfsDataProvider.DataSetInternalField(nameof(Name), ReportStrings.ID.DataSetField_PreLevel_Name, ReportStrings.ID.DataSetFieldDescriptor_PreLevel_Name, typeof(string), string.Empty);
            containedFields.Add(nameof(Name), nameField);
            var thisRowField = new OfsDataProvider.DataSetInternalField(nameof(ThisRow), ReportStrings.ID.DataSetField_PreLevel_ThisRow, ReportStrings.ID.DataSetFieldDescriptor_PreLevel_ThisRow, typeof(OfsDataProvider.IDataRow), this, false);
            containedFields.Add(nameof(ThisRow), thisRowField);
            var valueField = new OfsDataProvider.DataSetInternalField(nameof(Value), ReportStrings.ID.DataSetField_PreLevel_Value, ReportStrings.ID.DataSetFieldDescriptor_PreLevel_Value, typeof(string), string.Empty);
            containedFields.Add(nameof(Value), valueField);
        }

        public PreLevelRow(PreLevelRow rowToCopy) : this()
        {
            Name = rowToCopy.Name;
            // Set to the new row rather than copied, so the copy's ThisRow never refers back to
            // rowToCopy.
            ThisRow = this;
            Value = rowToCopy.Value;
        }
    }
}
