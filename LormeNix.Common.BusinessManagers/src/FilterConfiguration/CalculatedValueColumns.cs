using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DevExpress.Data.Filtering;
using LormeNix.Common.BusinessEntities.FilterConfiguration;

namespace LormeNix.Common.BusinessManagers.FilterConfiguration
{
    /// <summary>
    /// The calculated values of a query as columns of its result table (the chart gadgets, part 144;
    /// the management reporting results, 044; the management metadata API, 153).
    /// </summary>
    public static partial class DataTableUtilities
    {
        /// <summary>
        /// Adds a column for each calculated value that the table has no column of yet, named by the
        /// value's field name (its alias, else its expression) and typed by its data type. Its cells
        /// are worked out from the other columns by the value's expression ([Column] names, arithmetic,
        /// comparisons, And/Or/Not, Iif, Len, Substring, IsNull and the like, as a DataColumn
        /// expression); an expression the table cannot work out (it names a custom function, a
        /// missing column, or uses another syntax) leaves the column empty. The custom functions are
        /// registered for the criteria that the filters evaluate. With <paramref name="ordinal"/> of
        /// 0 or more the new columns are placed from that position on, else at the end.
        /// </summary>
        public static void AddCalculatedValueDataColumnsToTable(DataTable table, IEnumerable<ICalculatedValue> calculatedValues,
            IEnumerable<ICustomFunctionOperator> customFunctions = null, int ordinal = -1)
        {
            if (table == null || calculatedValues == null)
            {
                return;
            }

            if (customFunctions != null)
            {
                RegisterCustomFunctions(customFunctions);
            }

            int position = ordinal;
            foreach (ICalculatedValue calculatedValue in calculatedValues.Where(cv => cv != null && !string.IsNullOrEmpty(cv.FieldName)))
            {
                if (table.Columns.Contains(calculatedValue.FieldName))
                {
                    continue;
                }

                DataColumn column = table.Columns.Add(calculatedValue.FieldName, calculatedValue.TypeOfDataType);
                if (!string.IsNullOrEmpty(calculatedValue.Expression))
                {
                    try
                    {
                        column.Expression = calculatedValue.Expression;
                    }
                    catch (Exception ex) when (ex is EvaluateException || ex is SyntaxErrorException || ex is InvalidExpressionException || ex is ArgumentException || ex is FormatException || ex is InvalidCastException)
                    {
                        column.Expression = string.Empty;
                    }
                }

                if (position >= 0 && position < table.Columns.Count)
                {
                    column.SetOrdinal(position++);
                }
            }
        }
    }
}
