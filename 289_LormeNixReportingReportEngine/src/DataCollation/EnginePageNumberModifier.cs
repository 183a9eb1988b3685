/*
 * Carries one starting page number, starting at 1, for a node modifier stored as a
 * PageNumberModifier element. The XML constructor runs the default constructor first, so the value
 * stays 1 unless a StartPageNumber child is present. The base DeserialiseContent drives the
 * TryParseElement override, which hands ModifierId and any other name to the base. Equals requires
 * the same id and number, while IsFunctionallyEquivalent requires only the same type and number.
 */
using System;
using System.Xml;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.ReportEngine.DataCollation
{
    public class EnginePageNumberModifier : EngineNodeModifier, IPageNumberModifier
    {
        private int _startPageNumber;

        public int StartPageNumber
        {
            get { return _startPageNumber; }
            set
            {
                // Raises PropertyChanged only when the value actually changes.
                if (_startPageNumber != value)
                {
                    _startPageNumber = value;
                    OnPropertyChanged("StartPageNumber");
                }
            }
        }

        protected override string RootElementName
        {
            get { return "PageNumberModifier"; }
        }

        public EnginePageNumberModifier()
        {
            _startPageNumber = 1;
        }

        public EnginePageNumberModifier(XmlNode node)
            : this()
        {
            DeserialiseContent(node);
        }

        public override bool Equals(object obj)
        {
            var rhs = obj as EnginePageNumberModifier;

            return rhs != null && _startPageNumber == rhs._startPageNumber && base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode() ^ _startPageNumber.GetHashCode();
        }

        protected override void WriteContent(XmlWriter writer)
        {
            base.WriteContent(writer);

            // The default passed here matches the constructor's starting value of 1.
            XmlHelper.Serialise(writer, "StartPageNumber", _startPageNumber, 1);
        }

        protected override bool TryParseElement(XmlNode node)
        {
            if (node.Name == "StartPageNumber")
            {
                XmlHelper.Deserialise(node, "StartPageNumber", Int32.TryParse, ref _startPageNumber);
            }
            else
            {
                return base.TryParseElement(node);
            }

            return true;
        }

        public override bool IsFunctionallyEquivalent(EngineNodeModifier modifier)
        {
            var rhs = modifier as EnginePageNumberModifier;

            return rhs != null && _startPageNumber == rhs._startPageNumber && base.IsFunctionallyEquivalent(modifier);
        }
    }
}
