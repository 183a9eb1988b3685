/*
 * Splits compound field values into several LastReportFieldData entries, one per scalar part, so
 * the parts can be compared one by one. Each part is named by adding a suffix such as "_X" to the
 * field name. Point, Point arrays, Rect, OpeningType arrays and lists of QueryParameterDescriptor
 * are split. Known scalar types are refused without side effects. Any other type is added to
 * OfsOutputDataProvider.UnhandledTypes.
 */
using System.Collections.Generic;
using Daldaren.Entity;
using Daldaren.Interfaces;
using System;
using System.Windows;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider;

namespace LormeNix.Structure.Reporting.Panel.OfsDataProvider.ReportingData
{
    internal static class ReportingDataHelper
    {
        /// <summary>
        /// convertedFields is always a new list and stays empty whenever the method returns false.
        /// The value must match fieldType for a conversion to happen; a null value or one of
        /// another type falls through the checks.
        /// </summary>
        internal static bool ConvertToComparableValue(string displayName, string fieldName, string fieldDescription, Type fieldType, object fieldValue, string dataSet, out List<LastReportFieldData> convertedFields)
        {
            convertedFields = new List<LastReportFieldData>();
            // A Point at (3, 4) in field "Origin" becomes "Origin_X" with value "3" and "Origin_Y"
            // with value "4". The numbers are formatted with ToString in the current culture.
            if (fieldType == typeof(Point) && fieldValue is Point point)
            {
                convertedFields.AddRange(ConvertPointToComparableData(displayName, fieldName, fieldDescription, dataSet, point));
                return true;
            }
            if (fieldType == typeof(Point[]))
            {
                if (fieldValue is Point[] pointArray)
                {
                    foreach (Point p in pointArray)
                    {
                        convertedFields.AddRange(ConvertPointToComparableData(displayName, fieldName, fieldDescription, dataSet, p));
                    }
                    return true;
                }
            }
            // Jagged arrays are flattened in order. Every point of every line adds another
            // "_X"/"_Y" pair under the same names, so line boundaries are not kept.
            if (fieldType == typeof(Point[][]))
            {
                if (fieldValue is Point[][] pointMatrix)
                {
                    foreach (Point[] pointLine in pointMatrix)
                    {
                        foreach (Point p in pointLine)
                        {
                            convertedFields.AddRange(ConvertPointToComparableData(displayName, fieldName, fieldDescription, dataSet, p));
                        }
                    }
                    return true;
                }
            }
            if (fieldType == typeof(Rect) && fieldValue is Rect rect)
            {
                // An empty Rect yields no entries and counts as not converted.
                if (rect.IsEmpty)
                {
                    return false;
                }
                convertedFields.Add(new LastReportFieldData(displayName, fieldName + "_X", fieldDescription, typeof(float), rect.X.ToString(), dataSet));
                convertedFields.Add(new LastReportFieldData(displayName, fieldName + "_Y", fieldDescription, typeof(float), rect.Y.ToString(), dataSet));
                convertedFields.Add(new LastReportFieldData(displayName, fieldName + "_Width", fieldDescription, typeof(float), rect.Width.ToString(), dataSet));
                convertedFields.Add(new LastReportFieldData(displayName, fieldName + "_Height", fieldDescription, typeof(float), rect.Height.ToString(), dataSet));
                return true;
            }
            if (fieldType == typeof(OpeningType[]) && fieldValue is OpeningType[] openingTypesArray)
            {
                foreach (OpeningType openingType in openingTypesArray)
                {
                    convertedFields.Add(new LastReportFieldData(displayName, fieldName + "_Opening", fieldDescription, typeof(string), openingType.ToString(), dataSet));
                    return true;
                }
            }
            // Each descriptor adds nine entries. An empty list still returns true with nothing
            // added.
            if (fieldType == typeof(List<QueryParameterDescriptor>) && fieldValue is List<QueryParameterDescriptor> parameterDescriptors)
            {
                foreach (QueryParameterDescriptor parameterDescriptor in parameterDescriptors)
                {
                    convertedFields.AddRange(ConvertQueryParameterDescriptorToComparableData(fieldName, dataSet, parameterDescriptor));
                }
                return true;
            }
            // Plain scalar types return false so they can be handled as single values; they are
            // never recorded as unhandled.
            if (fieldType == typeof(string) || fieldType == typeof(bool)
                || fieldType == typeof(object) || fieldType == typeof(IDataRow)
                || fieldType == typeof(int) || fieldType == typeof(short)
                || fieldType == typeof(float) || fieldType == typeof(Guid)
                || fieldType == typeof(double) || fieldType == typeof(long)
                || fieldType == typeof(ushort) || fieldType == typeof(float?))
            {
                return false;
            }
            // Records each type with no conversion only once, by checking the shared
            // UnhandledTypes collection before adding.
            if (!OfsOutputDataProvider.UnhandledTypes.Contains(fieldType))
            {
                OfsOutputDataProvider.UnhandledTypes.Add(fieldType);
            }
            return false;
        }

