/*
 * Adds three boolean flags (dynamic inclusion, dynamic repeat, node included) to a node modifier
 * and round-trips them through XML. The XML constructor first applies the defaults from the
 * parameterless constructor and then deserialises, so any flag element missing from the XML keeps
 * its default. Setters raise change notifications, and both equality and functional equivalence
 * combine the base checks with all three flags.
 */
using LormeNix.Reporting.SystemHelper;
using System;
using System.Xml;

namespace LormeNix.Reporting.BusinessEntities.DataCollation
{
    [Serializable]
    public class DynamicModifier
        : NodeModifier
    {
        #region Class Constants

        public const string DynamicModifierRootElementName = "DynamicModifier";

        /// <summary>
        /// These names serve both as XML element names and as the names passed to OnPropertyChanged
        /// by the setters.
        /// </summary>
        private const string _hasDynamicInclusionElementName = "HasDynamicInclusion";
        private const string _hasDynamicRepeatElementName = "HasDynamicRepeat";
        private const string _isNodeIncludedElementName = "IsNodeIncluded";

        #endregion
        
        #region Fields

        private bool _hasDynamicInclusion;
        private bool _hasDynamicRepeat;
        private bool _isNodeIncluded;
        
        #endregion
        
        #region Properties
        public bool HasDynamicInclusion
        {
            get { return _hasDynamicInclusion; }
            set
            {
                // A notification is raised only on an actual change; assigning the current value
                // does nothing.
                if (_hasDynamicInclusion != value)
                {
                    _hasDynamicInclusion = value;
                    OnPropertyChanged(_hasDynamicInclusionElementName);
                }
            }
        }

        public bool HasDynamicRepeat
        {
            get { return _hasDynamicRepeat; }
            set
            {
                if (_hasDynamicRepeat != value)
                {
                    _hasDynamicRepeat = value;
                    OnPropertyChanged(_hasDynamicRepeatElementName);
                }
            }
        }

        public bool IsNodeIncluded
        {
            get { return _isNodeIncluded; }
            set
            {
                if (_isNodeIncluded != value)
                {
                    _isNodeIncluded = value;
                    OnPropertyChanged(_isNodeIncludedElementName);
                }
            }
        }

        /// <summary>
        /// Gets the name of the root element for this class.
        /// </summary>
        /// <value>The name of the root element.</value>
        protected override string RootElementName
        {
            get { return DynamicModifierRootElementName; }
        }

        #endregion
        
        #region Constructors

        /// <summary>
        /// Inclusion defaults to true and both dynamic flags to false, so a freshly built modifier
        /// leaves its node included.
        /// </summary>
        public DynamicModifier()
        {
            _hasDynamicInclusion = _hasDynamicRepeat = false;
            _isNodeIncluded = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DynamicModifier"/> class.
        /// </summary>
        /// <param name="node">The node.</param>
        public DynamicModifier(XmlNode node)
            : this()
        {
            DeserialiseContent(node);
        }

        #endregion
        
        #region Methods

        public override bool Equals(object obj)
        {
            // Base equality is checked first, and the type test then makes an object of any other
            // type unequal even if base equality passed.
            if (base.Equals(obj))
            {
                if (obj is DynamicModifier other)
                {
                    return _hasDynamicInclusion == other._hasDynamicInclusion &&
                        _hasDynamicRepeat == other._hasDynamicRepeat &&
                        _isNodeIncluded == other._isNodeIncluded;
                }
            }
            return false;
        }

        public override int GetHashCode()
        {
            // Each bool hashes to 1 or 0, so the flags can only flip the lowest bit; for example
            // true, false, true gives 1 ^ 0 ^ 1 = 0, the same as all false. Objects that are equal
            // still get equal hashes.
            return base.GetHashCode() ^ _hasDynamicInclusion.GetHashCode() ^ _hasDynamicRepeat.GetHashCode() ^ _isNodeIncluded.GetHashCode();
        }

        protected override void WriteContent(XmlWriter writer)
        {
            // Base content is written first, followed by the three flags in a fixed order. The
            // last argument for each flag matches the default set in the constructor.
            base.WriteContent(writer);

            XmlHelper.Serialise(writer, _hasDynamicInclusionElementName, _hasDynamicInclusion, false);
            XmlHelper.Serialise(writer, _hasDynamicRepeatElementName, _hasDynamicRepeat, false);
            XmlHelper.Serialise(writer, _isNodeIncludedElementName, _isNodeIncluded, true);
        }

        /// <summary>
        /// Called to attempt to deserialise an element from a node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <returns></returns>
        protected override bool TryParseElement(XmlNode node)
        {
            // Only the three flag element names are handled here and each returns true; any other
            // name is passed to the base, whose result is returned.
            switch (node.Name)
            {
                case _hasDynamicInclusionElementName:
                    XmlHelper.Deserialise(node, _hasDynamicInclusionElementName, Boolean.TryParse, ref _hasDynamicInclusion);
                    break;
                case _hasDynamicRepeatElementName:
                    XmlHelper.Deserialise(node, _hasDynamicRepeatElementName, Boolean.TryParse, ref _hasDynamicRepeat);
                    break;
                case _isNodeIncludedElementName:
                    XmlHelper.Deserialise(node, _isNodeIncludedElementName, Boolean.TryParse, ref _isNodeIncluded);
                    break;
                default:
                    return base.TryParseElement(node);
            }

            return true;
        }

        /// <summary>
        /// Determines whether the specified modifier is functionally equivalent.
        /// </summary>
        /// <param name="modifier">The modifier.</param>
        /// <returns></returns>
        public override bool IsFunctionallyEquivalent(NodeModifier modifier)
        {
            // Unlike Equals, the type test comes first and the base comparison last, so the base
            // is consulted only when all three flags already match.
            if (modifier is DynamicModifier other)
            {
                return _hasDynamicInclusion == other._hasDynamicInclusion &&
                    _hasDynamicRepeat == other._hasDynamicRepeat &&
                    _isNodeIncluded == other._isNodeIncluded &&
                    base.IsFunctionallyEquivalent(modifier);
            }
            return false;
        }
        #endregion
    }
}
