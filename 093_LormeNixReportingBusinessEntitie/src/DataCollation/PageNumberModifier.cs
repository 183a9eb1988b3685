/*
 * Modifies a collation node with a starting page number, defaulting to 1, which it reads and
 * writes as a StartPageNumber element after the base ModifierId. Equality and hashing add the
 * number to the base id check, while functional equivalence compares type and number but not the
 * id.
 */
using LormeNix.Reporting.SystemHelper;
using System;
using System.Xml;

namespace LormeNix.Reporting.BusinessEntities.DataCollation
{
    [Serializable]
    public class PageNumberModifier : NodeModifier
    {
        public const string PageNumberModifierRootElementName = "PageNumberModifier";
        private const string _startPageNumberElementName = "StartPageNumber";

        #region Override Properties

        private int _startPageNumber;

        public int StartPageNumber
        {
            get
            {
                return _startPageNumber;
            }
            set
            {
                if (_startPageNumber != value)
                {
                    _startPageNumber = value;
                    // The element-name constant doubles as the property name in the notification.
                    OnPropertyChanged(_startPageNumberElementName);
                }
            }
        }
        #endregion

        protected override string RootElementName
        {
            get
            {
                return PageNumberModifierRootElementName;
            }
        }

        #region Constructors
        public PageNumberModifier()
        {
            // Set here so a node parsed from XML without a StartPageNumber element keeps 1.
            _startPageNumber = 1;
        }

        public PageNumberModifier(XmlNode node)
            : this()
        {
            // Chains to this() first, so the default is in place before parsing overwrites it with
            // any element that is present.
            DeserialiseContent(node);
        }
        #endregion

        public override bool Equals(object obj)
        {
            PageNumberModifier rhs = obj as PageNumberModifier;

            // Compares the page number before the id check in base.Equals; a mismatch in either
            // gives false.
            return rhs != null
                && _startPageNumber == rhs._startPageNumber
                && base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode() ^ _startPageNumber.GetHashCode();
        }

        protected override void WriteContent(XmlWriter writer)
        {
            base.WriteContent(writer);

            // The trailing 1 matches the constructor default.
            XmlHelper.Serialise(writer, _startPageNumberElementName, _startPageNumber, 1);
        }

        protected override bool TryParseElement(XmlNode node)
        {
            if (node.Name == _startPageNumberElementName)
            {
                XmlHelper.Deserialise(node, _startPageNumberElementName, Int32.TryParse, ref _startPageNumber);
            }
            else
            {
                // Other elements, including ModifierId, are left to the base.
                return base.TryParseElement(node);
            }

            return true;
        }

        public override bool IsFunctionallyEquivalent(NodeModifier modifier)
        {
            PageNumberModifier pageNumberModifier = modifier as PageNumberModifier;

            return pageNumberModifier != null
                && _startPageNumber == pageNumberModifier._startPageNumber
                && base.IsFunctionallyEquivalent(modifier);
        }
    }
}
