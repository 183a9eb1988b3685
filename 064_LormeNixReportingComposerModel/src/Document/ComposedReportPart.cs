using System;
using System.Collections.Specialized;
using System.Xml;

namespace LormeNix.Reporting.ComposerModel.Document
{
    /// <summary>
    /// One of a report's header, body or footer: stacked containers plus one page-level floating
    /// container.
    /// </summary>
    public class ComposedReportPart : ComposerItem
    {
        private const string _tagStackedContainers = "StackedContainers";
        internal const string _tagPageBlocks = "PageBlocks";

        FloatingBlockContainer _pageBlocks;
        ComposerCollection<ReportBlockContainer> _stackedContainers;

        #region Properties

        public double PhysicalHeight
        {
            get
            {
                // A part not attached to a report reports height 0.
                double height = 0;

                ComposedReport report = ComposedReport.GetReport(this);
                if (report != null)
                {
                    // If this is this body, subtract header and footer from the height of the page
                    if (this == report.Body)
                    {
                        // The body gets what is left of the page, e.g. 1056 - (96 + 100 + 96 + 60)
                        // = 704.
                        height = report.PhysicalPageHeight - (report.TopPageMargin.PhysicalSizeOrDefault
                            + report.Header.PhysicalHeight
                            + report.BottomPageMargin.PhysicalSizeOrDefault
                            + report.Footer.PhysicalHeight);
                    }
                    else
                    {
                        // Measure the height by adding up the stacked containers.  Floating blocks don't contribute to the set/main report height.
                        foreach (ReportBlockContainer rbc in _stackedContainers)
                        {
                            height += rbc.PhysicalHeight;
                        }

                        // Footers can contain floating blocks, since the footer is a full page below the body of the report.  If these are taller   than the normal containers, take the max of the two.
                        if (this == report.Footer)
                            height = Math.Max(height, _pageBlocks.PhysicalHeight);
                    }
                }

                return height;
            }
        }

        public ComposerCollection<ReportBlockContainer> StackedContainers
        {
            get { return _stackedContainers; }
        }

        public FloatingBlockContainer PageBlocks
        {
            get { return _pageBlocks; }
        }

        #endregion

        #region Constructors

        public ComposedReportPart(ComposedReport parent)
            : base(parent)
        {
            _stackedContainers = new ComposerCollection<ReportBlockContainer>(this);
            _pageBlocks = new FloatingBlockContainer(this, true);   // Create the parent page blocks
        }

        public ComposedReportPart(ComposedReport parent, XmlReader reader)
            : base(parent)
        {
            _stackedContainers = new ComposerCollection<ReportBlockContainer>(this);

            // An empty part element has no children, so reading must stop here and not consume
            // following siblings.
            if (!reader.IsEmptyElement)
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        switch (reader.Name)
                        {
                            case _tagPageBlocks:
                                {
                                    _pageBlocks = new FloatingBlockContainer(this, reader);
                                    break;
                                }
                            case _tagStackedContainers:
                                {
                                    ReadStackedContainers(reader);
                                    break;
                                }
                        }
                    }
                    else if (reader.NodeType == XmlNodeType.EndElement)
                        break;
                }
            }

            // Page blocks are optional in the XML; one is always created so PageBlocks, ToXml and
            // PhysicalHeight never see null.
            if (_pageBlocks == null)
            {
                _pageBlocks = new FloatingBlockContainer(this, true);   // Create the parent page blocks
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Includes the item itself, so a part passed in is returned as is.
        /// </summary>
        public static ComposedReportPart GetReportPart(ComposerBase baseItem)
        {
            // Search parent nodes for a ComposedReport item
            for (ComposerBase current = baseItem; current != null; current = current.Parent)
            {
                ComposedReportPart reportPart = current as ComposedReportPart;
                if (reportPart != null)
                    return reportPart;
            }

            // We didn't find a report owner -- this is occasionally code's intention, and sometimes not, so we won't trace.
            return null;
        }

        #endregion

        #region Private Methods

        void ReadStackedContainers(XmlReader reader)
        {
            // Unknown child element names are ignored.
            if (!reader.IsEmptyElement)
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        switch (reader.Name)
                        {
                            case AlternateBlockContainer._tagAlternateBlockContainer:
                                {
                                    _stackedContainers.Add(new AlternateBlockContainer(this, reader));
                                    break;
                                }
                            case "FloatingBlockContainer":
                                {
                                    _stackedContainers.Add(new FloatingBlockContainer(this, reader));
                                    break;
                                }
                        }
                    }
                    else if (reader.NodeType == XmlNodeType.EndElement)
                        break;
                }
            }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Writes only the children; the caller supplies the enclosing element.
        /// </summary>
        public override void ToXml(System.Xml.XmlWriter writer)
        {
            // Page blocks are written before the stacked list, matching the order they are read
            // back in.
            _pageBlocks.ToXml(writer);

            writer.WriteStartElement(_tagStackedContainers);
            foreach (ReportBlockContainer rbc in _stackedContainers)
            {
                rbc.ToXml(writer);
            }
            writer.WriteEndElement();
        }

        protected override void OnChildPropertyChanged(ComposerBase source, string property, bool isDocProperty)
        {
            base.OnChildPropertyChanged(source, property, isDocProperty);

            // Only height changes on the page blocks matter, since they only count toward the
            // footer's height.
            if (source == _pageBlocks)
            {
                if (property == "PhysicalHeight")
                {
                    // The page blocks have changed height -- notify that the height of this report may have changed.  This is required when editing in the footer.
                    OnNonDocumentPropertyChanged("PhysicalHeight");
                }
            }
            else if (source is ReportBlockContainer && source.Parent == this)
            {
                // Notify that the height of the report has changed because of property changes in the child containers....
                OnNonDocumentPropertyChanged("PhysicalHeight");
            }
        }

        protected override void OnChildCollectionChanged(ComposerBase collection, NotifyCollectionChangedEventArgs changes)
        {
            base.OnChildCollectionChanged(collection, changes);

            // Notify that the height of the report has changed because of additions/deletions/moves
            if (collection == _stackedContainers)
                OnNonDocumentPropertyChanged("PhysicalHeight");
        }

        protected override void DoCleanUp()
        {
            base.DoCleanUp();

            if (_pageBlocks != null)
                _pageBlocks.CleanUp();

            if (_stackedContainers != null)
                _stackedContainers.CleanUp();
        }

        public override string ToString()
        {
            ComposedReport report = ComposedReport.GetReport(this);
            if (report != null)
            {
                if (this == report.Header)
                    return "Composed Report Header";

                if (this == report.Body)
                    return "Composed Report Body";

                if (this == report.Footer)
                    return "Composed Report Footer";
            }
            return "Unknown Report Part";
        }
        #endregion
    }
}
