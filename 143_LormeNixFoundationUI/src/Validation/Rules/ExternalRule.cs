/*
 * Wraps a rule whose concrete type is named in RuleType and created by reflection when the wrapper
 * is cloned. Context, Group and DataItem set on the wrapper are forwarded to that inner instance
 * once it exists, and DoValidate simply delegates to it. Validate adds the wrapper's own gating:
 * inactive rules, and saving-time rules during automatic validation, pass without running the
 * inner rule. After a failure, the inner rule's message ids are copied up so the wrapper reports
 * them.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using ValidationType = LormeNix.Foundation.UI.Validation.ValidationType;

namespace LormeNix.Foundation.UI.Validation.Rules
{
    [Serializable]
    public class ExternalRule : RuleBase
    {
        public ExternalRule()
        {
        }

        /// <summary>
        /// Resolved with Type.GetType in Clone, so a type outside the calling assembly or mscorlib
        /// needs an assembly-qualified name.
        /// </summary>
        private string _ruleType;
        /// <summary>
        /// Defaults to SavingTime, which makes the rule skip automatic validation passes unless
        /// configured otherwise.
        /// </summary>
        private ValidationType _validationType = ValidationType.SavingTime;

        /// <summary>
        /// Created only by Clone; Validate and DoValidate dereference it, so validation is expected
        /// to run on a cloned instance.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        private RuleBase _ruleInstance;
        [System.Xml.Serialization.XmlIgnore]
        private object _oldValue;

        [System.Xml.Serialization.XmlAttribute]
        public string RuleType
        {
            get
            {
                return _ruleType;
            }
            set
            {
                _ruleType = value;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public override LormeNix.Foundation.UI.Validation.IValidatorContext Context
        {
            get
            {
                return base.Context;
            }
            // A value assigned before Clone creates the inner rule stays only on the wrapper;
            // Group and DataItem behave the same way.
            set
            {
                base.Context = value;
                if (_ruleInstance != null)
                {
                    _ruleInstance.Context = value;
                }
            }
        }

        [System.Xml.Serialization.XmlAttribute]
        public ValidationType ValidationType
        {
            get
            {
                return _validationType;
            }
            set
            {
                _validationType = value;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public override LormeNix.Foundation.UI.Validation.Configuration.RuleGroup Group
        {
            get
            {
                return base.Group;
            }
            set
            {
                base.Group = value;

                if (_ruleInstance != null)
                {
                    _ruleInstance.Group = value;
                }
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public override object DataItem
        {
            get
            {
                return base.DataItem;
            }
            internal set
            {
                base.DataItem = value;

                if (_ruleInstance != null)
                {
                    _ruleInstance.DataItem = value;
                }
            }
        }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            ValidationResult result = null;
            // inactive rules will be skipped, and considered as "valid".
            if (!IsActive)
            {
                result = ValidationResult.ValidResult;
            }
            else if (this.ValidationType == ValidationType.SavingTime && Context?.CurrentValidationType == ValidationType.Auto)
            {
                // SavingTime rules count as valid while the context runs an Auto pass; with a null
                // Context this shortcut is not taken and the inner rule runs.
                result = ValidationResult.ValidResult;
            }
            else
            {
                result = DoValidate(value, cultureInfo);
            }

            // Errors are reported for every outcome, including skipped rules, which report a valid
            // result.
            Context?.UpdateErrors(this, result);

            _oldValue = value;
            this.IsValid = result.IsValid;

            if (!IsValid)
            {
                if (!string.IsNullOrEmpty(_ruleInstance.MessageId))
                {
                    this.MessageId = _ruleInstance.MessageId;
                }

                if (!string.IsNullOrEmpty(_ruleInstance.FormattedMessageId))
                {
                    this.FormattedMessageId = _ruleInstance.FormattedMessageId;
                }

                // Parameters are copied only when a formatted message id is present after the copy
                // above, whether it came from the inner rule or was already set on the wrapper.
                if (!string.IsNullOrEmpty(this.FormattedMessageId))
                {
                    this.FormattedMessageParameters = _ruleInstance.FormattedMessageParameters;
                }
            }


            return result;
        }

        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            return _ruleInstance.DoValidate(value, cultureInfo);
        }

        public override object Clone()
        {
            // The base clone carries the configured settings; each clone then creates its own
            // inner rule, so two clones do not share one instance.
            ExternalRule rule = base.Clone() as ExternalRule;

            Type ruleType = Type.GetType(_ruleType);
            if (ruleType == null)
            {
                throw new TypeLoadException(string.Format("Could not load type '{0}' to create an ExternalRule.", _ruleType));
            }

            rule._ruleInstance = Activator.CreateInstance(ruleType) as RuleBase;
            // The inner rule starts with the wrapper's message ids, so ids configured on the
            // wrapper travel to the rule that actually runs.
            rule._ruleInstance.MessageId = this.MessageId;
            rule._ruleInstance.FormattedMessageId = this.FormattedMessageId;

            return rule;
        }
    }
}
