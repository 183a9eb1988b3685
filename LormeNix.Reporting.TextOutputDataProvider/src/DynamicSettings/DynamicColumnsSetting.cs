using System;
using System.Collections.Generic;
using System.Xml;

namespace LormeNix.Reporting.TextOutputDataProvider.DynamicSettings
{
    /// <summary>
    /// The dynamic columns setting of the text output data provider: its configuration and its
    /// values are column sets kept as XML.
    /// </summary>
    public static class DynamicColumnsSetting
    {
        /// <summary>
        /// Reads a column set from the setting's text, through the cache of sets already read (keyed
        /// by their text); false where the text holds no column set.
        /// </summary>
        public static bool TryParseDynamicColumns(string xml, Dictionary<string, DynamicColumns> columnSetCache, out DynamicColumns columns)
        {
            columns = null;
            if (string.IsNullOrWhiteSpace(xml)) return false;
            if (columnSetCache != null && columnSetCache.TryGetValue(xml, out columns)) return true;
            try
            {
                columns = DynamicColumns.FromXml(xml);
            }
            catch (Exception exception) when (exception is XmlException || exception is FormatException)
            {
                columns = null;
                return false;
            }

            if (columnSetCache != null) columnSetCache[xml] = columns;
            return true;
        }
    }
}
