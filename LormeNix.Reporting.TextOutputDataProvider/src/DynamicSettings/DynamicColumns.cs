using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace LormeNix.Reporting.TextOutputDataProvider.DynamicSettings
{
    /// <summary>
    /// A set of dynamic columns over one data set (its name and key: provider, connection and
    /// command), with how many columns a setting value may use and the column types it may choose.
    /// A set is kept in a setting as XML (ToXml, DynamicColumnsSetting.TryParseDynamicColumns).
    /// </summary>
    public class DynamicColumns
    {
        internal const string ElementName = "DynamicColumns";
        private const string ColumnTypeElementName = "ColumnType";

        /// <summary>The columns a data set offers: every field, no limit on their number.</summary>
        public DynamicColumns(string dataSetName, string dataSetKey, IList<DynamicColumn> columns)
            : this(dataSetName, dataSetKey, columns?.Count ?? 0, new List<string>(), columns)
        {
        }

        public DynamicColumns(string dataSetName, string dataSetKey, int columnLimit, IEnumerable<string> allowedColumnTypes, IList<DynamicColumn> columns)
        {
            DataSetName = dataSetName;
            DataSetKey = dataSetKey;
            ColumnLimit = columnLimit;
            AllowedColumnTypes = new List<string>(allowedColumnTypes ?? Enumerable.Empty<string>());
            Columns = new List<DynamicColumn>(columns ?? Enumerable.Empty<DynamicColumn>());
        }

        public string DataSetName { get; }

        public string DataSetKey { get; }

        public int ColumnLimit { get; }

        public IList<string> AllowedColumnTypes { get; }

        public List<DynamicColumn> Columns { get; }

        /// <summary>The column of the field; null where the set has none.</summary>
        public DynamicColumn this[string fieldName] => Columns.FirstOrDefault(column => string.Equals(column.FieldName, fieldName, StringComparison.Ordinal));

        /// <summary>Whether both sets come from the same data set (its key: provider, connection and command).</summary>
        public bool AreUnderlyingDataSetsEqual(DynamicColumns other)
        {
            return other != null && string.Equals(DataSetKey, other.DataSetKey, StringComparison.Ordinal);
        }

        public string ToXml()
        {
            return new XElement(ElementName,
                new XAttribute(nameof(DataSetName), DataSetName ?? string.Empty),
                new XAttribute(nameof(DataSetKey), DataSetKey ?? string.Empty),
                new XAttribute(nameof(ColumnLimit), ColumnLimit),
                AllowedColumnTypes.Select(type => new XElement(ColumnTypeElementName, type)),
                Columns.Select(column => column.ToXElement())).ToString(SaveOptions.DisableFormatting);
        }

        internal static DynamicColumns FromXml(string xml)
        {
            XElement root = XElement.Parse(xml);
            if (root.Name != ElementName) throw new FormatException("Not a dynamic column set: " + root.Name);
            return new DynamicColumns((string)root.Attribute(nameof(DataSetName)), (string)root.Attribute(nameof(DataSetKey)),
                (int?)root.Attribute(nameof(ColumnLimit)) ?? 0,
                root.Elements(ColumnTypeElementName).Select(element => element.Value),
                root.Elements(DynamicColumn.ElementName).Select(DynamicColumn.FromXElement).ToList());
        }

        public override string ToString() => DataSetName;
    }
}
