/*
 * Wraps an RDL page header as an editable design item, with a fixed height, a style, a bookmark
 * expression and a dynamic-height expression. The constructor creates any of these that the RDL
 * lacks, writing the defaults back into the RDL header before wrapping them. DynamicHeight and
 * Height are linked both ways: a new dynamic height starts from the fixed height's value, and a
 * valid constant entered later is copied back into Height. Layout-value changes to the height are
 * cascaded as CanvasHeight to the header and to the page body. The header sits below the page's
 * top margin, unlike the base class, which places report parts at the top edge.
 */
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

namespace LormeNix.Reporting.DesignerModel.Layout
{
    [Serializable]
    public class DesignPageHeader : DesignReportPart
    {
        // Rdl
        private PageHeader _rdlPageHeader;

        // Design Properties
        private DesignRSize _height;
        /// <summary>
        /// Wraps the RDL style; this class reads it only for IsPopulated and ToXml and exposes no
        /// property for it.
        /// </summary>
        private DesignStyle _style;

        // RDL Properties
        private DesignExpression _dynamicHeight;
        /// <summary>
        /// Bookmark expression, created as a string-typed expression when the RDL header has none.
        /// </summary>
        private DesignExpression _bookmark;

        internal DesignPageHeader(BaseDesignItem parent, PageHeader rdlPageHeader) : base(parent, rdlPageHeader)
        {
            // Every missing RDL part is created and stored on the RDL header before its wrapper is
            // built, so no wrapper ever holds a null.
            _rdlPageHeader = rdlPageHeader;

            if (_rdlPageHeader.ReportItems == null)
            {
                _rdlPageHeader.ReportItems = CreateRDLReportItems();
            }
            // Must come before any use of DesignItems: the base class's IsPopulated, canvas sizes,
            // VisualChildren and ToXml all read the collection this call creates.
            InitialiseReportItems(_rdlPageHeader.ReportItems);

            if (_rdlPageHeader.FixedHeight == null)
            {
                _rdlPageHeader.FixedHeight = CreateRDLRSize(RelativeTo.Height);
            }
            _height = new DesignRSize(this, _rdlPageHeader.FixedHeight);

            if (_rdlPageHeader.Style == null)
            {
                _rdlPageHeader.Style = CreateRDLStyle();
            }
            _style = new DesignStyle(this, _rdlPageHeader.Style);

            if (_rdlPageHeader.Bookmark == null)
            {
                _rdlPageHeader.Bookmark = CreateRDLExpression(ExpressionType.String);
            }
            _bookmark = new DesignExpression(this, _rdlPageHeader.Bookmark);

            // Setup the DynamicHeight Expression.
            if (_rdlPageHeader.DynamicHeight == null)
            {
                // _height already exists at this point, so a new expression is seeded with the
                // fixed height's Original value. A 3cm fixed height gives an expression whose
                // source is 3cm.
                _rdlPageHeader.DynamicHeight = CreateRDLExpression(ExpressionType.ReportUnit);
                _rdlPageHeader.DynamicHeight.Source = _height.Original;
            }
            _dynamicHeight = new DesignExpression(this, _rdlPageHeader.DynamicHeight);

            // Hooked up only after every wrapper is in place, so the handler never runs on a
            // partly built header.
            _height.PropertyChanged += new PropertyChangedEventHandler(OnHeightPropertyChanged);
        }

        #region Public Properties

        [Expandable(ExpansionMode.NotVisible)]
        public override string DesignName
        {
            get { return ReportingResourceHelper.GetResourceString("DesignerModel_DesignPageHeader_DesignName"); }
        }

        [Expandable(ExpansionMode.NotVisible)]
        public override double CanvasTop
        {
            // Overrides the base class's top of 0 with the page's top margin, and assignments are
            // ignored; the parent must be a DesignReportPage or this getter throws.
            get { return (DesignParent as DesignReportPage).TopPageMargin.LayoutValue; }
            set { }
        }

        [Category("DesignerModel_CategoryName_DesignSurface")]
        [CategoryPriority(10)]
        [Description("DesignerModel_DesignPageHeader_Description_Height")]
        [DisplayNameKey("DesignerModel_DesignPageHeader_PropertyName_Height")]
        public DesignRSize Height
        {
            get { return _height; }
        }

        [Expandable(ExpansionMode.NotVisible)]
        public override double LayoutHeight
        {
            get { return _height.LayoutValue; }
        }

        public override double VerticalMargin
        {
            // Added by the base CanvasHeight both to LayoutHeight and to the lowest item bottom,
            // so the header's canvas covers the margin above it.
            get { return (DesignParent as DesignReportPage).TopPageMargin.LayoutValue; }
        }

        [Category("DesignerModel_CategoryName_Behaviour")]
        [CategoryPriority(5)]
        [Description("DesignerModel_DesignPageHeader_Description_PrintOnFirstPage")]
        [DefaultValue(true)]
        public bool PrintOnFirstPage
        {
            get { return _rdlPageHeader.PrintOnFirstPage; }
            set
            {
                // Raises PrintOnFirstPage only on an actual change; repeating the current value
                // does nothing.
                if (_rdlPageHeader.PrintOnFirstPage != value)
                {
                    _rdlPageHeader.PrintOnFirstPage = value;
                    OnPropertyChanged("PrintOnFirstPage");
                }
            }
        }

