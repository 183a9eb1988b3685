using LormeNix.Reporting.BusinessEntities.ImageLibrary;
using LormeNix.Reporting.SystemHelper;
using System;
using System.Xml;

namespace LormeNix.Reporting.BusinessEntities.DataCollation
{
    /// <summary>
    /// A node that contains another file to collate or a positional delivery exception file to use when collating a file.
    /// </summary>
    [Serializable]
    public class IncludeFileNode
        : CollationFlowNode
    {
        #region Class Constants
        /// <summary>
        /// The name of the xml element for the class.
        /// </summary>
        public const string IncludeFileNodeRootElementName = "IncludeFileNode";

        private const string _includeFileIdElementName = "IncludeFileId";
        private const string _configuredValueElementName = "ConfiguredValue";
        private const string _treatLoadFailuresAsWarningsElementName = "TreatLoadFailuresAsWarnings";

        #endregion

        #region Fields

        /// <summary>
        /// Guid.Empty until it is set or read from XML, and this node does not check for it when
        /// reading.
        /// </summary>
        private Guid _includeFileId;
        private string _configuredValue;

        /// <summary>
        /// Constraint for checking if load failures should be treated as warnings or errors.
        /// </summary>
        private bool _treatLoadFailuresAsWarnings;

        #endregion

        #region Public CTor

        /// <summary>
        /// Initializes a new instance of the <see cref="IncludeFileNode"/> class.
        /// </summary>
        public IncludeFileNode()
            : this(string.Empty, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IncludeFileNode"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        public IncludeFileNode(string name)
            : this(name, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IncludeFileNode"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="image">The image.</param>
        public IncludeFileNode(string name, SharedImage image)
            : base(name, image)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IncludeFileNode"/> class.
        /// </summary>
        /// <param name="node">The node.</param>
        public IncludeFileNode(XmlNode node)
            : base(node)
        {
        }

        #endregion

        #region Properties
        /// <summary>
        /// Gets a value indicating whether this node can have children.
        /// </summary>
        /// <returns>
        /// True if this instance can have children; otherwise, false.
        /// </returns>
        public override bool CanHaveChildren
        {
            get { return false; }
        }

        /// <summary>
        /// Gets or sets the include file id.
        /// </summary>
        /// <value>The include file id.</value>
        public Guid IncludeFileId
        {
            get { return _includeFileId; }
            set
            {
                // The change event fires only on a real change. The other two setters below raise
                // it on every assignment.
                if (_includeFileId != value)
                {
                    _includeFileId = value;
                    OnPropertyChanged(_includeFileIdElementName);
                }
            }
        }

        /// <summary>
        /// Gets the configured value.
        /// </summary>
        /// <value>The configured value.</value>
        public string ConfiguredValue
        {
            get { return _configuredValue; }
            set
            {
                _configuredValue = value;
                OnPropertyChanged(_configuredValueElementName);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether load failures should be treated as warnings.
        /// </summary>
        /// <value>
        /// <c>true</c> if load failures should be treated as warnings; otherwise, <c>false</c>.
        /// </value>
        public bool TreatLoadFailuresAsWarnings
        {
            get
            {
                return _treatLoadFailuresAsWarnings;
            }
            set
            {
                _treatLoadFailuresAsWarnings = value;
                OnPropertyChanged(_treatLoadFailuresAsWarningsElementName);
            }
        }

        /// <summary>
        /// Gets the name of the root element for this class.
        /// </summary>
        /// <value>The name of the root element.</value>
        public override string RootElementName
        {
            get { return IncludeFileNodeRootElementName; }
        }
        #endregion

        #region Public Methods

        /// <summary> Inheritdoc /> </summary>
        public override bool Equals(object obj)
        {
            if (base.Equals(obj))
            {
                if (obj is IncludeFileNode other)
                {
                    // String equality is ordinal, so configured values that differ only in case
                    // are not equal.
                    return _includeFileId == other._includeFileId &&
                        _configuredValue == other._configuredValue &&
                        _treatLoadFailuresAsWarnings == other._treatLoadFailuresAsWarnings;
                }
            }
            return false;
        }

        /// <summary>  Inheritdoc /> </summary>
        public override int GetHashCode()
        {
            // A null configured value adds 0 to the hash, which keeps GetHashCode consistent with
            // Equals when both values are null.
            return base.GetHashCode() ^ (_configuredValue == null ? 0 : _configuredValue.GetHashCode()) ^ _includeFileId.GetHashCode() ^ _treatLoadFailuresAsWarnings.GetHashCode();
        }

        #endregion

        #region Protected Instance Methods

        /// <summary>
        /// Called to serialise data.
        /// </summary>
        /// <param name="writer">The writer.</param>
        protected override void WriteContent(XmlWriter writer)
        {
            base.WriteContent(writer);

            XmlHelper.WriteGuidElement(writer, _includeFileIdElementName, _includeFileId);
            XmlHelper.Serialise(writer, _configuredValueElementName, _configuredValue);
            XmlHelper.Serialise(writer, _treatLoadFailuresAsWarningsElementName, _treatLoadFailuresAsWarnings, false);
        }

        /// <summary>
        /// Called to attempt to deserialise an element.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <returns></returns>
        protected override bool TryParseElement(XmlNode node)
        {
            switch (node.Name)
            {
                case _includeFileIdElementName:
                    XmlHelper.Deserialise(node, _includeFileIdElementName, Guid.TryParse, ref _includeFileId);
                    break;
                case _configuredValueElementName:
                    // Uses the TryParseString overload, while IncludeFileInstruction reads the
                    // same element name without a parser.
                    XmlHelper.Deserialise(node, _configuredValueElementName, XmlHelper.TryParseString, ref _configuredValue);
                    break;
                case _treatLoadFailuresAsWarningsElementName:
                    XmlHelper.Deserialise(node, _treatLoadFailuresAsWarningsElementName, Boolean.TryParse, ref _treatLoadFailuresAsWarnings);
                    break;
                default:
                    return base.TryParseElement(node);
            }

            return true;
        }

        /// <summary>
        /// Determines whether this node will produce the same output as the specified collation flow node.
        /// </summary>
        /// <param name="node">The node to check for.</param>
        /// <returns></returns>
        /// <remarks>
        /// This is the same as IsFunctionallyEquivalent but there is no need to check the name (as that doesn't get used anywhere with respect to compilation).
        /// </remarks>
        public override bool ProducesSameOutput(CollationFlowNode node)
        {
            // Same checks as Equals, but the rest is left to base.ProducesSameOutput rather than
            // full base equality.
            if (node is IncludeFileNode other)
            {
                return _includeFileId == other._includeFileId &&
                    _configuredValue == other._configuredValue &&
                    _treatLoadFailuresAsWarnings == other._treatLoadFailuresAsWarnings &&
                    base.ProducesSameOutput(node);
            }
            return false;
        }

        #endregion
    }
}
