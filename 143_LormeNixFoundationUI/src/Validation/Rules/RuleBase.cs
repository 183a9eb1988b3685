/*
 * Base for configurable WPF validation rules that are loaded from XML and placed under a
 * RuleGroup. Validate lets empty input through for nullable properties, skips inactive rules,
 * strips the configured symbol from string input and then calls the subclass's DoValidate. The
 * result is stored in IsValid and passed to Context when one is set. Message texts come from
 * resource ids, and subclasses can supply default ids; helpers convert input to double and follow
 * dotted property paths.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;

using LormeNix.Foundation.ResourceManagement;
using LormeNix.Foundation.UI.Validation.Configuration;
using LormeNix.Foundation.Utilities;

namespace LormeNix.Foundation.UI.Validation.Rules
{
    [Serializable]
    public abstract class RuleBase : ValidationRule, ICloneable
    {
        #region Private Data

        /// <summary>
        /// Ids set explicitly; when null or empty, the getters fall back to the subclass defaults.
        /// </summary>
        private string _messageId;
        private string _formattedMessageId;
        private string _name;
        /// <summary>
        /// Rules start active, and IsValid stays true until a validation says otherwise.
        /// </summary>
        private bool _isActive = true;
        private bool _isDynamicallyAdded;

        /// <summary>
        /// Runtime state that is not stored in XML.
        /// </summary>
        [XmlIgnore] private object _dataItem;
        [XmlIgnore] private bool _isValid = true;
        [XmlIgnore] private IValidatorContext _context;
        [XmlIgnore] private RuleGroup _group;
        [XmlIgnore] private string _messageHeader;
        [XmlIgnore] private string[] _formattedMessageParameters;

        #endregion Private Data

        /// <summary>
        /// By default the rule checks the raw proposed value and does not run when the target is
        /// updated.
        /// </summary>
        public RuleBase() : this(ValidationStep.RawProposedValue, false) { }

        public RuleBase(ValidationStep step, bool validatesOnTargetUpdated) : base(step, validatesOnTargetUpdated)
        {
            Step = step;
        }

        #region Public Properties

        [XmlAttribute]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        [XmlAttribute]
        public bool IsActive
        {
            get { return _isActive; }
            set { _isActive = value; }
        }

        [XmlAttribute]
        public string FormattedMessageId
        {
            get
            {
                // A null or empty stored id counts as unset, so GetDefaultFormattedMessageId
                // decides.
                if (!string.IsNullOrEmpty(_formattedMessageId))
                {
                    return _formattedMessageId;
                }

                return GetDefaultFormattedMessageId();
            }
            set { _formattedMessageId = value; }
        }

        [XmlIgnore]
        public string[] FormattedMessageParameters
        {
            get { return _formattedMessageParameters; }
            set { _formattedMessageParameters = value; }
        }

        [XmlAttribute]
        public string MessageId
        {
            get
            {
                if (!string.IsNullOrEmpty(_messageId))
                {
                    return _messageId;
                }

                return GetDefaultMessageId();
            }
            set { _messageId = value; }
        }

        /// <summary>
        /// Wraps the base ValidationStep so the step can be read and written as an XML attribute.
        /// </summary>
        [XmlAttribute]
        public ValidationStep Step
        {
            get { return ValidationStep; }
            set { ValidationStep = value; }
        }

        [XmlIgnore]
        public virtual object DataItem
        {
            get { return _dataItem; }
            internal set { _dataItem = value; }
        }

        [XmlIgnore]
        public virtual IValidatorContext Context
        {
            get { return _context; }
            set { _context = value; }
        }

        [XmlIgnore]
        public string Message
        {
            // Looks up the text for MessageId in GlobalResources on each read, so it follows
            // whatever id the getter returns, including a subclass default.
            get { return GlobalResources.GetString(MessageId); }
        }

        [XmlIgnore]
        public bool IsValid
        {
            get { return _isValid; }
            set { _isValid = value; }
        }

        [XmlIgnore]
        public string Path
        {
            get
            {
                // For object "Customer", property "Age" and group "Adult" this gives
                // "Customer.Age.Adult"; with a null or empty group name it gives "Customer.Age".
                // Group, its Property and its ValidationObject must all be set.
                if (string.IsNullOrEmpty(Group.Name))
                {
                    return $"{Group.Property.ValidationObject.Name}.{Group.Property.Name}";
                }

                return $"{Group.Property.ValidationObject.Name}.{Group.Property.Name}.{Group.Name}";
            }
        }

        [XmlIgnore]
        public string RulesPath
        {
            // Only the object and property names, whatever the group name.
            get { return $"{Group.Property.ValidationObject.Name}.{Group.Property.Name}"; }
        }

        [XmlIgnore]
        public virtual RuleGroup Group
        {
            get { return _group; }
            set { _group = value; }
        }

        /// <summary>
        /// Gets or sets the rule item header.
        /// </summary>
        /// <value>
        /// The rule item header.
        /// </value>
        [XmlIgnore]
        public string MessageHeader
        {
            get { return _messageHeader; }
            set { _messageHeader = value; }
        }

        [XmlIgnore]
        internal bool IsDynamicallyAdded
        {
            get { return _isDynamicallyAdded; }
            set { _isDynamicallyAdded = value; }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Subclasses do the actual check here; the value has already had the symbol removed, and
        /// this is never called for empty input on a nullable property.
        /// </summary>
        public abstract ValidationResult DoValidate(object value, CultureInfo cultureInfo);

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            ValidationResult result = null;

            // Precondition: Group and Group.Property must be set. For a nullable property, null or
            // an empty string passes without calling DoValidate, even when the rule is active; a
            // whitespace-only string is still validated.
            if (Group.Property.IsNullable && (value == null || (value is string && string.IsNullOrEmpty(value as string))))
            {
                result = ValidationResult.ValidResult;
            }
            else
            {
                if (IsActive)
                {
                    // The symbol is removed first, so a rule sees "12" rather than "$12".
                    result = DoValidate(ExcludeSymbol(value, cultureInfo), cultureInfo);
                }
                else
                {
                    result = ValidationResult.ValidResult;
                }
            }

            // Set on every path, so a skipped or nullable pass resets IsValid to true.
            IsValid = result.IsValid;

            // Context is optional; when it is set, it receives every result, valid ones included.
            if (Context != null)
            {
                Context.UpdateErrors(this, result);
            }

            return result;
        }

        /// <summary>
        /// The default ids are empty; subclasses override these to give a message id when none is
        /// configured.
        /// </summary>
        protected virtual string GetDefaultMessageId()
        {
            return string.Empty;
        }

        protected virtual string GetDefaultFormattedMessageId()
        {
            return string.Empty;
        }

        public virtual object Clone()
        {
            // Shallow copy: Group, Context, DataItem and the parameters array are shared with the
            // original.
            return MemberwiseClone();
        }

        #endregion Public Methods

        #region Protected Methods

        protected double ToDouble(object obj)
        {
            if (obj == null)
            {
                return double.NaN;
            }

            double doubleValue = double.NaN;
            if (obj.GetType().Equals(typeof(string)) || obj.GetType().Equals(typeof(DateTime)))
            {
                var value = obj.ToString();

                if (!double.TryParse(value, out doubleValue))
                {
                    DateTime dateValue;

                    if (DateTime.TryParse(value, out dateValue))
                    {
                        doubleValue = Convert.ToDouble(dateValue.ToOADate());
                    }
                    else
                    {
                        doubleValue = double.NaN;
                    }
                }
            }
            else
            {
                doubleValue = Convert.ToDouble(obj);
            }

            return doubleValue;
        }

        /// <summary>
        /// Follows a dotted path one segment at a time, so "Address.City" reads Address and then
        /// City; once a step yields null, the remaining segments are skipped and null is returned,
        /// and empty segments from doubled dots are dropped.
        /// </summary>
        protected object GetPropertyValue(object obj, string propertyPath)
        {
            var currentObj = obj;
            foreach (var path in propertyPath.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (currentObj != null)
                {
                    currentObj = ReflectionHelper.GetPropertyValue(currentObj, path);
                }
            }

            return currentObj;
        }

        /// <summary>
        /// Only strings longer than one character change, and only when the first occurrence of the
        /// symbol is at the very start or ends exactly at the end. With the en-US culture,
        /// "CurrentCurrencySymbol" turns "$12" into "12" and "CurrentPercentSymbol" turns "12%"
        /// into "12", while "1$2" is left as it is.
        /// </summary>
        protected virtual object ExcludeSymbol(object value, CultureInfo cultureInfo)
        {
            var obj = value;
            if (!string.IsNullOrEmpty(Group.Property.ExcludeSymbol) && value is string)
            {
                var strVal = value as string;
                if (strVal.Length > 1)
                {
                    // The placeholder names are resolved per call with the symbol of the given
                    // culture; the shared Property keeps the placeholder.
                    var symbol = Group.Property.ExcludeSymbol;
                    if (symbol.Equals("CurrentCurrencySymbol"))
                    {
                        symbol = cultureInfo.NumberFormat.CurrencySymbol;
                    }
                    else if (symbol.Equals("CurrentPercentSymbol"))
                    {
                        symbol = cultureInfo.NumberFormat.PercentSymbol;
                    }

                    var index = strVal.IndexOf(symbol);
                    if (index == 0)
                    {
                        // The whole symbol is dropped, whatever its length.
                        obj = strVal.Substring(symbol.Length);
                    }
                    else if (index > 0 && index == strVal.Length - symbol.Length)
                    {
                        obj = strVal.Substring(0, index);
                    }
                }
            }

            return obj;
        }

        /// <summary>
        /// Uses == on object operands, which compares references, so two separately boxed 5s count
        /// as different unless a subclass overrides this.
        /// </summary>
        public virtual bool HasSameValue(object value1, object value2)
        {
            return value1 == value2;
        }

        #endregion Protected Methods
    }

    /// <summary>
    /// A rule that accepts any value; through Validate its result is always valid once Group is
    /// set.
    /// </summary>
    internal sealed class ValidRule : RuleBase
    {
        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            return ValidationResult.ValidResult;
        }
    }
}