        [Category("DesignerModel_CategoryName_Behaviour")]
        [Description("DesignerModel_DesignPageHeader_Description_PrintOnLastPage")]
        [DefaultValue(true)]
        public bool PrintOnLastPage
        {
            get { return _rdlPageHeader.PrintOnLastPage; }
            set
            {
                // Same rule as PrintOnFirstPage: unchanged values raise no notification.
                if (_rdlPageHeader.PrintOnLastPage != value)
                {
                    _rdlPageHeader.PrintOnLastPage = value;
                    OnPropertyChanged("PrintOnLastPage");
                }
            }
        }

        [Category("DesignerModel_CategoryName_Behaviour")]
        [Description("DesignerModel_DesignPageHeader_Description_Bookmark")]
        [LivePreview(LivePreviewPropertyMode.NotSupported)]
        public DesignExpression Bookmark
        {
            get { return _bookmark; }
        }

        [Category("DesignerModel_CategoryName_Layout")]
        [CategoryPriority(0)]
        [Description("DesignerModel_DesignPageHeader_Description_DynamicHeight")]
        public DesignExpression DynamicHeight
        {
            get { return _dynamicHeight; }
        }
        
        #endregion

        internal override bool IsPopulated
        {
            get
            {
                // Bookmark is not consulted here. A header with either print flag true reports
                // populated even if it has no items or styling.
                return base.IsPopulated || _height.IsPopulated || _style.IsPopulated || _dynamicHeight.IsPopulated ||
                    _rdlPageHeader.PrintOnFirstPage || _rdlPageHeader.PrintOnLastPage;
            }
        }

        #region ObservableItem Support

        internal override void ToXml(XmlWriter writer)
        {
            writer.WriteStartElement("PageHeader");

            // Writes Height, Style, both print flags, DynamicHeight and Bookmark in that order
            // inside PageHeader; base.ToXml appends the report items before the element closes.
            RdlPersistenceHelper.Serialize(writer, "Height", _height);
            RdlPersistenceHelper.Serialize(writer, "Style", _style);
            RdlPersistenceHelper.Serialize(writer, "PrintOnFirstPage", _rdlPageHeader.PrintOnFirstPage, true);
            RdlPersistenceHelper.Serialize(writer, "PrintOnLastPage", _rdlPageHeader.PrintOnLastPage, true);
            RdlPersistenceHelper.Serialize(writer, "DynamicHeight", _dynamicHeight);
            RdlPersistenceHelper.Serialize(writer, "Bookmark", _bookmark);

            base.ToXml(writer);

            writer.WriteEndElement();
        }

        internal override List<DesignProperty> GetComparisonProperties(bool beingExpanded)
        {
            List<DesignProperty> properties = base.GetComparisonProperties(beingExpanded);

            // A valid constant dynamic height already holds the height value, so Height is left
            // out of comparison to avoid listing it twice.
            if (_dynamicHeight.IsValidExpression && _dynamicHeight.IsConstantExpression())
            {
                RemoveProperty(properties, "Height", typeof(DesignRSize));
            }
            return properties;
        }

        internal override void PerformSearch(BaseSearcher searcher)
        {
            // Bookmark is always searched. Height is added only when DynamicHeight starts with
            // "=", because a constant dynamic height is already mirrored into Height.
            searcher.Search(this, "DynamicHeight", DynamicHeight);
            searcher.Search(this, "PrintOnFirstPage", PrintOnFirstPage);
            searcher.Search(this, "PrintOnLastPage", PrintOnLastPage);
            searcher.Search(this, "Bookmark", Bookmark);
            if (DynamicHeight.Expression.StartsWith("="))
            {
                searcher.Search(this, "Height", Height);
            }
            base.PerformSearch(searcher);
        }

        protected override void OnChildPropertyChanged(ObservableItem child, string propertyName)
        {
            // LayoutHeight reads this height, so a height change is passed on as CanvasHeight.
            if (child == _height)
            {
                OnNonDesignPropertyChanged("CanvasHeight");
            }
            else if (child == _dynamicHeight)
            {
                // A valid constant such as 2cm becomes the new fixed height and raises Height and
                // CanvasHeight. A non-constant or invalid expression leaves Height untouched and
                // raises nothing.
                if (_dynamicHeight.IsValidExpression && _dynamicHeight.IsConstantExpression())
                {
                    _height.Original = _dynamicHeight.GetConstantSymbol();
                    OnNonDesignPropertyChanged("Height");
                    OnNonDesignPropertyChanged("CanvasHeight");
                }
            }
        }

        protected override void RefreshVisualSizeProperties()
        {
            base.RefreshVisualSizeProperties();
            // Runs after the base refresh so the height wrapper is refreshed last.
            Height.Refresh();
        }

        protected override void ConvertSizeProperties(RSizeConvertOptions convertOptions, LormeNix.Reporting.DesignerModel.Helpers.IDocumentChangeContext context)
        {
            base.ConvertSizeProperties(convertOptions, context);
            // Converts Height together with its DynamicHeight expression, after the base class's
            // own size conversion.
            ConvertDynamicSizeProperties(Height, DynamicHeight, "DynamicHeight", convertOptions, context);
        }

        #endregion

        private void OnHeightPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Reacts only to LayoutValue. The CanvasHeight event is cascaded on this header and
            // then given to the page Body, which is skipped when the parent is not a
            // DesignReportPage.
            if (e.PropertyName == "LayoutValue")
            {
                PropertyChangedEventArgs propertyChangedEventArgs = new PropertyChangedEventArgs("CanvasHeight");
                OnCascadePropertyChanged(propertyChangedEventArgs);

                DesignReportPage designReportPage = DesignParent as DesignReportPage;
                if (designReportPage != null)
                {
                    designReportPage.Body.OnCascadeParentPropertyChanged(propertyChangedEventArgs);
                }
            }
        }
    }
}
