using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;
using LormeNix.Management.Projects.EntityFramework.Models.Items;

namespace LormeNix.Management.Projects.UI.Converters
{
    /// <summary>
    /// Value converter that builds a string based on the item's set hierarchy
    /// and structure name.
    /// </summary>
    public sealed class ItemToHierarchyConverter : IMultiValueConverter
    {
        /// <summary>
        /// A verbatim string, so the separator is two backslash characters.
        /// </summary>
        private const string PathSeparator = @"\\";

        /// <summary>
        /// Builds a hierarchy string based on the sets that a specific item belongs to
        /// </summary>
        /// <param name="values">
        /// The data binding values.
        /// Index 0 must be an item.
        /// Index 1 must be a dictionary of structure db ids and their names.
        /// </param>
        /// <param name="targetType"> The type of the binding target property. </param>
        /// <param name="parameter"> The value of the ConverterParameter. </param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>Set hierarchy & structure info of an item</returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Any unexpected binding values give an empty string instead of an exception.
            string hierarchyString = string.Empty;
            if (values.Length == 2)
            {
                if (values[0] is ItemModel item)
                {
                    if (values[1] is IDictionary<long, string> structureNames)
                    {
                        // The walk goes from the item's set up to the root, prepending each name
                        // so the root comes first. For example root A and child B give \\A\\B.
                        for (var currentSet = item.Set; currentSet != null; currentSet = currentSet.ParentSet)
                        {
                            hierarchyString = $"{PathSeparator}{currentSet.Name.Trim()}" + hierarchyString;
                        }

                        // The structure name, when known and not empty, goes in front of the whole
                        // set path.
                        if (structureNames.TryGetValue(item.StructureDbId, out string structureName))
                        {
                            if (!string.IsNullOrEmpty(structureName))
                            {
                                hierarchyString = $"{PathSeparator}{structureName}" + hierarchyString;
                            }
                        }
                    }
                }
            }

            return hierarchyString;
        }

        /// <summary>
        /// Not supported
        /// </summary>
        /// <param name="value"> The value produced by the binding target. </param>
        /// <param name="targetTypes"> The types to convert to. </param>
        /// <param name="parameter"> The value of the ConverterParameter. </param>
        /// <param name="culture"> The culture to use in the converter. </param>
        /// <returns> NotSupportedException </returns>
        /// <exception cref="NotSupportedException"></exception>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
