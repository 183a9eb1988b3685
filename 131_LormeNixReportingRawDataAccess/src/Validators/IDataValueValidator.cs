using LormeNix.Reporting.RawDataAccess.Sql;

namespace LormeNix.Reporting.RawDataAccess.Validators
{
    /// <summary>
    /// Checks a column value of an incoming record; a true return means newValue replaces it.
    /// </summary>
    internal interface IDataValueValidator
    {
        bool ValidateValue(TableSchema schema, string columnName, object value, object[] fieldValues, out object newValue);
    }
}
