namespace LormeNix.Reporting.RawDataAccess.Schema
{
    using Data;
    using Validators;

    /// <summary>
    /// Simple class to represent a column name and proper way to validate a value against this column
    /// </summary>
    internal class ColumnValidator
    {
        /// <summary>
        /// Table name for the column.
        /// </summary>
        private string _tableId;

        /// <summary>
        /// Column name for the column validator
        /// </summary>
        private string _columnName;

        /// <summary>
        /// Validator object used to validate this column.
        /// </summary>
        private IDataValueValidator _valueValidator;

        /// <summary>
        /// Constructor to setup information on how to perform validation
        /// </summary>
        /// <param name="tableId">Table name for the column to validate</param>
        /// <param name="columnName">Column name that is being validated</param>
        /// <param name="validator">Validator used to validate values</param>
        internal ColumnValidator(string tableId, string columnName, IDataValueValidator validator)
        {
            // The validator is not checked for null here, so a null one only fails when
            // ValidateColumnValue is called.
            _tableId = tableId;
            _columnName = columnName;
            _valueValidator = validator;
        }

        /// <summary>
        /// Gets the name of the table associated with this column validator.
        /// </summary>
        public string TableId
        {
            get { return _tableId; }
        }

        /// <summary>
        /// Gets the name of the column associated with this column validator.
        /// </summary>
        public string ColumnName
        {
            get { return _columnName; }
        }

        /// <summary>
        /// Uses the validator to validate an item's value in the given column index
        /// </summary>
        /// <param name="item">The Package Item containing the value to validate</param>
        /// <param name="columnIndex">The columnIndex within the package's FieldValues array to be validated</param>
        internal bool ValidateColumnValue(PackageItem item, int columnIndex, out object newValue)
        {
            // columnIndex must be in range for item.FieldValues or the indexer throws; the whole
            // row is passed too so the validator can weigh other columns, and any replacement
            // value comes back through newValue.
            return _valueValidator.ValidateValue(item.Schema, _columnName, item.FieldValues[columnIndex], item.FieldValues, out newValue);
        }
    }
}
