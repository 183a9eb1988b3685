/*
 * XML-serializable settings for one validated member: its name, whether empty input passes, an
 * optional symbol to strip before rules run, and its groups of rules. The owning ValidationObject
 * is linked only in memory, and RuleBase reads these settings through its group.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace LormeNix.Foundation.UI.Validation.Configuration
{
    [Serializable]
    public class Property : ICloneable
    {
        #region Private Data

        private string _name;
        private bool _isNullable;
        private string _excludeSymbol;

        /// <summary>
        /// Ignored by XmlSerializer, so after loading it stays null until code assigns it;
        /// RuleBase.Path and RulesPath read the owner's name through it.
        /// </summary>
        [XmlIgnore] private ValidationObject _validationObject;

        #endregion Private Data

        #region Public Properties
        /// <summary>
        /// Either a literal symbol or "CurrentCurrencySymbol" / "CurrentPercentSymbol", which
        /// RuleBase reads as the symbol of the culture it validates with.
        /// </summary>
        [XmlAttribute]
        public string ExcludeSymbol
        {
            get { return _excludeSymbol; }
            set { _excludeSymbol = value; }
        }

        [XmlAttribute]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        [XmlAttribute]
        public bool IsNullable
        {
            get { return _isNullable; }
            set { _isNullable = value; }
        }

        [XmlArrayItem(typeof(RuleGroup))]
        public List<RuleGroup> RuleGroups
        {
            // Getter only: XmlSerializer fills this list in place by adding to it, which relies on
            // the field initializer having created it.
            get { return _ruleGroups; }
        }

        [XmlIgnore]
        public ValidationObject ValidationObject
        {
            get { return _validationObject; }
            set { _validationObject = value; }
        }

        #endregion Public Properties

        #region Public Methods

        public object Clone()
        {
            // Shallow copy: the clone shares the same RuleGroups list and ValidationObject
            // reference with the original.
            return MemberwiseClone();
        }

        #endregion Public Methods

        #region Private Data

        private List<RuleGroup> _ruleGroups = new List<RuleGroup>();

        #endregion Private Data
    }
}
