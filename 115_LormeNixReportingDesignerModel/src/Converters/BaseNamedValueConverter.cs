using System;
using System.Collections.Generic;
using System.Windows;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.DesignerModel.Search;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
namespace LormeNix.Reporting.DesignerModel.Converters
{
    /// <summary>
    /// Base Converter for custom value converters. Single values are exclusive and RDL valid entities.
    /// </summary>
    public class BaseNamedValueConverter : StringConverter
    {
        // 'Special' value of UseDefault for these lists.
        static public readonly NamedSelectFromValue NullValue = new NamedSelectFromValue(string.Empty, null);

        /// <summary>
        /// Create standard string values for the local language and cultural environment.
        /// </summary>
        static public TypeConverter.StandardValuesCollection CreateLocalizedStringStandardValues(string[,] nameKeyPairs)
        {
            List<NamedSelectFromValue> values = new List<NamedSelectFromValue>();
            // Row count of the two-column table; for example, a 3x2 table gives an upper bound of
            // 2, so max is 3.
            int max = nameKeyPairs.GetUpperBound(0) + 1;
            for (int i = 0; i < max; i++)
            {
                String val = nameKeyPairs[i, 0];
                string key = nameKeyPairs[i, 1];
                // A null or empty key gives an empty display name and no resource lookup.
                NamedSelectFromValue sv = new NamedSelectFromValue(string.IsNullOrEmpty(key) ? string.Empty :
                    ReportingResourceHelper.GetResourceString(key), val);
                values.Add(sv);
            }
            return new TypeConverter.StandardValuesCollection(values);
        }

        /// <summary>
        /// Create standard object values for the local language and cultural environment.
        /// </summary>
        static public TypeConverter.StandardValuesCollection CreateLocalizedObjectStandardValues(object[,] nameKeyPairs)
        {
            List<NamedSelectFromValue> values = new List<NamedSelectFromValue>();
            int max = nameKeyPairs.GetUpperBound(0) + 1;
            for (int i = 0; i < max; i++)
            {
                object val = nameKeyPairs[i, 0];
                // The "as" cast means a non-string key column is treated as no key, giving an
                // empty display name.
                string key = nameKeyPairs[i, 1] as string;
                NamedSelectFromValue sv = new NamedSelectFromValue(string.IsNullOrEmpty(key) ? string.Empty :
                    ReportingResourceHelper.GetResourceString(key), val);
                values.Add(sv);
            }
            return new TypeConverter.StandardValuesCollection(values);
        }

    }
}
