using LormeNix.Reporting.ComposerModel.Helpers;
using System;
using System.ComponentModel;
using System.Xml;

namespace LormeNix.Reporting.ComposerModel.Document
{
    /// <summary>
    /// Base class for all containers of report blocks.
    /// </summary>
    public abstract class ReportBlockContainer : ComposerItem
    {
        // Properties
        internal const string _tagTopSpacing = "TopSpacing";
        /// <summary>
        /// Element names written and read as XML children of the container; renaming one breaks
        /// loading of previously saved documents.
        /// </summary>
        private const string _tagStartOnNewPage = "StartOnNewPage";
        private const string _tagIsGroupEnd = "IsGroupEnd";

        /// <summary>
        /// Page number, new-page flag, top spacing and group flags are set in the constructor to
        /// defaults and are overwritten by ReadBlockContainerElement while loading.
        /// </summary>
        private bool _startOnNewPage;
        private ComposerSize _topSpacing;
        private ContextGroup _groupProperties;
        private bool _isGroupStart;
        private bool _isGroupEnd;
        /// <summary>
        /// Page number is a display value only: a change raises a non-document notification and is
        /// never written by WriteBlockContainer.
        /// </summary>
        private int _pageNumber;

        /// <summary>
        /// Gets the height of this block container when actually being printed.
        /// </summary>
        [Browsable(false)]
        public abstract double PhysicalHeight { get; }

        /// <summary>
        /// Gets the width of this block container when actually being printed.
        /// </summary>
        [Browsable(false)]
        public abstract double PhysicalWidth { get; }

        /// <summary>
        /// Gets the spacing between the top of the parent body or group and
        /// this block container.
        /// </summary>
        public ComposerSize TopSpacing { get { return _topSpacing; } }

        /// <summary>
        /// Gets or sets this block container's original page number.
        /// </summary>
        [Browsable(false)]
        public int PageNumber
        {
            get { return _pageNumber; }
            set
            {
                // The equality check keeps repeated assignments of the same number from raising
                // notifications.
                if (_pageNumber != value)
                {
                    _pageNumber = value;
                    OnNonDocumentPropertyChanged("PageNumber");
                }
            }
        }

        /// <summary>
        /// Gets or sets whether this block container should start on a new page.
        /// </summary>
        public bool StartOnNewPage
        {
            get { return _startOnNewPage; }
            // Raised as a document change, using the XML tag name as the property name, so
            // listeners see the same name the file uses.
            set { if (_startOnNewPage != value) { _startOnNewPage = value; OnPropertyChanged(_tagStartOnNewPage); } }
        }

        /// <summary>
        /// Gets or sets whether this block container is the start of a group.
        /// </summary>
        /// <remarks>
        /// Indicates that this block is the first block of a logical group.
        /// The reason for splitting the logical concept of a group into
        /// two physical concepts (start and end) is to allow for easy
        /// representation within a validating XML editor and to ease the full
        /// processing sequence.
        /// </remarks>
        public bool IsGroupStart
        {
            get { return _isGroupStart; }
            set
            {
                // Group start is a document property, because the start is persisted
                // implicitly by writing the ContextGroup element.
                if (UpdateDocumentProperty(nameof(IsGroupStart), ref _isGroupStart, value) &&
                    !_isGroupStart && (ContextGroupHead == null))
                {
                    // Clearing the start with no earlier open group leaves nothing for an end flag
                    // to close, so the end flag is dropped as well.
                    IsGroupEnd = false;
                }
            }
        }

        /// <summary>
        /// Gets or sets whether this block container is the end of a group.
        /// </summary>
        public bool IsGroupEnd
        {
            get { return _isGroupEnd; }
            // Unlike IsGroupStart, the end flag is written as its own element.
            set { UpdateDocumentProperty(_tagIsGroupEnd, ref _isGroupEnd, value); }
        }

        /// <summary>
        /// Gets the context grouping properties for this block.
        /// </summary>
        [Browsable(false)]
        public ContextGroup GroupProperties { get { return _groupProperties; } }

        /// <summary>
        /// Gets the block container which started this block container's
        /// current grouping context.
        /// </summary>
        [Browsable(false)]
        public ReportBlockContainer ContextGroupHead
        {
            get
            {
                // Grouping is resolved only for containers stacked directly in the report body;
                // headers, footers and unparented containers always get null.
                if (Parent is ComposedReportPart part)
                {
                    ComposedReport report = ComposedReport.GetReport(part);
                    if (report != null && part == report.Body)
                    {
                        // The walk begins at this container itself, so a container that is both a
                        // start and an end finds itself as its own head.
                        int index = part.StackedContainers.IndexOf(this);
                        while (index >= 0)
                        {
                            // Walks backwards. For body [A(start), B, C(end), D], D stops at C and
                            // gets null, while C passes itself and returns A.
                            ReportBlockContainer prior = part.StackedContainers[index--];
                            if (prior.IsGroupStart)
                            {
                                return prior;
                            }
                            // An end on this container is skipped, so that a closing container
                            // still sees the group it closes; only an earlier end stops the
                            // search.
                            if (prior != this && prior.IsGroupEnd)
                            {
                                // An earlier closed group means this container is outside any
                                // group.
                                break;
                            }
                        }
                    }
                }
                // Also reached when IndexOf returns -1 because this container is not in the list.
                return null;
            }
        }

        // Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ReportBlockContainer"/> class.
        /// </summary>
        /// <param name="parent">The parent item of this new instance.</param>
        public ReportBlockContainer(ComposerItem parent)
            : base(parent)
        {
            // Top spacing starts at "0pt". WriteBlockContainer omits it while it is at its
            // default, and a missing TopSpacing element therefore loads as zero.
            _pageNumber = 0;
            _startOnNewPage = false;
            _topSpacing = new ComposerSize(this, "0pt");
            _groupProperties = new ContextGroup(this);
            _isGroupStart = false;
            _isGroupEnd = false;
        }

        /// <summary>
        /// Returns the nearest block container instance which is at or above
        /// the specified composer item.
        /// </summary>
        /// <param name="item">The item whose container to start with.</param>
        /// <returns>
        /// The nearest block count for the specified item; or <c>null</c> if
        /// the item is not the child of a container.
        /// </returns>
        /// <remarks>
        /// Starts with the specified item and traverses the item's parent
        /// hierarchy until it locates a composer item of type
        /// <see cref="ReportBlockContainer"/> (which includes any implementing
        /// class or derived type). The nearest item in the hierarchy (closest
        /// to the item) is returned.<br />
        /// This method is useful for determing whether when one block is does
        /// not otherwise have specific knowledge of others in the hierarchy but
        /// needs find where in the hierarchy it actually exists.
        /// </remarks>
        public static ReportBlockContainer GetBlockContainer(ComposerBase item)
        {
            ComposerBase current = item;
            while (current != null)
            {
                // Returns the item itself when it is a container, so nested containers resolve to
                // the innermost one.
                if (current is ReportBlockContainer container)
                {
                    return container;
                }
                // Null input returns null without entering the loop.
                current = current.Parent;
            }
            return null;
        }

        /// <summary>
        /// Returns the nearest block container instance which is at or above
        /// the specified composer item with no parents also being ReportBlockContainer items.
        /// </summary>
        /// <param name="item">The item whose container to start with.</param>
        /// <returns>
        /// The nearest block count for the specified item; or <c>null</c> if
        /// the item is not the child of a container.
        /// </returns>
        /// <remarks>
        /// Starts with the specified item and traverses the item's parent
        /// hierarchy until it locates a composer item of type
        /// <see cref="ReportBlockContainer"/> (which includes any implementing
        /// class or derived type). The nearest item in the hierarchy (closest
        /// to the item) is returned.<br />
        /// This method is useful for determing whether when one block is does
        /// not otherwise have specific knowledge of others in the hierarchy but
        /// needs find where in the hierarchy it actually exists.
        /// </remarks>
        public static ReportBlockContainer GetTopBlockContainer(ComposerBase item)
        {
            // Unlike GetBlockContainer, the walk goes on to the root and keeps the last match, so
            // the outermost container wins.
            ComposerBase current = item;
            ReportBlockContainer found = null;
            while (current != null)
            {
                if (current is ReportBlockContainer container)
                {
                    found = container;
                }
                current = current.Parent;
            }
            return found;
        }

        /// <summary>
        /// Updates the context group properties to match those of the
        /// specified group.
        /// </summary>
        /// <param name="groupToClone">The group to be cloned.</param>
        public void UpdateGroupProperties(ContextGroup groupToClone)
        {
            // Copying works by writing the source group to XML and reading it back, so the new
            // ContextGroup is owned by this container and not by the source's owner.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(sb))
            {
                groupToClone.ToXml(writer);
            }
            using (System.IO.StringReader str = new System.IO.StringReader(sb.ToString()))
            {
                using (XmlReader reader = XmlReader.Create(str))
                {
                    while (reader.Read())
                    {
                        // Scans forward to the ContextGroup element; when no such element is
                        // written, the existing properties stay and the change notification still
                        // fires.
                        if (reader.NodeType == XmlNodeType.Element && reader.LocalName == nameof(ContextGroup))
                        {
                            _groupProperties = new ContextGroup(this, reader);
                            break;
                        }
                    }
                }
            }
            OnPropertyChanged(nameof(GroupProperties));
        }

