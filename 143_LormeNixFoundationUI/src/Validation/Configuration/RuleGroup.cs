/*
 * Named set of rules under a Property, serialized to XML so that each rule's element name selects
 * its concrete type; the owning Property is linked only in memory.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LormeNix.Foundation.UI.Validation.Rules;

namespace LormeNix.Foundation.UI.Validation.Configuration
{
    [Serializable]
    public class RuleGroup : ICloneable
    {
        #region Private Data

        private string _name;
        [XmlIgnore] private Property _property;

        #endregion Private Data

        #region Public Properties

        [XmlAttribute]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Inside the Rules element, &lt;Required&gt; is read as a RequiredRule, &lt;Range&gt; as a
        /// RangeRule, and so on; only these seven element names map to rule types.
        /// </summary>
        [XmlArrayItem("External",            typeof(ExternalRule))]
        [XmlArrayItem("Length",              typeof(TextLengthRule))]
        [XmlArrayItem("Range",               typeof(RangeRule))]
        [XmlArrayItem("Required",            typeof(RequiredRule))]
        [XmlArrayItem("Format",              typeof(FormatRule))]
        [XmlArrayItem("RegEx",               typeof(RegExRule))]
        [XmlArrayItem("DependencyProperty",  typeof(DependencyPropertyRule))]
        public List<RuleBase> Rules
        {
            get { return _rules; }
        }

        [XmlIgnore]
        public Property Property
        {
            // Not stored in XML; RuleBase.Validate, ExcludeSymbol and Path reach the Property
            // through it, so it must be set before validating.
            get { return _property; }
            set { _property = value; }
        }

        #endregion Public Properties

        #region Public Methods

        public object Clone()
        {
            // Shallow copy that shares the same Rules list and Property with the original.
            return MemberwiseClone();
        }

        #endregion Public Methods

        #region Private Data

        private List<RuleBase> _rules = new List<RuleBase>();

        #endregion Private Data
    }
}