        /// <summary>
        /// Always returns two entries, X then Y, both tagged as float.
        /// </summary>
        private static List<LastReportFieldData> ConvertPointToComparableData(string displayName, string fieldName, string fieldDescription, string dataSet, Point point)
        {
            return new List<LastReportFieldData>()
            {
                new LastReportFieldData(displayName, fieldName + "_X", fieldDescription, typeof(float), point.X.ToString(), dataSet),
                new LastReportFieldData(displayName, fieldName + "_Y", fieldDescription, typeof(float), point.Y.ToString(), dataSet)
            };
        }

        /// <summary>
        /// The entries take their display name and description from the descriptor, not from the
        /// field. Null optional values pass null through "?.", which LastReportFieldData stores as
        /// an empty string. ValidValues are joined with "; ", or stored as "" when absent.
        /// </summary>
        private static List<LastReportFieldData> ConvertQueryParameterDescriptorToComparableData(string fieldName, string dataSet, QueryParameterDescriptor queryParameterDescriptor)
        {
            return new List<LastReportFieldData>()
            {
                new LastReportFieldData(queryParameterDescriptor.DisplayName, fieldName + "_Name", queryParameterDescriptor.Description, typeof(string), queryParameterDescriptor.Name.ToString(), dataSet),
                new LastReportFieldData(queryParameterDescriptor.DisplayName, fieldName + "_ExpectedType", queryParameterDescriptor.Description, typeof(Type), queryParameterDescriptor.ExpectedType?.ToString(), dataSet),
                new LastReportFieldData(queryParameterDescriptor.DisplayName, fieldName + "_SortOrder", queryParameterDescriptor.Description, typeof(int), queryParameterDescriptor.SortOrder.ToString(), dataSet),
                new LastReportFieldData(queryParameterDescriptor.DisplayName, fieldName + "_DefaultValue", queryParameterDescriptor.Description, typeof(string), queryParameterDescriptor.DefaultValue?.ToString(), dataSet),
                new LastReportFieldData(queryParameterDescriptor.DisplayName, fieldName + "_InitialValue", queryParameterDescriptor.Description, typeof(string), queryParameterDescriptor.InitialValue?.ToString(), dataSet),
                new LastReportFieldData(queryParameterDescriptor.DisplayName, fieldName + "_ValidValues", queryParameterDescriptor.Description,typeof(string[]),queryParameterDescriptor.ValidValues == null ? "" : String.Join("; ",queryParameterDescriptor.ValidValues), dataSet),
                new LastReportFieldData(queryParameterDescriptor.DisplayName, fieldName + "_IsRequired", queryParameterDescriptor.Description, typeof(bool), queryParameterDescriptor.IsRequired.ToString(), dataSet),
                new LastReportFieldData(queryParameterDescriptor.DisplayName, fieldName + "_ParameterValueListId", queryParameterDescriptor.Description, typeof(Guid), queryParameterDescriptor.ParameterValueListId.ToString(), dataSet),
                new LastReportFieldData(queryParameterDescriptor.DisplayName, fieldName + "_ParameterValueListConfig", queryParameterDescriptor.Description,  typeof(string), queryParameterDescriptor.ParameterValueListConfig?.ToString(), dataSet)
            };
        }
    }
}
