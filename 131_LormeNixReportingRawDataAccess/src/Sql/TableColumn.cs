/*
 * Describes one table column: its name, SQL type, nullability, default, size and primary-key flag,
 * plus the formatter chosen for its type and nullability. Identity goes by an upper-cased key, so
 * two columns whose names differ only in case are equal and hash alike.
 */
using System;
using System.Text;

namespace LormeNix.Reporting.RawDataAccess.Sql
{
    internal class TableColumn
    {
        #region Members

        private string _name;
        /// <summary>
        /// Upper-cased name used for equality and hashing; "OrderId" and "ORDERID" give the same
        /// key.
        /// </summary>
        private string _key;
        private string _dataType;
        private bool _isNullable;
        private bool _hasDefaultValue;
        private bool _isPrimaryKey;
        private int _maxSize;
        private IValueFormatter _formatter;

        #endregion

        #region Properties and Accessors

        public string Name
        {
            get
            {
                return _name;
            }
        }

        public string Key
        {
            get
            {
                return _key;
            }
        }

        public string SqlDataType
        {
            get
            {
                return _dataType;
            }
        }

        public bool IsNullable
        {
            get
            {
                return _isNullable;
            }
        }

        public bool HasDefaultValue
        {
            get
            {
                return _hasDefaultValue;
            }
        }

        public int MaxSize
        {
            get
            {
                return _maxSize;
            }
        }

        /// <summary>
        /// The only member that can change after construction.
        /// </summary>
        public bool IsPrimaryKey
        {
            get
            {
                return _isPrimaryKey;
            }
            set
            {
                _isPrimaryKey = value;
            }
        }

        internal IValueFormatter Formatter
        {
            get
            {
                return _formatter;
            }
        }

        #endregion

        #region Constructor/Factory Method

        /// <summary>
        /// Uses -1 as the size, meaning none; ToString omits any size of zero or less.
        /// </summary>
        public TableColumn(string name, string dataType, bool isNullable, bool hasDefault)
            : this(name, dataType, isNullable, hasDefault, -1)
        {
        }

        public TableColumn(string name, string dataType, bool isNullable, bool hasDefault, int maxLength)
        {
            _name = name;
            // ToUpperInvariant gives the same key on every locale; name must not be null.
            _key = name.ToUpperInvariant();
            _dataType = dataType;
            _isNullable = isNullable;
            _hasDefaultValue = hasDefault;
            _maxSize = maxLength;
            _isPrimaryKey = false;
            // The formatter is picked once from the SQL type and nullability, and it supplies this
            // column's parameter type and value conversions.
            _formatter = ValueFormatHelper.GetFieldFormatter(dataType, _isNullable);

            // Timestamp columns count as having a default, so CreateInsertQuery in
            // TableAssociationDac leaves them out of its insert.
            if (ValueFormatHelper.IsTimeStampType(_dataType))
            {
                _hasDefaultValue = true;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gives text such as "Name: Nullable nvarchar(50) [Primary Key]".
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append(_name);
            builder.Append(": ");
            if (_isNullable)
            {
                builder.Append("Nullable ");
            }
            builder.Append(_dataType);
            if (_maxSize > 0)
            {
                builder.AppendFormat("({0})", _maxSize);
            }
            if (_isPrimaryKey)
            {
                builder.Append(" [Primary Key]");
            }

            return builder.ToString();
        }

        public override int GetHashCode()
        {
            return _key.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            TableColumn other = obj as TableColumn;
            if (other == null)
            {
                return false;
            }

            return this._key == other._key;
        }

        #endregion
    }
}
