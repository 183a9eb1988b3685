using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// The Fields of a data set, in order; a field's place is its column in every row.
    /// </summary>
    [Serializable]
    internal class Fields : ReportLink
    {
        private readonly FieldList _items = new FieldList();

        internal Fields(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent)
        {
            foreach (XmlNode xNode in node.ChildNodes)
            {
                if (xNode.NodeType != XmlNodeType.Element)
                    continue;
                if (xNode.Name != "Field")
                {
                    OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Fields_UnknownElement"), xNode.Name));
                    continue;
                }
                Field field = new Field(reportDefinition, this, xNode, _items.Count);
                if (field.Name == null)
                    continue;
                if (_items[field.Name.Nm] != null)
                {
                    OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Fields_Duplicates"), field.Name.Nm));
                    continue;
                }
                _items.Add(field.Name.Nm, field);
            }
        }

        internal FieldList Items { get { return _items; } }

        internal Field this[string name]
        {
            get { return _items[name]; }
        }

        internal override void FinalPass()
        {
            foreach (Field field in _items)
                field.FinalPass();
        }

        /// <summary>
        /// Takes the display names and descriptions the provider gave for its columns.
        /// </summary>
        internal void UpdateColumns(LormeNixOutputDataReader reader, int[] ordinals)
        {
            for (int i = 0; i < _items.Count && i < ordinals.Length; i++)
            {
                if (ordinals[i] < 0 || _items[i].qColumn == null)
                    continue;
                _items[i].qColumn.DisplayName = reader.GetDisplayName(ordinals[i]);
                _items[i].qColumn.Description = reader.GetDescription(ordinals[i]);
            }
        }

        /// <summary>
        /// Works out the fields given by a Value expression for a row just read.
        /// </summary>
        internal void EvaluateCalculatedFields(Report report, Row row)
        {
            foreach (Field field in _items)
            {
                if (field.Value != null)
                    row.Data[field.ColumnNumber] = field.Value.Evaluate(report, row);
            }
        }
    }

    /// <summary>
    /// Field types as the designer asks them: a field's type is a TypeCode, and one whose type
    /// is not known reads as Object.
    /// </summary>
    internal static class FieldTypeEnum
    {
        internal const TypeCode Unknown = TypeCode.Object;
    }

    /// <summary>
    /// The fields of a data set in column order, also kept by name (the designer rebuilds the
    /// list by name after an edit).
    /// </summary>
    [Serializable]
    internal class FieldList : List<Field>
    {
        private readonly Dictionary<string, Field> _byName = new Dictionary<string, Field>(StringComparer.Ordinal);

        internal ICollection<string> Keys { get { return _byName.Keys; } }

        internal Field this[string name]
        {
            get { return name != null && _byName.TryGetValue(name, out Field field) ? field : null; }
        }

        /// <summary>
        /// Adds the field under the name as the next column; a name already there throws.
        /// </summary>
        internal void Add(string name, Field field)
        {
            _byName.Add(name, field);
            if (field != null)
                field.ColumnNumber = Count;
            Add(field);
        }

        internal new void Clear()
        {
            _byName.Clear();
            base.Clear();
        }
    }

    /// <summary>
    /// A field of a data set: the column it reads (DataField), or the expression it is worked
    /// out from (Value), and its type.
    /// </summary>
    [Serializable]
    internal class Field : ReportLink
    {
        private readonly Name _name;
        private int _columnNumber;
        private string _dataField;
        private Expression _value;
        private string _typeName;
        private TypeCode _type = TypeCode.Object;
        private QueryColumn _queryColumn;

        internal Field(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : this(reportDefinition, parent, node, 0)
        {
        }

        internal Field(ReportDefn reportDefinition, ReportLink parent, XmlNode node, int columnNumber)
            : base(reportDefinition, parent)
        {
            _columnNumber = columnNumber;
            XmlAttribute nameAttribute = node.Attributes == null ? null : node.Attributes["Name"];
            if (nameAttribute != null)
                _name = new Name(nameAttribute.Value);
            else
                OwnerReport.Log.LogError(8, EngineResourceHelper.GetResourceString("RDLEngine_Field_RequiredElement"));

            foreach (XmlNode xNode in node.ChildNodes)
            {
                if (xNode.NodeType != XmlNodeType.Element)
                    continue;
                switch (xNode.LocalName)
                {
                    case "DataField":
                        _dataField = xNode.InnerText;
                        break;
                    case "Value":
                        _value = new Expression(reportDefinition, this, xNode, ExpressionType.Variant);
                        break;
                    case "TypeName":
                        _typeName = xNode.InnerText;
                        _type = TypeCodeFromName(_typeName);
                        break;
                    default:
                        OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Field_UnknownElement"), xNode.Name));
                        break;
                }
            }
            if (_dataField != null && _value != null)
                OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Field_TooManyElements"), _name == null ? null : _name.Nm));
            if (_dataField == null && _value == null)
                _dataField = _name == null ? null : _name.Nm;
            if (_value == null)
                _queryColumn = new QueryColumn(_dataField, columnNumber);
        }

        private static TypeCode TypeCodeFromName(string typeName)
        {
            if (string.IsNullOrWhiteSpace(typeName))
                return TypeCode.Object;
            string name = typeName.Trim();
            if (!name.StartsWith("System.", StringComparison.Ordinal))
                name = "System." + name;
            System.Type type = System.Type.GetType(name, false, true);
            return type == null ? TypeCode.Object : System.Type.GetTypeCode(type);
        }

        internal Name Name { get { return _name; } }

        internal int ColumnNumber
        {
            get { return _columnNumber; }
            set
            {
                _columnNumber = value;
                if (_queryColumn != null && _queryColumn.ColumnNumber != value)
                    _queryColumn = new QueryColumn(_queryColumn.Name, value) { DisplayName = _queryColumn.DisplayName, Description = _queryColumn.Description };
            }
        }

        internal string DataField { get { return _dataField; } set { _dataField = value; } }

        internal Expression Value { get { return _value; } set { _value = value; } }

        /// <summary>
        /// The type as written; a short name such as String is given as its System type.
        /// </summary>
        internal string TypeName
        {
            get
            {
                if (string.IsNullOrEmpty(_typeName) || _typeName.Contains("."))
                    return _typeName;
                return "System." + _typeName;
            }
            set
            {
                _typeName = value;
                _type = TypeCodeFromName(value);
            }
        }

        /// <summary>
        /// Brings the field in line with its edited name, type and place: a field that reads a
        /// column reads the one of its name when none is written, at its column number.
        /// </summary>
        internal void RefreshField(DataSetDefn dataSet)
        {
            if (_value != null)
            {
                _queryColumn = null;
                return;
            }
            if (string.IsNullOrEmpty(_dataField))
                _dataField = _name == null ? null : _name.Nm;
            QueryColumn old = _queryColumn;
            _queryColumn = new QueryColumn(_dataField, _columnNumber);
            if (old != null)
            {
                _queryColumn.DisplayName = old.DisplayName;
                _queryColumn.Description = old.Description;
            }
        }

        internal TypeCode Type { get { return _type; } set { _type = value; } }

        /// <summary>
        /// The query column the field reads, with the name and description its provider gives;
        /// null for a field worked out from an expression.
        /// </summary>
        internal QueryColumn qColumn { get { return _queryColumn; } }

        internal override void FinalPass()
        {
            if (_value != null)
                _value.FinalPass();
        }

        /// <summary>
        /// A value read for the field, in the field's type where one is given and it converts.
        /// </summary>
        internal object ConvertValue(object value)
        {
            if (value == null || _type == TypeCode.Object || _type == TypeCode.Empty || System.Type.GetTypeCode(value.GetType()) == _type)
                return value;
            try
            {
                return Convert.ChangeType(value, _type, CultureInfo.InvariantCulture);
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException)
            {
                return value;
            }
        }
    }

    /// <summary>
    /// A column of a query's result, as the field reading it sees it.
    /// </summary>
    [Serializable]
    internal class QueryColumn
    {
        internal QueryColumn(string name, int columnNumber)
        {
            Name = name;
            ColumnNumber = columnNumber;
            DisplayName = string.Empty;
            Description = string.Empty;
        }

        internal string Name { get; }

        internal int ColumnNumber { get; }

        internal string DisplayName { get; set; }

        internal string Description { get; set; }
    }
}
