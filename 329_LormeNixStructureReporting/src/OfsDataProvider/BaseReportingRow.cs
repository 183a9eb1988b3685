/*
 * Holds one report row as a dictionary of named fields keyed by field name. Subclasses register
 * fields through AddField, a BaseReportingTable attaches the row and merges in its table-level
 * fields through Table and AddExternalFields, and ChangeField sets values later on. DataFields
 * exposes only the fields whose IsLicensed is true, so unlicensed fields stay stored but are
 * hidden from the report engine.
 */
using System;
using System.Collections.Generic;
using LormeNix.Reporting.ReportEngine.DataProvider;

using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;

namespace LormeNix.Structure.Reporting.OfsDataProvider
{
    public abstract class BaseReportingRow : IDataRow
    {
        private IReportingTable table = null;

        /// <summary>
        /// Keyed by field name; AddField throws ArgumentException on a duplicate name because
        /// Dictionary.Add does, while AddExternalFields skips duplicates instead.
        /// </summary>
        protected Dictionary<string, DataSetInternalField> containedFields = new Dictionary<string, DataSetInternalField>();

        public void AddField(string fieldName, Type fieldType, ReportStrings.ID fieldDescription, ReportStrings.ID fieldDisplayName, object defaultValue)
        {
            containedFields.Add(fieldName, new DataSetInternalField(fieldName, fieldDescription, fieldDisplayName, fieldType, defaultValue));
        }

        public IEnumerable<DataSetInternalField> DataFields
        {
            get
            {
                foreach ( KeyValuePair<string, DataSetInternalField> pair in containedFields )
                {
                    if ( pair.Value.IsLicensed )
                    {
                        yield return pair.Value;
                    }
                }
            }
        }

        public IReportingTable Table
        {
            get
            {
                return table;
            }
            set
            {
                table = value;
            }
        }

        /// <summary>
        /// Copies each incoming field with the DataSetInternalField copy constructor and skips
        /// names the row already has, so a row's own field wins over a table-level field of the
        /// same name.
        /// </summary>
        internal void AddExternalFields(List<DataSetInternalField> fieldsToAdd)
        {
            foreach (DataSetInternalField fieldToAdd in fieldsToAdd)
            {
                if(!containedFields.ContainsKey(fieldToAdd.FieldName))
                {
                    containedFields.Add(fieldToAdd.FieldName, new DataSetInternalField(fieldToAdd));
                }
            }
        }

        /// <summary>
        /// An unknown field name is ignored silently rather than added as a new field.
        /// </summary>
        public void ChangeField(string fieldName, object fieldValue)
        {
            if (containedFields.ContainsKey(fieldName))
            {
                containedFields[fieldName].Value = fieldValue;
            }
        }

        /// <summary>
        /// Returns null when the row holds no field of that name.
        /// </summary>
        public object GetFieldValue( string fieldName )
        {
            if (containedFields.ContainsKey(fieldName))
            {
                return containedFields[fieldName];
            }

            return null;
        }
    }
}
