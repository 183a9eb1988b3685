using LormeNix.Reporting.ComposerModel.Helpers;
using LormeNix.Reporting.Helper.Settings;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml;

using BlockEntity = LormeNix.Reporting.BusinessEntities.ReportDefinitions.ReportBlock;
using SettingsType = LormeNix.Reporting.BusinessEntities.Settings.ReportingSettingsOwnerType;

namespace LormeNix.Reporting.ComposerModel.Document
{
    /// <summary>
    /// Describes the instance of a report block within a report section.
    /// </summary>
    public class ReportBlockInstance : ComposerItem
    {
        // Properties
        internal const string _tagReportBlockInstance = "ReportBlockInstance";
        /// <summary>
        /// XML element names for a block instance. Both ToXml and the reading constructor depend on
        /// them, so they must stay in step.
        /// </summary>
        private const string _tagInstanceName = "Name";
        private const string _tagReportBlockId = "ReportBlockId";
        private const string _tagInclusionFilters = "InclusionFilters";
        private const string _tagParamValues = "ParameterValues";

        private Guid _reportBlockId;
        private string _instanceName;
        private ComposerCollection<InclusionFilter> _inclusionFilters;
        private ComposerCollection<BlockParameterValue> _parameterValues;
        private BlockMetadata _blockMetadata;
        /// <summary>
        /// Settings are keyed per owner type. Keys come only from the report's required owner types
        /// in InitialiseReportBlock, and they are not written by ToXml.
        /// </summary>
        private SortedDictionary<SettingsType, ReportDefinitionSettings> _settings;

        /// <summary>
        /// Gets or sets the user-defined name of the report block instance.
        /// </summary>
        [Browsable(false)]
        public string InstanceName
        {
            get { return _instanceName; }
            set
            {
                if (_instanceName != value)
                {
                    _instanceName = value;
                    // The instance name is saved by ToXml but raises a non-document notification,
                    // so renaming alone does not mark the document as changed.
                    OnNonDocumentPropertyChanged("InstanceName");
                }
            }
        }

        /// <summary>
        /// Gets the report block identifier.
        /// </summary>
        [Browsable(false)]
        public Guid ReportBlockId { get { return _reportBlockId; } }

        /// <summary>
        /// Gets metadata information from the associated block definition.
        /// </summary>
        [Browsable(false)]
        public BlockMetadata Metadata { get { return _blockMetadata; } }

        /// <summary>
        /// Gets the height of this block when actually being printed.
        /// </summary>
        [Browsable(false)]
        public double PhysicalHeight
        {
            get
            {
                GetParentPageDimensions(out double pageHeight, out double pageWidth);
                // Height comes from the block definition and is measured against the parent page;
                // a relative height expression makes it depend on page size and margins.
                return _blockMetadata.GetBlockHeight(pageHeight, pageWidth);
            }
        }

        /// <summary>
        /// Gets the collection of inclusion filters associated with this
        /// report block instance.
        /// </summary>
        public ComposerCollection<InclusionFilter> InclusionFilters { get { return _inclusionFilters; } }

        /// <summary>
        /// Gets the collection of parameter values for this report block
        /// instance.
        /// </summary>
        [Browsable(false)]
        public ComposerCollection<BlockParameterValue> ParameterValues { get { return _parameterValues; } }

        /// <summary>
        /// Gets the report block instance settings collection.
        /// </summary>
        public IDictionary<SettingsType, ReportDefinitionSettings> BlockSettings { get { return _settings; } }

        // Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ReportBlockInstance"/>
        /// class.
        /// </summary>
        /// <param name="parent">Alternate Block Container this instance belongs to.</param>
        /// <param name="reportBlock">The business entity this object represents in the composed report.</param>
        public ReportBlockInstance(AlternateBlockContainer parent,
            BlockEntity reportBlock) : base(parent)
        {
            _instanceName = string.Empty;
            // reportBlock must not be null; only its Id is kept, and the metadata is looked up
            // through the cache afterwards.
            _reportBlockId = reportBlock.Id;
            _inclusionFilters = new ComposerCollection<InclusionFilter>(this);
            _parameterValues = new ComposerCollection<BlockParameterValue>(this);
            _settings = new SortedDictionary<SettingsType, ReportDefinitionSettings>();
            InitialiseReportBlock();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportBlockInstance"/>
        /// class which can read XML.
        /// </summary>
        /// <param name="parent">Alternate Block Container this instance belongs to.</param>
        /// <param name="reader">
        /// The XML reader to read from which is presently positioned at this
        /// element</param>
        public ReportBlockInstance(AlternateBlockContainer parent, XmlReader reader)
            : base(parent)
        {
            _instanceName = string.Empty;
            _inclusionFilters = new ComposerCollection<InclusionFilter>(this);
            _parameterValues = new ComposerCollection<BlockParameterValue>(this);
            _settings = new SortedDictionary<SettingsType, ReportDefinitionSettings>();
            // The reader must start on the ReportBlockInstance element. The loop consumes its
            // children and stops at the first end element, which is the instance's own closing tag
            // because each child handler consumes its whole element.
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    // Matches on qualified Name, so prefixed elements fall to the default branch
                    // and are skipped.
                    switch (reader.Name)
                    {
                        case _tagInstanceName:
                            _instanceName = XmlInputHelper.ReadElementAsText(reader);
                            break;
                        case _tagReportBlockId:
                            // A missing or unreadable id leaves Guid.Empty, which is still passed
                            // to the cache lookup in InitialiseReportBlock.
                            if (!XmlInputHelper.TryReadGuid(reader, out _reportBlockId))
                            {
                                _reportBlockId = Guid.Empty;
                            }
                            break;
                        case _tagInclusionFilters:
                            InclusionFilter.ParseInclusionFilters(reader, this, _inclusionFilters);
                            break;
                        case _tagParamValues:
                            ProcessParameterValues(reader);
                            break;
                        default:
                            XmlInputHelper.SkipXmlElement(reader);
                            break;
                    }
                    continue;
                }
                if (reader.NodeType == XmlNodeType.EndElement)
                {
                    break;
                }
            }
            // Must run after the id has been read, because it looks the metadata up by that id.
            InitialiseReportBlock();
        }

        /// <summary>
        /// Read and store the parameter values associated with this report
        /// instance.
        /// </summary>
        /// <param name="reader">The XML reader to read from.</param>
        private void ProcessParameterValues(XmlReader reader)
        {
            // For an empty <ParameterValues/> there are no children, and scanning for them would
            // run past the element.
            if (!reader.IsEmptyElement)
            {
                while (XmlInputHelper.GetNextNamedElement(reader, "ParameterValue"))
                {
                    _parameterValues.Add(new BlockParameterValue(this, reader));
                }
            }
        }

        /// <summary>
        /// Event handler for processing block metadata (model) updates so the
        /// view can update.
        /// </summary>
        /// <param name="sender">Block Metadata</param>
        /// <param name="e">BlockMetadata properties changed.</param>
        private void OnBlockMetadataChanged(object sender, PropertyChangedEventArgs e)
        {
            string propertyName = e.PropertyName;
            // A change to the relative height expression is handled as a height change and also
            // attaches or detaches page-size listeners, so that margin and page edits keep
            // refreshing the height.
            if (propertyName == nameof(BlockMetadata.RelativeHeightExpression))
            {
                propertyName = nameof(PhysicalHeight);
                if (TryGetAncestor(out ComposedReport report))
                {
                    DetachRelativeHeightEventHandlers(report);
                    if (_blockMetadata.RelativeHeightExpression != null)
                    {
                        AttachRelativeHeightEventHandlers(report);
                    }
                    else
                    {
                        DetachRelativeHeightEventHandlers(report);
                    }
                }
            }
            if (propertyName == nameof(PhysicalHeight))
            {
                OnNonDocumentPropertyChanged(propertyName);
            }
            // Width and height changes are forwarded to the parent container, whose own size
            // derives from its blocks.
            if (propertyName == "PhysicalWidth" ||
                propertyName == nameof(PhysicalHeight))
            {
                if (TryGetAncestor(out AlternateBlockContainer parent))
                {
                    parent.OnNonDocumentPropertyChanged(propertyName);
                }
            }
            // Settings are rebuilt only while the metadata has no errors, so defaults are never
            // created from a broken definition.
            if (_settings != null && !_blockMetadata.HasErrors)
            {
                if (propertyName == nameof(BlockMetadata.BlockEntity) ||
                    propertyName == nameof(BlockMetadata.HasErrors) ||
                    propertyName == nameof(BlockMetadata.UsesSharedSettings))
                {
                    // When the block we're associated with in the rest of the
                    // world changes, we need to make sure that we have default
                    // settings for any newly added settings owner types.
                    List<SettingsType> current = new List<SettingsType>(_settings.Keys);
                    // Keys are copied first because the loop replaces dictionary values; each
                    // owner gets fresh defaults with its existing values merged over them, so user
                    // edits survive and new settings gain defaults.
                    foreach (SettingsType ownerType in current)
                    {
                        ReportDefinitionSettings defaults = _blockMetadata.CreateDefaultSettings();
                        defaults.Merge(_settings[ownerType]);
                        _settings[ownerType] = defaults;
                    }
                }
            }
        }

