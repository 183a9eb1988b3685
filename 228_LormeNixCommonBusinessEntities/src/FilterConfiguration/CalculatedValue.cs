namespace LormeNix.Common.BusinessEntities.FilterConfiguration
{
    using LormeNix.Common.Resources;
    using LormeNix.Infrastructure.Entity;
    using LormeNix.Foundation.UI.Controls;
    using System;
    using System.Data.SqlTypes;
    using System.Text.RegularExpressions;

    /// <summary>
    /// CalculatedValue Model
    /// </summary>
    public sealed class CalculatedValue : BaseMetadata, IPropertyMetadata, ICalculatedValue
    {
        #region Fields

        private Guid _queryId;
        /// <summary>
        /// New instances start as Numeric, matching the default of two decimal places below.
        /// </summary>
        private DataType _dataType = DataType.Numeric;
        private bool _isEditable;
        private bool _isSelected;
        private string _alias;
        private string _expression;
        /// <summary>
        /// Two places is what the DataType setter assigns for Numeric, so a new instance agrees
        /// with the default type.
        /// </summary>
        private byte _decimalPlaces = 2;
        private Guid _businessObjectMetadataId = Guid.Empty;
        /// <summary>
        /// -1 means the field has no position in the query yet. Real positions are zero based.
        /// </summary>
        private short _itemOrderInQuery = -1;

        #endregion Fields

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CalculatedValue"/> class.
        /// </summary>
        /// <param name="id">Id of a calculated value</param>
        /// <param name="databaseId">Database ID of the property.</param>
        /// <param name="queryId">QueryId value</param>
        /// <param name="expression">Expression string</param>
        /// <param name="dataType">Data type of the expression</param>
        /// <param name="alias">Alias of the expression</param>
        /// <param name="isSelected">Is the expression selected</param>
        /// <param name="timeStamp">The time stamp of the calculated value</param>
        /// <param name="decimalPlaces">Decimal places.</param>
        /// <param name="itemOrderInQuery">A zero based order of the field when included in the quiery</param>
        public CalculatedValue(Guid id, long? databaseId, Guid queryId, string expression, DataType dataType, string alias, bool isSelected, SqlBinary timeStamp, byte decimalPlaces, short itemOrderInQuery)
            : base(id, expression)
        {
            // Fields are set directly, so no change notifications fire and the DataType setter
            // does not reset DecimalPlaces. The stored decimal places are kept as given.
            this.DatabaseId = databaseId;
            this._dataType = dataType;
            this._queryId = queryId;
            this._expression = expression;
            this._alias = alias;
            this._isSelected = isSelected;
            this.TimeStamp = timeStamp;
            this._decimalPlaces = decimalPlaces;
            this._itemOrderInQuery = itemOrderInQuery;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CalculatedValue"/> class.
        /// </summary>
        /// <param name="expression">Expression as string</param>
        public CalculatedValue(string expression)
        {
            // Alias is left null here, unlike the parameterless constructor. FieldName then falls
            // back to the expression.
            this._expression = expression;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CalculatedValue"/> class.
        /// </summary>
        public CalculatedValue()
        {
            // Both strings start empty, so Alias and Expression are not null on a new instance.
            this._expression = string.Empty;
            this._alias = string.Empty;
        }
        #endregion Constructor

        #region Properties

        /// <summary>
        /// Gets or sets query id
        /// </summary>
        public Guid QueryId
        {
            get
            {
                return this._queryId;
            }
            set
            {
                this.Set(ref this._queryId, value, "QueryId");
            }
        }

        /// <summary>
        /// Gets or sets data type 
        /// </summary>
        public DataType DataType
        {
            get
            {
                return this._dataType;
            }
            set
            {
                // Decimal places are reset only when the type really changes. Setting the same
                // type keeps a user-chosen precision.
                if (this.Set(ref this._dataType, value, "DataType"))
                {
                    switch (this._dataType)
                    {
                        // Length and Date are not listed, so they reach the default branch and get
                        // zero decimal places.
                        case DataType.Currency:
                        case DataType.Numeric:
                        case DataType.Percentage:
                            this.DecimalPlaces = 2;
                            break;
                        case DataType.Boolean:
                        case DataType.SelectionList:
                        case DataType.Text:
                        default:
                            this.DecimalPlaces = 0;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets alias
        /// </summary>
        public string Alias
        {
            get
            {
                return this._alias;
            }
            set
            {
                if (this._alias != value)
                {
                    if (value != null)
                    {
                        // An alias containing &, {, }, < or a double quote is rejected. These
                        // characters are significant in XML attribute text.
                        Regex regEx = new Regex("[\\&\\{\\}\\<\\\"]");
                        if (regEx.Matches(value).Count > 0)
                        {
                            // A rejected value leaves the old alias in place and raises no change
                            // notification. The user only sees the error dialog.
                            MessageBoxEx.ShowErrorMessage(Resource.AliasHasInvalidCharacter);
                        }
                        else
                        {
                            // Only valid aliases are trimmed. The comparison above uses the
                            // untrimmed value.
                            this._alias = value.Trim();
                            this.OnPropertyChanged(() => this.Alias);
                        }
                    }
                    else
                    {
                        // Null is accepted without validation. FieldName then uses the expression.
                        this._alias = value;
                        this.OnPropertyChanged(() => this.Alias);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets expression
        /// </summary>
        public string Expression
        {
            get
            {
                return this._expression;
            }
            set
            {
                this.Set(ref this._expression, value, "Expression");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is editable
        /// </summary>
        public bool IsEditable
        {
            get
            {
                return this._isEditable;
            }
            set
            {
                this.Set(ref this._isEditable, value, "IsEditable");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is selected
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return this._isSelected;
            }
            set
            {
                this.Set(ref this._isSelected, value, "IsSelected");
            }
        }

        /// <summary>
        /// Gets or sets decimal places
        /// </summary>
        public byte DecimalPlaces
        {
            get
            {
                return this._decimalPlaces;
            }
            set
            {
                this.Set(ref this._decimalPlaces, value, "DecimalPlaces");
            }
        }

        /// <summary>
        /// Gets or sets item order in query
        /// </summary>
        public short ItemOrderInQuery
        {
            get
            {
                return this._itemOrderInQuery;
            }
            set
            {
                this.Set(ref this._itemOrderInQuery, value, "ItemOrderInQuery");
            }
        }
        #endregion Properties
        #region ReadOnlyProperties
        /// <summary>
        /// Maps the data type to the CLR type used for values. Types not listed, such as
        /// SelectionList, map to object.
        /// </summary>
        public Type TypeOfDataType
        {
            get
            {
                // Object is the fallback for any data type the switch does not name.
                Type propertyType = typeof(object);
                switch (this._dataType)
                {
                    case DataType.Boolean:
                        propertyType = typeof(bool);
                        break;

                    case DataType.Currency:
                    case DataType.Numeric:
                    case DataType.Length:
                    case DataType.Percentage:
                        propertyType = typeof(decimal);
                        break;

                    case DataType.Date:
                        propertyType = typeof(DateTime);
                        break;

                    case DataType.Text:
                        propertyType = typeof(string);
                        break;
                }

                return propertyType;
            }
        }

        /// <summary>
        /// Gets a value indicating whether is numeric type
        /// </summary>
        public bool IsNumericType
        {
            get
            {
                // Length counts as numeric here even though the DataType setter gives it zero
                // decimal places.
                return this._dataType == DataType.Currency
                    || this._dataType == DataType.Length
                    || this._dataType == DataType.Percentage
                    || this._dataType == DataType.Numeric;
            }
        } 

        /// <summary>
        /// Gets the field name to be used inside the connector
        /// </summary>
        public string FieldName
        {
            get
            {
                // An alias that is null or empty falls back to the expression. For example, alias
                // "" with expression "A+B" gives "A+B".
                if (!string.IsNullOrEmpty(this._alias))
                {
                    return this._alias;
                }

                return this._expression;
            }
        }

        /// <summary>
        /// Gets a value indicating whether data type is currency
        /// </summary>
        public bool IsCurrency
        {
            get
            {
                return this._dataType == DataType.Currency;
            }
        }

        /// <summary>
        /// Gets a value indicating whether data type is percentage
        /// </summary>
        public bool IsPercentage
        {
            get
            {
                return this._dataType == DataType.Percentage;
            }
        }

        /// <summary>
        /// Gets a value indicating whether data type is length
        /// </summary>
        public bool IsLength
        {
            get
            {
                return this._dataType == DataType.Length;
            }
        }

        /// <summary>
        /// Gets a value indicating whether data type is numeric
        /// </summary>
        public bool IsNumeric
        {
            get
            {
                return this._dataType == DataType.Numeric;
            }
        }

        /// <summary>
        /// Gets a value indicating whether data type is boolean
        /// </summary>
        public bool IsBool
        {
            get
            {
                return this._dataType == DataType.Boolean;
            }
        }

        /// <summary>
        /// Gets a value indicating whether data type is date
        /// </summary>
        public bool IsDate
        {
            get
            {
                return this._dataType == DataType.Date;
            }
        }

        /// <summary>
        /// Gets a value indicating whether data type is time
        /// </summary>
        public bool IsTime
        {
            get
            {
                // Calculated values never report a time type. Only the Date flag covers date
                // values.
                return false;
            }
        }
        #endregion

        #region PropertyMethods

        /// <summary>
        /// Gets Businness Object Id of the property 
        /// </summary>
        public Guid BusinessObjectMetadataId
        {
            get
            {
                // This field is never assigned in this class, so the value is always Guid.Empty.
                return this._businessObjectMetadataId;
            }
        }

        /// <summary>
        /// To Determine whether the other object is same as this instance.
        /// </summary>
        /// <param name="other">
        /// The other object.
        /// </param>
        /// <param name="includeDynamicBusinessObjectType">
        /// A value which represents the dynamic business object type.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/> instance.
        /// </returns>
        public bool IsSame(IPropertyMetadata other, bool includeDynamicBusinessObjectType = false)
        {
            // Only another CalculatedValue can match. Any other IPropertyMetadata, or null,
            // returns false.
            if (other != null && other is CalculatedValue)
            {
                // Identity is expression, alias and data type. Id, query id, decimal places and
                // selection state are ignored, and the string comparison is ordinal.
                return (this.Expression.Equals(((CalculatedValue)other).Expression) && string.Equals(this.Alias, ((CalculatedValue)other).Alias)) && this.DataType.Equals(((CalculatedValue)other).DataType);
            }

            return false;
        }
        #endregion PropertyMethods
    }
}
