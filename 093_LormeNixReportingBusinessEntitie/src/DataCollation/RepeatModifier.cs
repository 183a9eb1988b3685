/*
 * Holds how a node repeats (a repeat count and two flags, one for page numbers and one for
 * artefact reuse) and moves these values between the object and XML. The parameterless constructor
 * sets the defaults 1, false and true. The XmlNode constructor chains to it and then calls
 * DeserialiseContent, so any element that TryParseElement never sees keeps its default. Setters
 * raise OnPropertyChanged only when the value really changes. Equals, GetHashCode and
 * IsFunctionallyEquivalent each combine the same three fields with the base class result.
 */
using LormeNix.Reporting.SystemHelper;
using System;
using System.Xml;

namespace LormeNix.Reporting.BusinessEntities.DataCollation
{
    [Serializable]
    public class RepeatModifier : NodeModifier
    {
        public const string RepeatModifierRootElementName = "RepeatModifier";

        private const string _repeatTimesElementName = "RepeatTimes";
        private const string _keepPageNumbersElementName = "KeepPageNumbers";
        private const string _reuseArtefactsElementName = "ReuseArtefacts";

        /// <summary>
        /// Undefined, defaults to once repeat.
        /// </summary>
        private int _repeatTimes;

        /// <summary>
        /// Undefined, defaults to false
        /// </summary>
        private bool _keepPageNumbers;

        /// <summary>
        /// Undefined, defaults to true
        /// </summary>
        private bool _reuseArtifacts;

        /// <summary>
        /// Assigning the current value again raises no notification; a new value raises one named
        /// "RepeatTimes".
        /// </summary>
        public int RepeatTimes { get { return _repeatTimes; } set { if (_repeatTimes != value) { _repeatTimes = value; OnPropertyChanged(_repeatTimesElementName); } } }

        public bool KeepPageNumbers { get { return _keepPageNumbers; } set { if (_keepPageNumbers != value) { _keepPageNumbers = value; OnPropertyChanged(_keepPageNumbersElementName); } } }

        public bool ReuseArtifacts { get { return _reuseArtifacts; } set { if (_reuseArtifacts != value) { _reuseArtifacts = value; OnPropertyChanged("ReuseArtifacts"); } } }

        protected override string RootElementName { get { return RepeatModifierRootElementName; } }

        /// <summary>
        /// This constructor is only to be used for deserialisation, do not use otherwise.
        /// </summary>
        public RepeatModifier()
        {
            _repeatTimes = 1;
            _keepPageNumbers = false;
            _reuseArtifacts = true;
        }

        public RepeatModifier(XmlNode node)
            : this()
        {
            DeserialiseContent(node);
        }

        public override bool Equals(object obj)
        {
            // Check for null or different types vs. this.
            if (base.Equals(obj)) // this collates for the null and other types checks
            {
                RepeatModifier rhs = obj as RepeatModifier;

                // The rhs != null test keeps the field reads from failing should base.Equals
                // accept an object that is not a RepeatModifier.
                return
                    rhs != null &&
                    _repeatTimes == rhs._repeatTimes &&
                    _keepPageNumbers == rhs._keepPageNumbers &&
                    _reuseArtifacts == rhs._reuseArtifacts;
            }

            return false;
        }

        public override int GetHashCode()
        {
            // int hashes are the value itself and bool hashes are 1 or 0, so the defaults (1,
            // false, true) add 1 ^ 0 ^ 1 = 0 to the base hash.
            return base.GetHashCode() ^ _repeatTimes.GetHashCode() ^ _keepPageNumbers.GetHashCode() ^ _reuseArtifacts.GetHashCode();
        }

        protected override void WriteContent(XmlWriter writer)
        {
            base.WriteContent(writer);

            // The last argument of each call is the same default the parameterless constructor
            // sets for that field.
            XmlHelper.Serialise(writer, _repeatTimesElementName, _repeatTimes, 1);
            XmlHelper.Serialise(writer, _keepPageNumbersElementName, _keepPageNumbers, false);
            XmlHelper.Serialise(writer, _reuseArtefactsElementName, _reuseArtifacts, true);
        }

        protected override bool TryParseElement(XmlNode node)
        {
            switch (node.Name)
            {
                case _repeatTimesElementName:
                    {
                        // The parsed value is written into the field through ref, bypassing the
                        // property setter, so loading raises no change notifications.
                        XmlHelper.Deserialise(node, _repeatTimesElementName, int.TryParse, ref _repeatTimes);
                        break;
                    }
                case _keepPageNumbersElementName:
                    {
                        XmlHelper.Deserialise(node, _keepPageNumbersElementName, bool.TryParse, ref _keepPageNumbers);
                        break;
                    }
                case _reuseArtefactsElementName:
                    {
                        XmlHelper.Deserialise(node, _reuseArtefactsElementName, bool.TryParse, ref _reuseArtifacts);
                        break;
                    }
                default:
                    {
                        // Names not handled here go to the base class, whose result is returned;
                        // each recognised name returns true below.
                        return base.TryParseElement(node);
                    }
            }
            return true;
        }

        public override bool IsFunctionallyEquivalent(NodeModifier modifier)
        {
            RepeatModifier rhsModifier = modifier as RepeatModifier;
            // Unlike Equals, the type test comes first and the base comparison runs last.
            return (rhsModifier != null && this._repeatTimes == rhsModifier._repeatTimes && 
                this._keepPageNumbers == rhsModifier._keepPageNumbers && this._reuseArtifacts == rhsModifier._reuseArtifacts &&
                base.IsFunctionallyEquivalent(modifier));
        }

        /// <summary>
        /// Only here to ensure the default is set if _reuseArtifacts is not there on serialisation
        /// </summary>
        [System.Runtime.Serialization.OnDeserializing]
        private void EnsureReuseArtifactsSet(System.Runtime.Serialization.StreamingContext context)
        {
            // Formatter deserialisation does not run the constructors, so this callback sets true
            // before stored field values are applied; a stream without the field then keeps true.
            _reuseArtifacts = true;
        }
    }
}
