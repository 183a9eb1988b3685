using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml;

using LormeNix.Reporting.ComposerModel.Helpers;

namespace LormeNix.Reporting.ComposerModel.Document
{
    /// <summary>
    /// Holds alternative report blocks and can live either in a part's stacked list or inside a
    /// floating block; IsFloating decides which width and height rules apply.
    /// </summary>
    public class AlternateBlockContainer : ReportBlockContainer
    {
        internal const string _tagAlternateBlockContainer = "AlternateBlockContainer";
        private const string _tagBlocks = "Blocks";
        private const double _minimumWidth = 96.0;       // 1 inch

        ComposerCollection<ReportBlockInstance> _reportBlocks = null;

        #region Properties

        // The maximum height of all report blocks
        [Browsable(false)]
        public override double PhysicalHeight
        {
            get
            {
                // Block heights depend on page dimensions; with no ComposedReport ancestor both
                // are 0.
                double pageWidth, pageHeight;
                GetParentPageDimensions(out pageWidth, out pageHeight);

                // With no blocks the height is 0, plus top spacing when stacked.
                double calcHeight = 0;
                foreach (ReportBlockInstance rbi in _reportBlocks)
                {
                    // Get the physical height of the block based on the width of the parent page
                    calcHeight = Math.Max(rbi.Metadata.GetBlockHeight(pageWidth, pageHeight), calcHeight);
                }

                // If this item is in the stacked list, add in the spacing
                if (!IsFloating)
                    calcHeight += this.TopSpacing.PhysicalSizeOrDefault;

                return calcHeight;
            }
        }

        // The maximum width of all report blocks
        [Browsable(false)]
        public override double PhysicalWidth
        {
            // Floating containers size to their widest block; stacked ones take the page width
            // between the margins.
            get
            {
                if (IsFloating)
                {
                    // This is a floating block container, report blocks don't inherit their width from the page as they
                    // would in a stacked container.  We'll go with the widest width

                    bool firstItem = true;
                    // NaN is only a seed; firstItem makes the first block's width replace it
                    // rather than go through Math.Max.
                    double width = double.NaN;

                    foreach (ReportBlockInstance rbi in _reportBlocks)
                    {
                        if (firstItem)
                        {
                            width = rbi.Metadata.PhysicalWidth;
                            firstItem = false;
                        }
                        else
                            width = Math.Max(width, rbi.Metadata.PhysicalWidth);
                    }

                    // An empty floating container still reports 96 units, so it keeps a usable
                    // width.
                    if (!firstItem)
                        return width;
                    else
                        return _minimumWidth;
                }
                else
                {
                    // This is a stacked container -- use the full width of the parent page minus margins

                    ComposedReport report = ComposedReport.GetReport(this);
                    // The trace only reports a missing report; the next line still dereferences it
                    // and throws when the container is detached.
                    Trace.WriteLineIf(report == null, "This container is not in the document hierarchy correctly.");

                    // For example, an 816-unit page with 96-unit margins on each side gives 816 -
                    // (96 + 96) = 624.
                    return report.PhysicalPageWidth - (report.LeftPageMargin.PhysicalSizeOrDefault + report.RightPageMargin.PhysicalSizeOrDefault);
                }
            }
        }

        // The report blocks selected to be rendered (with any configuration information)
        [Browsable(false)]
        public ComposerCollection<ReportBlockInstance> ReportBlocks
        {
            get { return _reportBlocks; }
        }

        // True if this is a floating block container, false if it's part of the stacked composition
        [Browsable(false)]
        public bool IsFloating
        {
            // Computed from the ancestry each time, so moving the container between a floating
            // block and a stacked list changes its sizing rules.
            get { return FloatingBlock.GetFloatingBlock(this) != null; }
        }

        #endregion

        #region Constructors

        public AlternateBlockContainer(ComposerItem parent)
            : base(parent)
        {
            _reportBlocks = new ComposerCollection<ReportBlockInstance>(this);
        }

        /// <summary>
        /// Reads child elements until the closing tag of this container; anything but Blocks goes
        /// to the base container reader.
        /// </summary>
        public AlternateBlockContainer(ComposerItem parent, XmlReader reader)
            : base(parent)
        {
            _reportBlocks = new ComposerCollection<ReportBlockInstance>(this);

            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    switch (reader.Name)
                    {
                        case _tagBlocks:
                            {
                                // An empty Blocks element has no closing tag, so it must not be
                                // scanned for children.
                                if (!reader.IsEmptyElement)
                                {
                                    // Iterate until we find and close the blocks element...
                                    while (XmlInputHelper.GetNextNamedElement(reader, "ReportBlockInstance"))
                                    {
                                        ReportBlockInstance rbi = new ReportBlockInstance(this, reader);
                                        _reportBlocks.Add(rbi);
                                    }
                                }
                                break;
                            }
                        default:
                            {
                                ReadBlockContainerElement(reader);
                                break;
                            }
                    }
                }
                else if (reader.NodeType == XmlNodeType.EndElement)
                    break;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns the item itself when it is a container, otherwise the nearest container
        /// ancestor, or null.
        /// </summary>
        public static AlternateBlockContainer GetContainer(ComposerBase item)
        {
            // Search for the alternate block container
            for (ComposerBase cb = item; cb != null; cb = cb.Parent)
            {
                AlternateBlockContainer abc = cb as AlternateBlockContainer;
                if (abc != null)
                    return abc;
            }

            // The alternate block container was not found
            return null;
        }

        /// <summary>
        /// Container properties are written before Blocks, inside one AlternateBlockContainer
        /// element; the constructor reads them back in any order.
        /// </summary>
        public override void ToXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement(_tagAlternateBlockContainer);
            WriteBlockContainer(writer);

            // Write out the blocks
            writer.WriteStartElement(_tagBlocks);
            foreach (ReportBlockInstance rbi in _reportBlocks)
            {
                rbi.ToXml(writer);
            }
            writer.WriteEndElement();

            writer.WriteEndElement();
        }

        #endregion

        #region Protected Methods

        protected override void DoCleanUp()
        {
            base.DoCleanUp();

            if (_reportBlocks != null)
                _reportBlocks.CleanUp();
        }

        // These items are notified when the report block content changes, as they are.
        protected override void OnChildCollectionChanged(ComposerBase collection, NotifyCollectionChangedEventArgs changes)
        {
            base.OnChildCollectionChanged(collection, changes);

            if (collection == _reportBlocks)
            {
                if (IsFloating)
                    this._displayTypeName = LormeNix.Reporting.Resources.ReportingResourceHelper.GetResourceString("ComposerItem_TypeName_FloatingAlternateBlockContainer");

                // One or more report block instances are probably different now -- update the widths and heights!
                OnNonDocumentPropertyChanged("PhysicalWidth");
                // These are non-document notices because the sizes are derived and not saved.
                OnNonDocumentPropertyChanged("PhysicalHeight");
            }
        }

        #endregion
    }
}