        /// <summary>
        /// Verifies that this block container considers itself to be a
        /// group end.
        /// </summary>
        public void InternalVerifyGroupStatus()
        {
            // Writes the field directly, so dropping a stray end flag raises no change
            // notification.
            if (_isGroupEnd && (ContextGroupHead == null))
            {
                _isGroupEnd = false;
            }
        }

        /// <summary>
        /// Reads the specified XML encoded text as a <c>ReportBlockContainer</c>
        /// instance.
        /// </summary>
        /// <param name="reader">The XML reader to read from.</param>
        /// <exception cref="System.Xml.XmlException">
        /// The specified reader is not positioned at an element node start.<br />
        /// The specified element name is not equal to the <c>tagReportBlockContainer</c> value.<br />
        /// <c>reader</c> does not represent a valid .NET Framework type, as
        /// specified by the class, constructor, or method arguments that were
        /// used to create this instance.
        /// </exception>
        protected void ReadBlockContainerElement(XmlReader reader)
        {
            // The caller must have the reader on a child element start; every unknown element is
            // skipped, so files with unrecognised children still load.
            if (reader.LocalName == _tagTopSpacing)
            {
                _topSpacing = new ComposerSize(this, reader);
            }
            else if (reader.LocalName == _tagStartOnNewPage)
            {
                // An unparsable boolean leaves the current value (false after construction)
                // unchanged.
                if (XmlInputHelper.TryReadBoolean(reader, out bool startOnNewPage))
                {
                    _startOnNewPage = startOnNewPage;
                }
            }
            else if (reader.LocalName == nameof(ContextGroup))
            {
                _groupProperties = new ContextGroup(this, reader);
                // A group start has no element of its own: a ContextGroup child both implies it
                // and carries its properties, matching WriteBlockContainer.
                _isGroupStart = true;
            }
            else if (reader.LocalName == _tagIsGroupEnd)
            {
                if (XmlInputHelper.TryReadBoolean(reader, out bool isGroupEnd))
                {
                    _isGroupEnd = isGroupEnd;
                }
            }
            else
            {
                XmlInputHelper.SkipXmlElement(reader);
            }
        }

        /// <summary>
        /// Writes the block container to the specified XML writer.
        /// </summary>
        /// <param name="writer">The <c>XmlWriter</c> to write the XML to.</param>
        /// <exception cref="System.Xml.XmlException">
        /// <c>writer</c> does not represent a valid .NET Framework type, as
        /// specified by the class, constructor, or method arguments that were
        /// used to create this instance.
        /// </exception>
        protected void WriteBlockContainer(XmlWriter writer)
        {
            // Only invalid or default spacing is omitted, keeping saved XML minimal; a reload
            // restores the "0pt" default from the constructor.
            if (TopSpacing.IsValid && !TopSpacing.IsDefaultValue)
            {
                writer.WriteElementString(_tagTopSpacing, TopSpacing.NeutralSize);
            }
            // False flags are never written; readers treat a missing element as false.
            if (_startOnNewPage)
            {
                writer.WriteElementString(_tagStartOnNewPage, _startOnNewPage.ToString());
            }
            if (_isGroupStart)
            {
                // The group properties are saved only when this container starts a group;
                // otherwise edits to them are lost on save.
                _groupProperties.ToXml(writer);
            }
            if (_isGroupEnd)
            {
                writer.WriteElementString(_tagIsGroupEnd, bool.TrueString);
            }
        }

        /// <summary>
        /// Processes any property change for a child member of this item.
        /// </summary>
        /// <param name="source">The item which raised the event.</param>
        /// <param name="property">The name of the property which changed.</param>
        /// <param name="isDocProperty">
        /// <see langword="true"/> if the property actually affects and is
        /// stored in the document; otherwise, <see langword="false"/> to
        /// indicate that the property is for display purposes and has no
        /// meaning when or how the document is persisted.
        /// </param>
        protected override void OnChildPropertyChanged(ComposerBase source,
            string property, bool isDocProperty)
        {
            base.OnChildPropertyChanged(source, property, isDocProperty);
            // A top spacing change alters the printed height, so listeners are told to re-read
            // PhysicalHeight.
            if (source == _topSpacing)
            {
                OnNonDocumentPropertyChanged(nameof(PhysicalHeight));
            }
        }

        /// <summary>
        /// Performs any release of resources or clean-up steps required by
        /// this composer item and its children.
        /// </summary>
        protected override void DoCleanUp()
        {
            base.DoCleanUp();
            // The null checks allow clean-up to run even if construction did not finish.
            _topSpacing?.CleanUp();
            _groupProperties?.CleanUp();
        }
    }
}
