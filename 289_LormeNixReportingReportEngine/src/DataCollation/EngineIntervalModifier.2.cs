/*
 * Holds one integer setting, starting at 5, for a node modifier stored as an IntervalModifier
 * element. The XML constructor runs the default constructor first, so a missing Interval element
 * leaves 5 in place. The base DeserialiseContent then walks the child elements and calls the
 * TryParseElement override here, which hands ModifierId and any other name to the base. Equals
 * needs the same id and interval, while IsFunctionallyEquivalent ignores the id.
 */
using System;
using System.Xml;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.ReportEngine.DataCollation
{
    public class EngineIntervalModifier: EngineNodeModifier, IIntervalModifier
    {
        private int _interval;

        public int Interval
        {
            get { return _interval; }
            set
            {
                // Only a real change raises PropertyChanged, so assigning the same value is
                // silent.
                if (_interval != value)
                {
                    _interval = value;
                    OnPropertyChanged("Interval");
                }
            }
        }

        protected override string RootElementName
        {
            get { return "IntervalModifier"; }
        }

        public EngineIntervalModifier()
        {
            _interval = 5;
        }

        public EngineIntervalModifier(XmlNode node)
            : this()
        {
            DeserialiseContent(node);
        }

        public override bool Equals(object obj)
        {
            var rhs = obj as EngineIntervalModifier;

            return rhs != null && _interval == rhs._interval && base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode() ^ _interval.GetHashCode();
        }

        protected override void WriteContent(XmlWriter writer)
        {
            base.WriteContent(writer);

            // The default passed here is 5, the same as the constructor's starting value.
            XmlHelper.Serialise(writer, "Interval", _interval, 5);
        }

        protected override bool TryParseElement(XmlNode node)
        {
            if (node.Name == "Interval")
            {
                XmlHelper.Deserialise(node, "Interval", Int32.TryParse, ref _interval);
            }
            else
            {
                return base.TryParseElement(node);
            }

            return true;
        }

        public override bool IsFunctionallyEquivalent(EngineNodeModifier modifier)
        {
            var rhs = modifier as EngineIntervalModifier;

            return rhs != null && _interval == rhs._interval && base.IsFunctionallyEquivalent(modifier);
        }
    }
}
