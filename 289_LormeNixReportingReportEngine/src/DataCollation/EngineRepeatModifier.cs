/*
 * Holds three repeat settings for a node modifier stored as a RepeatModifier element: a repeat
 * count starting at 1, a keep-page-numbers flag starting false and a reuse-artifacts flag starting
 * true. The XML constructor sets these defaults first, so absent child elements keep them. The
 * TryParseElement override fills whichever settings are present and delegates ModifierId to the
 * base. Equals needs the same id and all three settings, while IsFunctionallyEquivalent needs only
 * the same type and settings.
 */
using System;
using System.Xml;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.ReportEngine.DataCollation
{
    public class EngineRepeatModifier : EngineNodeModifier, IRepeatModifier
    {
        private int _repeatTimes;
        private bool _keepPageNumbers;
        private bool _reuseArtifacts;

        public int RepeatTimes
        {
            get { return _repeatTimes; }
            set
            {
                if (_repeatTimes != value)
                {
                    _repeatTimes = value;
                    OnPropertyChanged("RepeatTimes");
                }
            }
        }

        public bool KeepPageNumbers
        {
            get { return _keepPageNumbers; }
            set
            {
                if (_keepPageNumbers != value)
                {
                    _keepPageNumbers = value;
                    OnPropertyChanged("KeepPageNumbers");
                }
            }
        }

        public bool ReuseArtifacts
        {
            get { return _reuseArtifacts; }
            set
            {
                if (_reuseArtifacts != value)
                {
                    _reuseArtifacts = value;
                    OnPropertyChanged("ReuseArtifacts");
                }
            }
        }

        protected override string RootElementName
        {
            get { return "RepeatModifier"; }
        }

        /// <summary>
        /// These defaults match the values passed to XmlHelper.Serialise in WriteContent.
        /// </summary>
        public EngineRepeatModifier()
        {
            _repeatTimes = 1;
            _keepPageNumbers = false;
            _reuseArtifacts = true;
        }

        public EngineRepeatModifier(XmlNode node)
            : this()
        {
            DeserialiseContent(node);
        }

        /// <summary>
        /// The base compares ids first; the cast then rejects other modifier types that share the
        /// id.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (base.Equals(obj))
            {
                var rhs = obj as EngineRepeatModifier;

                return rhs != null
                    && _repeatTimes == rhs._repeatTimes
                    && _keepPageNumbers == rhs._keepPageNumbers
                    && _reuseArtifacts == rhs._reuseArtifacts;
            }

            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode()
                ^ _repeatTimes.GetHashCode()
                ^ _keepPageNumbers.GetHashCode()
                ^ _reuseArtifacts.GetHashCode();
        }

        protected override void WriteContent(XmlWriter writer)
        {
            base.WriteContent(writer);

            XmlHelper.Serialise(writer, "RepeatTimes", _repeatTimes, 1);
            XmlHelper.Serialise(writer, "KeepPageNumbers", _keepPageNumbers, false);
            // The element is spelled ReuseArtefacts, unlike the field, and TryParseElement matches
            // the same spelling, so changing either side alone would stop the flag from loading.
            XmlHelper.Serialise(writer, "ReuseArtefacts", _reuseArtifacts, true);
        }

        /// <summary>
        /// An element named after the field spelling would fall to the base, return false and be
        /// ignored.
        /// </summary>
        protected override bool TryParseElement(XmlNode node)
        {
            switch (node.Name)
            {
                case "RepeatTimes":
                    XmlHelper.Deserialise(node, "RepeatTimes", Int32.TryParse, ref _repeatTimes);
                    break;

                case "KeepPageNumbers":
                    XmlHelper.Deserialise(node, "KeepPageNumbers", Boolean.TryParse, ref _keepPageNumbers);
                    break;

                case "ReuseArtefacts":
                    XmlHelper.Deserialise(node, "ReuseArtefacts", Boolean.TryParse, ref _reuseArtifacts);
                    break;

                default:
                    return base.TryParseElement(node);
            }

            return true;
        }

        public override bool IsFunctionallyEquivalent(EngineNodeModifier modifier)
        {
            var rhs = modifier as EngineRepeatModifier;

            return rhs != null && _repeatTimes == rhs._repeatTimes
                && _keepPageNumbers == rhs._keepPageNumbers && _reuseArtifacts == rhs._reuseArtifacts
                && base.IsFunctionallyEquivalent(modifier);
        }
    }
}
