/*
 * Holds one material property's value as trimmed text, normalised to the type of its linked
 * MaterialProperty, together with a consumer-modifiable flag and an optional formula link. Every
 * write to Value goes through FormatValueAccordingToType. Assigning MaterialProperty re-runs that
 * formatting on the stored text, so a value set before its property is known is normalised once
 * the property arrives. DataValue reads the stored text back as a Single only for numeric
 * properties. The Formula setter keeps FormulaId in step with the assigned formula.
 */
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Infrastructure.Entity;
using LormeNix.MaterialManagement.BusinessInterfaces;
using System;
using System.Data.SqlTypes;
using System.Globalization;

namespace LormeNix.MaterialManagement.BusinessEntities
{
    [Serializable]
    public class MaterialPropertyValue : BaseEntity, IMaterialPropertyValue
    {
        #region Constructor

        public MaterialPropertyValue()
            : base()
        {
        }

        public MaterialPropertyValue(Guid propertyId, string value)
            : base()
        {
            _propertyId = propertyId;
            this.Value = value;
        }

        /// <summary>
        /// The chained constructor sets Value while the property is still null, so the text is only
        /// trimmed there; assigning MaterialProperty afterwards formats it for the property's type.
        /// </summary>
        public MaterialPropertyValue(MaterialProperty property, string value)
            : this(property.Id, value)
        {
            this.MaterialProperty = property;
        }

        public MaterialPropertyValue(MaterialProperty property, String value, bool isConsumerModifiable, Guid? formulaId)
            : this(property, value)
        {
            this.IsConsumerModifiable = isConsumerModifiable;
            this.FormulaId = formulaId;
        }

        /// <summary>
        /// These fields are assigned directly, so no change notification is raised for them. Value
        /// still goes through its setter but, with no property linked yet, it is only trimmed.
        /// </summary>
        public MaterialPropertyValue(Guid id, Guid propertyId, bool isConsumerModifiable, string value, Guid? formulaId, SqlBinary timeStamp)
            : base(id, null)
        {
            _propertyId = propertyId;
            _isConsumerModifiable = isConsumerModifiable;
            this.Value = value;
            _formulaId = formulaId;
            this.TimeStamp = timeStamp;
        }

        public MaterialPropertyValue(Guid id, Guid propertyId, String value) : this(id, propertyId, false, value, null, null) { }

        #endregion
        #region Properties
        private Guid _propertyId;
        public Guid PropertyId
        {
            get { return _propertyId; }
            set { Set(ref _propertyId, value); }
        }

        private MaterialProperty _property;
        public MaterialProperty MaterialProperty
        {
            get { return _property; }
            // Only when the property actually changes is the stored text re-formatted and passed
            // back through the Value setter, which can then raise the DataValue notification.
            set { if (Set(ref _property, value)) { Value = FormatValueAccordingToType(_value); } }
        }

        IMaterialProperty IMaterialPropertyValue.MaterialProperty
        {
            get { return _property; }
        }

        private String _value = string.Empty;
        public String Value
        {
            get { return _value; }
            // Null becomes an empty string and surrounding blanks are removed before formatting.
            // DataValue is announced only when the formatted text differs from the stored text;
            // for example " 12 " is stored as "12" for a numeric property.
            set { String formattedValue = FormatValueAccordingToType(value == null ? string.Empty : value.Trim());   if (Set(ref _value, formattedValue)) { this.OnPropertyChanged("DataValue"); } }
        }

        private Boolean _isConsumerModifiable;
        public Boolean IsConsumerModifiable
        {
            get { return _isConsumerModifiable; }
            set { Set(ref _isConsumerModifiable, value); }
        }

        private Guid? _formulaId = null;
        public Guid? FormulaId
        {
            get { return _formulaId; }
            set { Set(ref _formulaId, value); }
        }

        [Associate("_formulaId")]
        private Formula _formula = null;

        public Single DataValue
        {
            get
            {
                if (_property != null && _property.DataType == DataType.Numeric && !string.IsNullOrEmpty(_value))
                {
                    // Parsing uses the invariant culture, so the stored text must use a dot as its
                    // decimal separator. Text that is not a number throws here.
                    return Single.Parse(_value, System.Globalization.CultureInfo.InvariantCulture);
                }
                // A non-numeric property, an unlinked property and empty text all read as 0.
                return 0;
            }
        }

        private Boolean _isStandard;
        public Boolean IsStandard
        {
            get { return _isStandard; }
            set
            {
                Set(ref _isStandard, value);
            }
        }

        public Formula Formula
        {
            get { return _formula; }
            // FormulaId follows the formula: a null formula clears it, otherwise it takes the
            // formula's Id.
            set { if (Set(ref _formula, value)) { FormulaId = this._formula == null ? (Guid?)null : _formula.Id; } }
        }

        #endregion

        public override object Clone()
        {
            // MemberwiseClone makes a shallow copy, so the clone shares the same MaterialProperty
            // and Formula instances.
            return this.MemberwiseClone();
        }

        #region Private Methods

        private string FormatValueAccordingToType(string value)
        {
            if (_property != null)
            {
                if (_property.EnumType != null)
                {
                    try
                    {
                        // Empty text is parsed as "0". A member name or number becomes its integer
                        // text, and any parse or cast failure yields an empty string.
                        return ((Int32)Enum.Parse(_property.EnumType, (!string.IsNullOrEmpty(value)) ? (value) : "0")).ToString();
                    }
                    catch { return string.Empty; }
                }
                else if (string.IsNullOrEmpty(value))
                {
                    // Reached only for empty text on a non-enum property. Numeric properties get
                    // "0", dates get the default DateTime rendered with the current culture, and
                    // any other type stays empty.
                    switch (_property.DataType)
                    {
                        case DataType.Numeric:
                            return 0.ToString();
                        case DataType.Date:
                            return default(DateTime).ToString();
                        default:
                            break;
                    }
                }
            }

            // Without a linked property, or with non-empty text on a non-enum property, the text
            // is returned unchanged.
            return value;
        }

        #endregion
    }
}
