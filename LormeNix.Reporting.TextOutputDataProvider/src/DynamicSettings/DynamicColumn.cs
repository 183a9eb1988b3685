using System;
using System.Globalization;
using System.Xml.Linq;

namespace LormeNix.Reporting.TextOutputDataProvider.DynamicSettings
{
    /// <summary>
    /// A column of a dynamic column set: the data set field it shows (name, display name, the
    /// field's type), its header, column type and width, and which of these a setting value may change.
    /// </summary>
    public class DynamicColumn
    {
        internal const string ElementName = "Column";

        public DynamicColumn(string fieldName, string displayName, string fieldType)
        {
            FieldName = fieldName;
            FieldType = fieldType;
            DisplayName = displayName;
            Header = displayName;
            Type = fieldType;
            Width = string.Empty;
        }

        public string FieldName { get; }

        /// <summary>The .NET type name of the data set field the column shows.</summary>
        public string FieldType { get; }

        public string DisplayName { get; set; }

        public string Header { get; set; }

        /// <summary>The column type ("text", "number", "angle", "length", or the field's own type).</summary>
        public string Type { get; set; }

        /// <summary>The width, an invariant-culture size ("25mm"); empty for the default.</summary>
        public string Width { get; set; }

        public bool AllowChanges { get; set; } = true;

        public bool AllowDisplayNameChanges { get; set; } = true;

        public bool AllowHeaderChanges { get; set; } = true;

        public bool AllowTypeChanges { get; set; } = true;

        public bool AllowWidthChanges { get; set; } = true;

        public DynamicColumn Clone()
        {
            return (DynamicColumn)MemberwiseClone();
        }

        /// <summary>Whether both columns show the same field of the same type.</summary>
        public bool AreUnderlyingFieldsEqual(DynamicColumn other)
        {
            return other != null && string.Equals(FieldName, other.FieldName, StringComparison.Ordinal)
                && string.Equals(FieldType, other.FieldType, StringComparison.Ordinal);
        }

        internal XElement ToXElement()
        {
            return new XElement(ElementName,
                new XAttribute(nameof(FieldName), FieldName ?? string.Empty),
                new XAttribute(nameof(FieldType), FieldType ?? string.Empty),
                new XAttribute(nameof(DisplayName), DisplayName ?? string.Empty),
                new XAttribute(nameof(Header), Header ?? string.Empty),
                new XAttribute(nameof(Type), Type ?? string.Empty),
                new XAttribute(nameof(Width), Width ?? string.Empty),
                new XAttribute(nameof(AllowChanges), AllowChanges.ToString(CultureInfo.InvariantCulture)),
                new XAttribute(nameof(AllowDisplayNameChanges), AllowDisplayNameChanges.ToString(CultureInfo.InvariantCulture)),
                new XAttribute(nameof(AllowHeaderChanges), AllowHeaderChanges.ToString(CultureInfo.InvariantCulture)),
                new XAttribute(nameof(AllowTypeChanges), AllowTypeChanges.ToString(CultureInfo.InvariantCulture)),
                new XAttribute(nameof(AllowWidthChanges), AllowWidthChanges.ToString(CultureInfo.InvariantCulture)));
        }

        internal static DynamicColumn FromXElement(XElement element)
        {
            var column = new DynamicColumn((string)element.Attribute(nameof(FieldName)), (string)element.Attribute(nameof(DisplayName)), (string)element.Attribute(nameof(FieldType)))
            {
                Header = (string)element.Attribute(nameof(Header)) ?? string.Empty,
                Type = (string)element.Attribute(nameof(Type)) ?? string.Empty,
                Width = (string)element.Attribute(nameof(Width)) ?? string.Empty,
                AllowChanges = (bool?)element.Attribute(nameof(AllowChanges)) ?? true,
                AllowDisplayNameChanges = (bool?)element.Attribute(nameof(AllowDisplayNameChanges)) ?? true,
                AllowHeaderChanges = (bool?)element.Attribute(nameof(AllowHeaderChanges)) ?? true,
                AllowTypeChanges = (bool?)element.Attribute(nameof(AllowTypeChanges)) ?? true,
                AllowWidthChanges = (bool?)element.Attribute(nameof(AllowWidthChanges)) ?? true,
            };
            return column;
        }
    }
}