        /// <summary>
        /// Adds event handlers for any settings changes for either ComposedReport
        /// or ComposerSize instances that would require changing the height.
        /// </summary>
        /// <param name="report">Owning ComposedReport instance.</param>
        private void AttachRelativeHeightEventHandlers(ComposedReport report)
        {
            report.PropertyChanged += OnPageSizeChanged;
            report.LeftPageMargin.PropertyChanged += OnPageSizeChanged;
            report.TopPageMargin.PropertyChanged += OnPageSizeChanged;
            report.RightPageMargin.PropertyChanged += OnPageSizeChanged;
            report.BottomPageMargin.PropertyChanged += OnPageSizeChanged;
        }

        /// <summary>
        /// Removes event handlers for any settings changes for either ComposedReport
        /// or ComposerSize instances that would require changing the height.
        /// </summary>
        /// <param name="report">Owning ComposedReport instance.</param>
        private void DetachRelativeHeightEventHandlers(ComposedReport report)
        {
            report.PropertyChanged -= OnPageSizeChanged;
            report.LeftPageMargin.PropertyChanged -= OnPageSizeChanged;
            report.TopPageMargin.PropertyChanged -= OnPageSizeChanged;
            report.RightPageMargin.PropertyChanged -= OnPageSizeChanged;
            report.BottomPageMargin.PropertyChanged -= OnPageSizeChanged;
        }

        /// <summary>
        /// Event handler for any settings changes for either ComposedReport
        /// or ComposerSize instances that would require changing the height.
        /// </summary>
        /// <param name="sender">Instance of either ComposedReport or ComposerSize.</param>
        /// <param name="e">PropertyChanged args.</param>
        private void OnPageSizeChanged(object sender, PropertyChangedEventArgs e)
        {
            bool modified = false;
            if (sender is ComposerSize)
            {
                // Margins report through PhysicalSizeOrDefault; other margin property changes do
                // not affect the height.
                modified = (e.PropertyName == nameof(ComposerSize.PhysicalSizeOrDefault));
            }
            else if (sender is ComposedReport)
            {
                // Only page width and height changes on the report matter; its other property
                // changes are ignored.
                modified = (e.PropertyName == nameof(ComposedReport.PhysicalPageWidth)) ||
                    (e.PropertyName == nameof(ComposedReport.PhysicalPageHeight));
            }
            if (modified)
            {
                OnNonDocumentPropertyChanged(nameof(PhysicalHeight));
                if (TryGetAncestor(out AlternateBlockContainer parent))
                {
                    parent.OnNonDocumentPropertyChanged(nameof(PhysicalHeight));
                }
            }
        }

