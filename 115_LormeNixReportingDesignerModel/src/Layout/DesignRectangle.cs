/*
 * Wraps an RDL Rectangle as a designer item, so the designer can show its page breaks, corner
 * style and corner offset as editable properties, draw it on the canvas, search it and save it as
 * XML. The constructor fills in any missing page-break, child-item and corner-offset parts on the
 * RDL object before wrapping them, so the getters can assume those wrappers exist. Corner style is
 * held only in a field and is written back through ToXml, not into the RDL object. Changing canvas
 * width or height caps an absolute corner offset at half the new size. CreateInstance builds a new
 * rectangle from an XML fragment with a unique name.
 */
namespace LormeNix.Reporting.DesignerModel.Layout
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Xml;
	using LormeNix.Reporting.DesignerModel.Attributes;
	using LormeNix.Reporting.DesignerModel.Facade;
	using LormeNix.Reporting.DesignerModel.Helpers;
	using LormeNix.Reporting.DesignerModel.Search;
    using LormeNix.Reporting.ReportEngine.Core;
    using LormeNix.Reporting.Resources;
    using LormeNix.Reporting.Services.PageProcessingService.Drawing;

    /// <summary>
	/// Represents a design Rectangle.
	/// </summary>
	[CategoryPriorityOverride("DesignerModel_CategoryName_Layout", 15)]
	[Serializable]
    public class DesignRectangle : LayoutDesignItem
    {
        /// <summary>
        /// The RDL object being edited; the constructor assigns into its PageBreakAtStart,
        /// PageBreakAtEnd, ReportItems and CornerOffset when they are null.
        /// </summary>
        private Rectangle _rdlRectangle;
        private DesignPageBreakVisibility _pageBreakAtStart;
        private DesignPageBreakVisibility _pageBreakAtEnd;
        /// <summary>
        /// Copied from the RDL object once, in the constructor; after that, edits change only this
        /// field, and ToXml writes it out.
        /// </summary>
        private CornerStyle _cornerStyle;
        private DesignRSize _cornerOffset;

        #region Constructors Region
        public DesignRectangle(BaseDesignItem parent, Rectangle rdlRectangle)
            : base(parent, rdlRectangle)
        {
            // Page breaks, child items and corner offset are each created on the RDL object before
            // their design wrapper, so no wrapper is ever built over null.
            _rdlRectangle = rdlRectangle;

            #region Page Break At Start
            // No Page break at start in RDL, create it now
            if (_rdlRectangle.PageBreakAtStart == null)
            {
                _rdlRectangle.PageBreakAtStart = CreateRDLPageBreakVisibility();
            }
            _pageBreakAtStart = new DesignPageBreakVisibility(this, _rdlRectangle.PageBreakAtStart);
            #endregion

            #region Page Break At End
            // No Page break at end in RDL, create it now
            if (_rdlRectangle.PageBreakAtEnd == null)
            {
                _rdlRectangle.PageBreakAtEnd = CreateRDLPageBreakVisibility();
            }
            _pageBreakAtEnd = new DesignPageBreakVisibility(this, _rdlRectangle.PageBreakAtEnd);
            #endregion
            if (rdlRectangle.ReportItems == null)
            {
                rdlRectangle.ReportItems = CreateRDLReportItems();
            }
            // Runs after ReportItems has been guaranteed non-null, so a rectangle with no children
            // in the RDL still gets an empty collection to hold new items.
            InitialiseReportItems(rdlRectangle.ReportItems);
            if (rdlRectangle.CornerOffset == null)
            {
                // A missing offset is created with RelativeTo.NotSet, so it is not relative and
                // UpdateCornerOffset can clamp it.
                rdlRectangle.CornerOffset = CreateRDLRSize(RelativeTo.NotSet);
            }
            _cornerOffset = new DesignRSize(this, rdlRectangle.CornerOffset);
            _cornerStyle = rdlRectangle.CornerStyle;
        }
        #endregion

        [CategoryPriority(15)]
        [Category("DesignerModel_CategoryName_Layout")]
        [TypeConverter(typeof(Converters.BoolExpressionConverter))]
        [Priority(66)]
        [Description("DesignerModel_DesignPanel_Description_PageBreakAtStart")]
        [LivePreview(LivePreviewPropertyMode.Refresh)]
        public DesignExpression PageBreakAtStart
        {
            // Exposes only the Visible expression of the page-break wrapper; the full wrapper is
            // available through PageBreakAtStartVisibility.
            get { return _pageBreakAtStart.Visible; }
        }

        [Expandable(ExpansionMode.NotVisible)]
        public DesignPageBreakVisibility PageBreakAtStartVisibility
        {
            get { return _pageBreakAtStart; }
        }

        [Category("DesignerModel_CategoryName_Layout")]
        [TypeConverter(typeof(Converters.BoolExpressionConverter))]
        [Priority(68)]
        [Description("DesignerModel_DesignPanel_Description_PageBreakAtEnd")]
        [LivePreview(LivePreviewPropertyMode.Refresh)]
        public DesignExpression PageBreakAtEnd
        {
            get { return _pageBreakAtEnd.Visible; }
        }

        [Expandable(ExpansionMode.NotVisible)]
        public DesignPageBreakVisibility PageBreakAtEndVisibility
        {
            get { return _pageBreakAtEnd; }
        }

        [Expandable(ExpansionMode.NotVisible)]
        public override ICollection<DrawCommand> DrawingCommands
        {
            get
            {
                // A new list is built on every read, so callers may keep or change it without
                // affecting the next read.
                var commands = new List<DrawCommand>();

                var resolvedStyle = ResolvedStyle;

                // The background is appended before the border, so in the list the border comes
                // after the fill.
                Helpers.DrawingHelper.AppendRectangleBackgroundCommands(commands, this, resolvedStyle);
                Helpers.DrawingHelper.AppendRectangleBorderCommands(commands, this, resolvedStyle);

                return commands;
            }
        }


        [Category("DesignerModel_CategoryName_Layout")]
        [Priority(0)]
        [DefaultValue(CornerStyle.None)]
        [Description("DesignerModel_DesignRectangle_Description_CornerStyle")]
        [Expandable(ExpansionMode.VisibleOnly)]
        [TypeConverter(typeof(Converters.CornerStyleConverter))]
        [LivePreview(LivePreviewPropertyMode.LiveUpdate)]
        [FormatPainter(ExpansionMode.VisibleOnly)]
        public CornerStyle CornerStyle
        {
            get
            {
                return _cornerStyle;
            }
            // The setter only stores the value and raises the change notification; the RDL
            // object's CornerStyle is not updated here.
            set
            {
                _cornerStyle = value;
                OnPropertyChanged("CornerStyle");
            }
        }

        [Category("DesignerModel_CategoryName_Layout")]
        [Priority(1)]
        [DefaultValue("0.0pt")]
        [Description("DesignerModel_DesignRectangle_Description_CornerOffset")]
        [Expandable(ExpansionMode.VisibleOnly)]
        [LivePreview(LivePreviewPropertyMode.LiveUpdate)]
        [FormatPainter(ExpansionMode.VisibleOnly)]
        public DesignRSize CornerOffset
        {
            get { return _cornerOffset; }
        }


        [Expandable(ExpansionMode.NotVisible)]
        public override double CanvasHeight
        {
            get { return base.CanvasHeight; }
            set 
            { 
                // The base size is set first, then the corner offset is checked against the value
                // just applied.
                base.CanvasHeight = value;
                UpdateCornerOffset(value); 
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        public override double CanvasWidth
        {
            get { return base.CanvasWidth; }
            set 
            { 
                base.CanvasWidth = value;
                UpdateCornerOffset(value); 
            }
        }

        protected static DesignRectangle CreateInstance(CreationParameters createParams)
        {
            // Starts from the localized default name; when a report is found, the report's name
            // list turns it into a generated name before it goes into the XML.
            string designName = ReportingResourceHelper.GetResourceString("DesignerModel_DesignRectangle_DefaultName");
            string xmlFragment = "<Rectangle Name=\"{0}\">\r\n         </Rectangle>";
            DesignReport report = createParams.VisualParent.GetDesignReport();
            if (report != null)
            {
                designName = report.DesignItemNames.GenerateName(designName, false);
            }

            XmlNode rdlNode = ObservableItem.CreateRDLFragment(string.Format(xmlFragment, designName));
            // The new RDL rectangle is tied to the visual parent's owner report and link, then
            // wrapped; the wrapper's constructor adds the default page breaks, items and corner
            // offset.
            Rectangle rdlRectangle = new Rectangle(createParams.VisualParent.GetOwnerReport(), createParams.VisualParent.Link, rdlNode);
            DesignRectangle designRectangle = new DesignRectangle(createParams.VisualParent, rdlRectangle);

            designRectangle.InitialiseCreatedItem(createParams);

            return designRectangle;
        }

        /// <summary>
        /// Writes a Rectangle element with the base content and page breaks from ToInnerXml, but
        /// without the CornerStyle and CornerOffset that ToXml adds.
        /// </summary>
        public static void ToRectangleXml(System.Xml.XmlWriter writer, DesignRectangle panel)
        {
            writer.WriteStartElement("Rectangle");

            panel.ToInnerXml(writer);

            writer.WriteEndElement(); 
        }

        internal override void ToXml(XmlWriter writer)
        {
            writer.WriteStartElement("Rectangle");

            ToInnerXml(writer);

            // CornerStyle.None is passed as the default value beside the current style.
            RdlPersistenceHelper.Serialize(writer, "CornerStyle", _cornerStyle.ToString(),
                                           CornerStyle.None.ToString());

            RdlPersistenceHelper.Serialize(writer, "CornerOffset", _cornerOffset);

            writer.WriteEndElement();
        }


        /// <summary>
        /// Shared by ToXml and ToRectangleXml: base content first, then the two page-break
        /// wrappers, all inside an element the caller has opened.
        /// </summary>
        protected internal void ToInnerXml(XmlWriter writer)
        {
            base.ToXml(writer);
            RdlPersistenceHelper.Serialize(writer, "PageBreakAtStart", _pageBreakAtStart);
            RdlPersistenceHelper.Serialize(writer, "PageBreakAtEnd", _pageBreakAtEnd);
        }

        internal override void PerformSearch(BaseSearcher searcher)
        {
            searcher.Search(this, "PageBreakAtStart", PageBreakAtStart);
            searcher.Search(this, "PageBreakAtEnd", PageBreakAtEnd);

            // The exact-type check means subclasses still search the page breaks and base
            // properties, but not CornerStyle or CornerOffset.
            if (GetType() == typeof(DesignRectangle))
            {
                searcher.Search(this, "CornerStyle", CornerStyle);
                searcher.Search(this, "CornerOffset", CornerOffset);
            }

            base.PerformSearch(searcher);
        }

        protected override void RefreshVisualSizeProperties()
        {
            base.RefreshVisualSizeProperties();
            // The corner offset is refreshed after the base sizes, so it is updated along with
            // them.
            CornerOffset.Refresh();
        }

        protected override void ConvertSizeProperties(RSizeConvertOptions convertOptions, IDocumentChangeContext context)
        {
            base.ConvertSizeProperties(convertOptions, context);

        }
        internal override bool TryGetValidEnumValues(Type enumType, DesignExpression expression, out List<object> validValues)
        {
            // For the DataElementOutput expression, the editor gets exactly these four values; any
            // other enum type or expression is handled by the base class.
            if (expression == DataElementOutput && enumType == typeof(DataElementOutputEnum))
            {
                validValues = new List<object>
                                  {
                                      DataElementOutputEnum.NoOutput,
                                      DataElementOutputEnum.Output,
                                      DataElementOutputEnum.Auto,
                                      DataElementOutputEnum.ContentsOnly
                                  };
                return true;
            }
            return base.TryGetValidEnumValues(enumType, expression, out validValues);
        }

        /// <summary>
        /// Clamps only an absolute, literal offset to half of the dimension just set. For example,
        /// with an offset of 15 and a new height of 20, the cap is 10, so the offset becomes 10 and
        /// a CornerOffset change is raised. Width and height each clamp against their own new
        /// value.
        /// </summary>
        private void UpdateCornerOffset(double newValue)
        {
            if (!_cornerOffset.IsRelative && !_cornerOffset.IsExpression)
            {
                if (_cornerOffset.LayoutValue > (newValue / 2))
                {
                    _cornerOffset.LayoutValue = newValue / 2;
                    OnPropertyChanged("CornerOffset");
                }
            }
        }

    }
}
