/*
 * Holds three flags that decide how a collation node is included or repeated, and carries them
 * through XML and comparison. The parameterless constructor sets the defaults. The XML constructor
 * applies those defaults and then lets DeserialiseContent overwrite whatever elements the node
 * carries. WriteContent and TryParseElement use the same three element names, so the flags
 * round-trip. Equals and IsFunctionallyEquivalent compare the same three fields and differ only in
 * which base comparison they chain to.
 */
using System;
using System.Xml;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.ReportEngine.DataCollation
{
    public class EngineDynamicModifier : EngineNodeModifier, IDynamicModifier
    {
        private bool _hasDynamicInclusion;
        private bool _hasDynamicRepeat;
        /// <summary>
        /// Starts true in the constructor, unlike the other two flags, so a new modifier includes
        /// its node until something sets this false.
        /// </summary>
        private bool _isNodeIncluded;
        #region Public properties

        /// <summary>
        /// This flag states if the include/exclude node modifier should be evaluated as
        /// part of the collation flow.
        /// </summary>
        public bool HasDynamicInclusion
        {
            get { return _hasDynamicInclusion; }

            set
            {
                // The change check stops OnPropertyChanged from firing when the same value is
                // assigned again; the other two setters follow the same pattern.
                if (_hasDynamicInclusion != value)
                {
                    _hasDynamicInclusion = value;
                    OnPropertyChanged("HasDynamicInclusion");
                }
            }
        }

        public bool HasDynamicRepeat
        {
            get
            {
                return _hasDynamicRepeat;
            }

            set
            {
                if (_hasDynamicRepeat != value)
                {
                    _hasDynamicRepeat = value;
                    OnPropertyChanged("HasDynamicRepeat");
                }
            }
        }

        /// <summary>
        /// This is the effective include/exclude state of the node.
        /// 
        /// This question is only evaluated when HasDynamicInclusion is 
        /// false, so defaults to allow users to explicitly include and 
        /// exclude flow nodes and have them executed.
        /// </summary>
        public bool IsNodeIncluded
        {
            get { return _isNodeIncluded; }

            set
            {
                if (_isNodeIncluded != value)
                {
                    _isNodeIncluded = value;
                    OnPropertyChanged("IsNodeIncluded");
                }
            }
        }
        #endregion Public properties

        #region Serialization members

        protected override string RootElementName { get { return "DynamicModifier"; } }

        /// <summary>
        /// Basic constructor.
        /// </summary>
        public EngineDynamicModifier()
        {
            _hasDynamicInclusion = false;
            _hasDynamicRepeat = false;
            // Both dynamic flags start off and the node starts included; WriteContent passes these
            // same three values as its defaults.
            _isNodeIncluded = true;
        }

        /// <summary>
        /// Constructor deserialising from xml
        /// </summary>
        /// <param name="node">XmlNode which contains the definition of the EngineNodeModifier</param>
        public EngineDynamicModifier(XmlNode node)
            : this()
        {
            // Runs after this(), so the defaults above are already in place and only elements
            // present in the node can change them.
            DeserialiseContent(node);
        }

        #endregion Serialization members

        #region Equality overrides

        public override bool Equals(object obj)
        {
            // The base comparison runs first; the type test below then rejects any object that is
            // not an EngineDynamicModifier.
            if (base.Equals(obj))
            {
                EngineDynamicModifier modifier = obj as EngineDynamicModifier;
                return modifier != null && _hasDynamicInclusion == modifier._hasDynamicInclusion && _hasDynamicRepeat == modifier._hasDynamicRepeat && _isNodeIncluded == modifier._isNodeIncluded;
            }
            else
            {
                return false;
            }
        }

        public override int GetHashCode()
        {
            // XOR of bool hashes lets distinct states collide; for example, inclusion true and
            // repeat true give 1 ^ 1 = 0 for that pair, the same as both false, while Equals still
            // tells them apart.
            return base.GetHashCode() ^ _hasDynamicInclusion.GetHashCode() ^ _hasDynamicRepeat.GetHashCode() ^ _isNodeIncluded.GetHashCode();
        }
        #endregion Equality overrides

        protected override void WriteContent(XmlWriter writer)
        {
            base.WriteContent(writer);

            // The last argument passes each flag's constructor default: false, false and then true
            // for IsNodeIncluded.
            XmlHelper.Serialise(writer, "HasDynamicInclusion", _hasDynamicInclusion, false);
            XmlHelper.Serialise(writer, "HasDynamicRepeat", _hasDynamicRepeat, false);
            XmlHelper.Serialise(writer, "IsNodeIncluded", _isNodeIncluded, true);
        }

        protected override bool TryParseElement(XmlNode node)
        {
            // Returns true when the element is one of the three flags; any other element goes to
            // the base class, and its answer is returned.
            switch (node.Name)
            {
                case "HasDynamicInclusion":
                    {
                        XmlHelper.Deserialise(node, "HasDynamicInclusion", bool.TryParse, ref _hasDynamicInclusion);
                    }
                    break;

                case "HasDynamicRepeat":
                    {
                        XmlHelper.Deserialise(node, "HasDynamicRepeat", bool.TryParse, ref _hasDynamicRepeat);
                    }
                    break;

                case "IsNodeIncluded":
                    {
                        XmlHelper.Deserialise(node, "IsNodeIncluded", bool.TryParse, ref _isNodeIncluded);
                    }
                    break;

                default:
                    return base.TryParseElement(node);
            }

            return true;
        }

        public override bool IsFunctionallyEquivalent(EngineNodeModifier modifier)
        {
            EngineDynamicModifier dynamicModifier = modifier as EngineDynamicModifier;
            // Checks the same three flags as Equals but chains to base.IsFunctionallyEquivalent
            // instead of base.Equals, and tests the type before the base call.
            return dynamicModifier != null
                && _hasDynamicInclusion == dynamicModifier._hasDynamicInclusion
                && _hasDynamicRepeat == dynamicModifier._hasDynamicRepeat
                && _isNodeIncluded == dynamicModifier._isNodeIncluded
                && base.IsFunctionallyEquivalent(modifier);
        }
    }
}
