using System;
using System.Data;
using System.Globalization;
using System.Windows.Data;

namespace LormeNix.Common.BusinessManagers.FilterConfiguration
{
    /// <summary>
    /// Changes the type of a result table's column (the management metadata API, part 153, turns
    /// measured and percentage columns into display strings; the reporting query result, part 044,
    /// enum columns into strings).
    /// </summary>
    public static partial class DataTableUtilities
    {
        /// <summary>
        /// Puts in place of the named column one of the new type, with the same name, position,
        /// caption and values: each value is passed through the converter where one is given (with
        /// the parameter and culture), else changed to the new type; DBNull stays DBNull. Where
        /// copyExtendedProperties is set, the new column keeps the old one's extended properties
        /// (its business property information, which the entity keys of its values are read by).
        /// A column already of the new type with no converter is left as it is.
        /// </summary>
        public static void ConvertColumnType(DataTable table, string columnName, Type newType, IValueConverter converter = null,
            object converterParameter = null, CultureInfo culture = null, bool copyExtendedProperties = true)
        {
            if (table == null)
            {
                throw new ArgumentNullException(nameof(table));
            }

            if (newType == null)
            {
                throw new ArgumentNullException(nameof(newType));
            }

            DataColumn oldColumn = table.Columns[columnName];
            if (oldColumn == null)
            {
                throw new ArgumentException($"The table has no column '{columnName}'.", nameof(columnName));
            }

            if (oldColumn.DataType == newType && converter == null)
            {
                return;
            }

            culture = culture ?? CultureInfo.CurrentCulture;
            int ordinal = oldColumn.Ordinal;
            string tempName = columnName + "_" + Guid.NewGuid().ToString("N");
            var newColumn = new DataColumn(tempName, newType)
            {
                Caption = oldColumn.Caption,
                AllowDBNull = true
            };
            if (copyExtendedProperties)
            {
                foreach (object key in oldColumn.ExtendedProperties.Keys)
                {
                    newColumn.ExtendedProperties[key] = oldColumn.ExtendedProperties[key];
                }
            }

            table.Columns.Add(newColumn);
            foreach (DataRow row in table.Rows)
            {
                if (row.RowState == DataRowState.Deleted)
                {
                    continue;
                }

                object value = row[oldColumn];
                if (value == null || value == DBNull.Value)
                {
                    row[newColumn] = DBNull.Value;
                    continue;
                }

                object converted = converter != null
                    ? converter.Convert(value, newType, converterParameter, culture)
                    : newType == typeof(string) ? Convert.ToString(value, culture) : Convert.ChangeType(value, newType, culture);
                row[newColumn] = converted ?? DBNull.Value;
            }

            bool wasKey = Array.IndexOf(table.PrimaryKey, oldColumn) >= 0;
            if (wasKey)
            {
                table.PrimaryKey = new DataColumn[0];
            }

            table.Columns.Remove(oldColumn);
            newColumn.ColumnName = columnName;
            newColumn.SetOrdinal(ordinal);
            table.AcceptChanges();
        }
    }
}
