/*
 * Modifies a collation node with an interval number, defaulting to 1, and an always-include-last
 * flag, defaulting to false. Both setters raise change notification only on a real change, and XML
 * reading and writing use the same element-name constants. Equality, hashing and functional
 * equivalence extend the base versions with these two values.
 */
using LormeNix.Reporting.SystemHelper;
using System;
using System.Xml;

namespace LormeNix.Reporting.BusinessEntities.DataCollation
{
    [Serializable]
    public class IntervalModifier : NodeModifier
    {
        public const string IntervalModifierRootElementName = "IntervalModifier";
        private const string _intervalNumberElementName = "IntervalNumber";
        private const string _alwaysIncludeLastElementName = "AlwaysIncludeLast";

        #region Override Properties
        private int _intervalNumber;

        public int IntervalNumber
        {
            get { return _intervalNumber; }
            set
            {
                if (_intervalNumber != value)
                {
                    _intervalNumber = value;
                    // The element-name constant is also the property name, so the notification
                    // names the IntervalNumber property.
                    OnPropertyChanged(_intervalNumberElementName);
                }
            }
        }
        private bool _alwaysIncludeLast;

        public bool AlwaysIncludeLast
        {
            get { return _alwaysIncludeLast; }
            set
            {
                if (_alwaysIncludeLast != value)
                {
                    _alwaysIncludeLast = value;
                    OnPropertyChanged(_alwaysIncludeLastElementName);
                }
            }
        }
        #endregion

        protected override string RootElementName
        {
            get
            {
                return IntervalModifierRootElementName;
            }
        }

        #region Constructors
        public IntervalModifier()
        {
            // Set before any parsing, so XML without an IntervalNumber element keeps 1.
            _intervalNumber = 1;
        }

        public IntervalModifier(System.Xml.XmlNode node)
            : this()
        {
            // Runs after this() has set the defaults, so only elements present in the node
            // override them.
            DeserialiseContent(node);
        }
        #endregion

        public override bool Equals(object obj)
        {
            IntervalModifier rhs = obj as IntervalModifier;

            // Requires the same modifier id through base.Equals as well as matching interval
            // settings.
            return rhs != null
                && (base.Equals(obj))
                && _intervalNumber == rhs._intervalNumber
                && _alwaysIncludeLast == rhs._alwaysIncludeLast;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode()
                ^ _intervalNumber.GetHashCode()
                ^ _alwaysIncludeLast.GetHashCode();
        }

        protected override void WriteContent(XmlWriter writer)
        {
            base.WriteContent(writer);

            // The trailing 1 and false match the constructor and field defaults.
            XmlHelper.Serialise(writer, _intervalNumberElementName, _intervalNumber, 1);
            XmlHelper.Serialise(writer, _alwaysIncludeLastElementName, _alwaysIncludeLast, false);
        }

        protected override bool TryParseElement(XmlNode node)
        {
            switch (node.Name)
            {
                case _intervalNumberElementName:
                    XmlHelper.Deserialise(node, _intervalNumberElementName, Int32.TryParse, ref _intervalNumber);
                    break;
                case _alwaysIncludeLastElementName:
                    XmlHelper.Deserialise(node, _alwaysIncludeLastElementName, Boolean.TryParse, ref _alwaysIncludeLast);
                    break;
                default:
                    // Unrecognised names fall to the base, which handles ModifierId and returns
                    // false for anything else.
                    return base.TryParseElement(node);
            }

            return true;
        }

        public override bool IsFunctionallyEquivalent(NodeModifier modifier)
        {
            IntervalModifier intervalModifier = modifier as IntervalModifier;
            
            // Leaves out the modifier id that Equals compares, so two modifiers with the same
            // interval settings are equivalent even when their ids differ.
            return intervalModifier != null
                && _intervalNumber == intervalModifier._intervalNumber
                && _alwaysIncludeLast == intervalModifier._alwaysIncludeLast
                && base.IsFunctionallyEquivalent(modifier);
        }
    }
}