        /// <summary>
        /// Set up any instance member values that need to reference the underlying report block definition.
        /// </summary>
        private void InitialiseReportBlock()
        {
            // The report must be reachable from this instance; report is used without a null
            // check.
            _blockMetadata = ReportBlockCache.Instance.Get(_reportBlockId);
            ComposedReport report = ComposedReport.GetReport(this);
            report.CheckBlockParameterDefinitionsForChanges(_blockMetadata.BlockEntity);
            if (_blockMetadata.HasErrors)
            {
                // Blocks with broken definitions are recorded on the report, so that it can flag
                // them.
                report.ErrorBlockIds.Add(_reportBlockId);
            }
            if (_blockMetadata.RelativeHeightExpression != null)
            {
                AttachRelativeHeightEventHandlers(report);
            }
            if (!_blockMetadata.IsDeleted)
            {
                // Every required owner type gets settings, but only the allowed ones are editable;
                // a type that is required but not allowed gets read-only defaults.
                HashSet<SettingsType> supportedTypes = new HashSet<SettingsType>(report.AllowedOwnerTypes);
                foreach (SettingsType ownerType in report.RequiredOwnerTypes)
                {
                    ReportDefinitionSettings settings = _blockMetadata.CreateDefaultSettings();
                    settings.CanEdit = supportedTypes.Contains(ownerType);
                    _settings[ownerType] = settings;
                }
                // Deleted blocks get no settings and no metadata subscription, so later definition
                // changes do not reach them.
                _blockMetadata.PropertyChanged += OnBlockMetadataChanged;
            }
        }

        /// <summary>
        /// Writes the report block instance to the specified XML writer.
        /// </summary>
        /// <param name="writer">The <c>XmlWriter</c> to write the XML to.</param>
        /// <exception cref="ArgumentNullException"><paramref name="writer"/> is <c>null</c>.</exception>
        /// <exception cref="System.Xml.XmlException">
        /// <c>writer</c> does not represent a valid .NET Framework type, as
        /// specified by the class, constructor, or method arguments that were
        /// used to create this instance.
        /// </exception>
        public override void ToXml(XmlWriter writer)
        {
            writer.WriteStartElement(_tagReportBlockInstance);
            // The id is always written, even Guid.Empty, so reloading can look the block up again.
            writer.WriteElementString(_tagReportBlockId, _reportBlockId.ToString());
            // Blank or whitespace names are dropped and reload as an empty string.
            if (!string.IsNullOrWhiteSpace(_instanceName))
            {
                writer.WriteElementString(_tagInstanceName, _instanceName);
            }
            if (_inclusionFilters.Count > 0)
            {
                writer.WriteStartElement(_tagInclusionFilters);
                foreach (InclusionFilter criteria in _inclusionFilters)
                {
                    criteria.ToXml(writer);
                }
                writer.WriteEndElement();
            }
            bool started = false;
            // The wrapper element is opened only on the first valid value, so an instance with no
            // valid values writes no empty ParameterValues element, and invalid values are dropped
            // on save.
            foreach (BlockParameterValue param in _parameterValues)
            {
                if (param.IsValid)
                {
                    if (!started)
                    {
                        writer.WriteStartElement(_tagParamValues);
                        started = true;
                    }
                    param.ToXml(writer);
                }
            }
            if (started)
            {
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Performs any release of resources or clean-up steps required by
        /// this composer item and its children.
        /// </summary>
        protected override void DoCleanUp()
        {
            base.DoCleanUp();
            _inclusionFilters?.CleanUp();
            _parameterValues?.CleanUp();
            // Unsubscribing releases this instance from the shared cached metadata, which would
            // otherwise keep it alive and keep sending it events.
            if (_blockMetadata != null)
            {
                _blockMetadata.PropertyChanged -= OnBlockMetadataChanged;
                // Detaches only when an expression is present, mirroring the attach rule, and only
                // if the report is still an ancestor.
                if (_blockMetadata.RelativeHeightExpression != null &&
                    TryGetAncestor(out ComposedReport report))
                {
                    DetachRelativeHeightEventHandlers(report);
                }
            }
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
        public override string ToString()
        {
            if (_blockMetadata == null)
            {
                return $"ReportBlock ({_reportBlockId})";
            }
            return $"ReportBlock ({_blockMetadata})";
        }
    }
}
