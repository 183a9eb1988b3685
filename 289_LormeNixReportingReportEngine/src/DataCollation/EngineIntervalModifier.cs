/*
 * Holds an interval number and an always-include-last flag for a collation node and carries them
 * through XML and comparison. The constructor sets the interval to 1, which is also the default
 * passed when writing. The XML constructor applies that default before parsing.
 */
using System;
using System.Xml;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.ReportEngine.DataCollation
{
    public class EngineIntervalModifier : EngineNodeModifier, IIntervalModifier
    {
        private int _intervalNumber;
        private bool _alwaysIncludeLast;
        
        #region Public properties
        public int IntervalNumber
        {
            get { return _intervalNumber; }

            // Any int is stored, including zero or negative values, because no range is checked;
            // the notification fires only on a change.
            set
            {
                if (_intervalNumber != value)
                {
                    _intervalNumber = value;
                    OnPropertyChanged("IntervalNumber");
                }
            }
        }
        
        public bool AlwaysIncludeLast
        {
            get { return _alwaysIncludeLast; }

            set
            {
                if (_alwaysIncludeLast != value)
                {
                    _alwaysIncludeLast = value;
                    OnPropertyChanged("AlwaysIncludeLast");
                }
            }
        }
        #endregion Public properties

        #region Serialization members

        protected override string RootElementName { get { return "IntervalModifier"; } }

        /// <summary>
        /// Basic constructor.
        /// </summary>
        public EngineIntervalModifier()
        {
            // _alwaysIncludeLast keeps its false field default, so only the interval needs an
            // explicit starting value.
            _intervalNumber = 1;
        }

        /// <summary>
        /// Constructor deserialising from xml
        /// </summary>
        /// <param name="node">XmlNode which contains the definition of the EngineNodeModifier</param>
        public EngineIntervalModifier(XmlNode node)
            : this()
        {
            // Runs after this(), so IntervalNumber stays 1 unless the node holds an IntervalNumber
            // element.
            DeserialiseContent(node);
        }

        #endregion Serialization members
    
 #region Equality overrides

        public override bool Equals(object obj)
        {
            EngineIntervalModifier modifier = obj as EngineIntervalModifier;
            return modifier != null && base.Equals(obj) && _intervalNumber == modifier._intervalNumber && _alwaysIncludeLast == modifier._alwaysIncludeLast;
        }

        public override int GetHashCode()
        {
            // XOR lets different states share a hash; for example, interval 3 with the flag true
            // gives 3 ^ 1 = 2, the same as interval 2 with the flag false, while Equals still
            // tells them apart.
            return base.GetHashCode() ^ _intervalNumber.GetHashCode() ^ _alwaysIncludeLast.GetHashCode();
        }

        #endregion Equality overrides

 protected override void WriteContent(XmlWriter writer)
        {
            base.WriteContent(writer);

            // The defaults passed here, 1 and false, match the values a newly constructed modifier
            // starts with.
            XmlHelper.Serialise(writer, "IntervalNumber", _intervalNumber, 1);
            XmlHelper.Serialise(writer, "AlwaysIncludeLast", _alwaysIncludeLast, false);
        }

        protected override bool TryParseElement(XmlNode node)
        {
            // Returns true for the two known elements; any other element goes to the base class,
            // and its answer is returned.
            switch (node.Name)
            {
                case "IntervalNumber":
                    {
                        XmlHelper.Deserialise(node, "IntervalNumber", int.TryParse, ref _intervalNumber);
                    }
                    break;

                case "AlwaysIncludeLast":
                    {
                        XmlHelper.Deserialise(node, "AlwaysIncludeLast", bool.TryParse, ref _alwaysIncludeLast);
                    }
                    break;

                default:
                    return base.TryParseElement(node);
            }

            return true;
        }

        public override bool IsFunctionallyEquivalent(EngineNodeModifier modifier)
        {
            EngineIntervalModifier intervalModifier = modifier as EngineIntervalModifier;
            // Checks the same two fields as Equals but chains to base.IsFunctionallyEquivalent
            // instead of base.Equals.
            return intervalModifier != null
                && _intervalNumber == intervalModifier._intervalNumber
                && _alwaysIncludeLast == intervalModifier._alwaysIncludeLast
                && base.IsFunctionallyEquivalent(modifier);
        }
    }
}
