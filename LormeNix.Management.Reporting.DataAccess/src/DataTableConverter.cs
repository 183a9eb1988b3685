using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;

namespace LormeNix.Management.Reporting.DataAccess
{
    /// <summary>
    /// Shapes a result table into the type DataProviderBC's callers read: a single value (first
    /// cell), a tuple (the first row's columns in order), a list (one element per row), a
    /// dictionary (keyed by the first column; a list inside its value gathers the rows of one key),
    /// a key/value pair (first column, then the rest of the row) or an object (its settable
    /// properties from the columns of the same name; null when there is no row).
    /// </summary>
    internal static class DataTableConverter
    {
        internal static object Convert(DataTable table, Type targetType)
        {
            var rows = table.Rows.Cast<DataRow>().ToList();

            if (IsList(targetType))
            {
                var elementType = targetType.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(elementType));
                foreach (var row in rows)
                {
                    list.Add(FromRow(row, 0, elementType, new[] { row }));
                }

                return list;
            }

            if (IsDictionary(targetType))
            {
                var keyType = targetType.GetGenericArguments()[0];
                var valueType = targetType.GetGenericArguments()[1];
                var dictionary = (IDictionary)Activator.CreateInstance(typeof(Dictionary<,>).MakeGenericType(keyType, valueType));
                int keyWidth = Width(keyType);
                foreach (var group in rows.GroupBy(r => KeyText(r, keyWidth)))
                {
                    var first = group.First();
                    var key = FromRow(first, 0, keyType, null);
                    dictionary[key] = FromRow(first, keyWidth, valueType, group.ToList());
                }

                return dictionary;
            }

            if (rows.Count == 0)
            {
                return targetType.IsValueType ? Activator.CreateInstance(targetType) : null;
            }

            return FromRow(rows[0], 0, targetType, rows);
        }

        /// <summary>
        /// Reads a value of the given type from the row, starting at the given column.
        /// </summary>
        private static object FromRow(DataRow row, int column, Type type, IList<DataRow> groupRows)
        {
            if (IsTuple(type))
            {
                var itemTypes = type.GetGenericArguments();
                var items = new object[itemTypes.Length];
                int position = column;
                for (int i = 0; i < itemTypes.Length; i++)
                {
                    if (IsList(itemTypes[i]))
                    {
                        var elementType = itemTypes[i].GetGenericArguments()[0];
                        var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(elementType));
                        foreach (var groupRow in groupRows ?? new[] { row })
                        {
                            list.Add(Cell(groupRow, position, elementType));
                        }

                        items[i] = list;
                        position++;
                    }
                    else
                    {
                        items[i] = FromRow(row, position, itemTypes[i], groupRows);
                        position += Width(itemTypes[i]);
                    }
                }

                return Activator.CreateInstance(type, items);
            }

            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(KeyValuePair<,>))
            {
                var keyType = type.GetGenericArguments()[0];
                var valueType = type.GetGenericArguments()[1];
                int keyWidth = Width(keyType);
                return Activator.CreateInstance(type, FromRow(row, column, keyType, groupRows), FromRow(row, column + keyWidth, valueType, groupRows));
            }

            if (type == typeof(Dictionary<string, object>))
            {
                var values = new Dictionary<string, object>();
                for (int i = column; i < row.Table.Columns.Count; i++)
                {
                    values[row.Table.Columns[i].ColumnName] = row.IsNull(i) ? null : row[i];
                }

                return values;
            }

            if (IsSimple(type))
            {
                return Cell(row, column, type);
            }

            var instance = Activator.CreateInstance(type, true);
            foreach (DataColumn dataColumn in row.Table.Columns)
            {
                var property = type.GetProperty(dataColumn.ColumnName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                var setter = property == null ? null : property.GetSetMethod(true);
                if (setter == null || row.IsNull(dataColumn))
                {
                    continue;
                }

                setter.Invoke(instance, new[] { ChangeType(row[dataColumn], property.PropertyType) });
            }

            return instance;
        }

        private static object Cell(DataRow row, int column, Type type)
        {
            if (column >= row.Table.Columns.Count || row.IsNull(column))
            {
                return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
            }

            return ChangeType(row[column], type);
        }

        private static object ChangeType(object value, Type type)
        {
            var target = Nullable.GetUnderlyingType(type) ?? type;
            if (target.IsInstanceOfType(value))
            {
                return value;
            }

            if (target == typeof(Guid))
            {
                return Guid.Parse(value.ToString());
            }

            if (target.IsEnum)
            {
                return value is string ? Enum.Parse(target, (string)value, true) : Enum.ToObject(target, value);
            }

            return System.Convert.ChangeType(value, target);
        }

        private static string KeyText(DataRow row, int width)
        {
            return string.Join("\u001f", Enumerable.Range(0, width).Select(i => System.Convert.ToString(row[i])));
        }

        /// <summary>
        /// The number of columns a value of the type takes.
        /// </summary>
        private static int Width(Type type)
        {
            if (IsTuple(type) || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(KeyValuePair<,>)))
            {
                return type.GetGenericArguments().Sum(t => Width(t));
            }

            return 1;
        }

        private static bool IsSimple(Type type)
        {
            var target = Nullable.GetUnderlyingType(type) ?? type;
            return target.IsPrimitive || target.IsEnum || target == typeof(string) || target == typeof(Guid) || target == typeof(decimal) || target == typeof(DateTime) || target == typeof(object);
        }

        private static bool IsTuple(Type type)
        {
            return type.IsGenericType && type.FullName.StartsWith("System.Tuple`", StringComparison.Ordinal);
        }

        private static bool IsList(Type type)
        {
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
        }

        private static bool IsDictionary(Type type)
        {
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>);
        }
    }
}
