using System.Xml;
using LormeNix.Reporting.RawDataAccess.Serialization;
using LormeNix.Reporting.RawDataAccess.Sql;

namespace LormeNix.Reporting.RawDataAccess.Data
{
    /// <summary>
    /// One record of a table or settings object: its schema and a value for each of the schema's
    /// columns. In a package the values are written as one element per column inside a Fields
    /// element; a null value writes no element.
    /// </summary>
    public abstract class PackageItem
    {
        protected const string _fieldsGroupTag = "Fields";

        private readonly TableSchema _schema;
        private readonly object[] _fieldValues;

        internal PackageItem(TableSchema schema)
        {
            _schema = schema;
            _fieldValues = new object[schema.Columns.Length];
        }

        internal TableSchema Schema
        {
            get { return _schema; }
        }

        public object[] FieldValues
        {
            get { return _fieldValues; }
        }

        /// <summary>
        /// The value of the record's primary key column.
        /// </summary>
        public object Key
        {
            get { return _fieldValues[_schema.PrimaryKeyIndex]; }
        }

        internal abstract void WriteXml(XmlWriter writer);

        protected void WriteFields(XmlWriter writer)
        {
            writer.WriteStartElement(_fieldsGroupTag);
            for (int i = 0; i < _fieldValues.Length; ++i)
            {
                TableColumn column = _schema.Columns[i];
                column.Formatter.WriteToXml(writer, column.Name, _fieldValues[i]);
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Reads the column elements of a Fields element. An element names a column of the schema,
        /// or a column that was renamed or moved (an alias); unknown elements are skipped.
        /// </summary>
        protected void ReadFields(XmlReader reader)
        {
            if (reader.IsEmptyElement)
            {
                return;
            }

            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    string name = reader.LocalName;
                    if (_schema.TryGetColumnIndexFromName(name, out int index))
                    {
                        _fieldValues[index] = _schema.Columns[index].Formatter.ReadFromXml(reader);
                    }
                    else if (_schema.TryGetColumnValueAndIndexFromName(name, reader, out object value, out index))
                    {
                        _fieldValues[index] = value;
                    }
                    else
                    {
                        reader.SkipXmlElement();
                    }
                }
                else if (reader.NodeType == XmlNodeType.EndElement)
                {
                    break;
                }
            }
        }
    }
}
