/*
 * Wraps an RDL page footer as an editable design item. When constructed, it fills in any missing
 * item list, fixed height, style or dynamic-height expression with defaults, so the rest of the
 * class never meets a null part. The fixed Height and the DynamicHeight expression are kept in
 * step: a valid constant expression is copied back into Height. A change to the height's layout
 * value goes out as a CanvasHeight change to the footer and to the page body. Layout geometry
 * comes from DesignReportPart, with the footer supplying its own height and the page's bottom
 * margin.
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
    public class DesignPageFooter : DesignReportPart
    {
        // Rdl
        private PageFooter _rdlPageFooter;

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
        /// Each RDL part that is null is replaced by a freshly created default before its wrapper
        /// is built, and those defaults are written into the RDL object itself.
        /// </summary>
        internal DesignPageFooter(BaseDesignItem parent, PageFooter rdlPageFooter) : base(parent, rdlPageFooter)
        {
            _rdlPageFooter = rdlPageFooter;

            if (_rdlPageFooter.ReportItems == null)
            {
                _rdlPageFooter.ReportItems = CreateRDLReportItems();
            }
            // Must run in the constructor because the base class's IsPopulated, VisualChildren,
            // canvas sizes and ToXml all read the item collection this call creates.
            InitialiseReportItems(_rdlPageFooter.ReportItems);

            if (rdlPageFooter.FixedHeight == null)
            {
                rdlPageFooter.FixedHeight = CreateRDLRSize(RelativeTo.Height);
            }
            _height = new DesignRSize(this, rdlPageFooter.FixedHeight);

            if (_rdlPageFooter.Style == null)
            {
                _rdlPageFooter.Style = CreateRDLStyle();
            }
            _style = new DesignStyle(this, _rdlPageFooter.Style);

            // Setup the DynamicHeight Expression.
            if (_rdlPageFooter.DynamicHeight == null)
            {
                // The height wrapper is built first because a newly created dynamic-height
                // expression takes the fixed height's Original value as its source, so a 2cm fixed
                // height yields an expression whose source is 2cm.
                _rdlPageFooter.DynamicHeight = CreateRDLExpression(ExpressionType.ReportUnit);
                _rdlPageFooter.DynamicHeight.Source = _height.Original;
            }
            _dynamicHeight = new DesignExpression(this, _rdlPageFooter.DynamicHeight);

            // Subscribed last, after every wrapper exists, so OnHeightPropertyChanged only runs on
            // a fully built footer.
            _height.PropertyChanged += new PropertyChangedEventHandler(OnHeightPropertyChanged);
        }

        #region Public Properties

        [Expandable(ExpansionMode.NotVisible)]
        public override string DesignName
        {
            get { return ReportingResourceHelper.GetResourceString("DesignerModel_DesignPageFooter_DesignName"); }
        }

        [Category("DesignerModel_CategoryName_DesignSurface")]
        [CategoryPriority(10)]
        [Description("DesignerModel_DesignPageFooter_Description_Height")]
        [DisplayNameKey("DesignerModel_DesignPageFooter_PropertyName_Height")]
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
            // Assumes the parent is a DesignReportPage. The base CanvasHeight adds this bottom
            // margin both to the fixed height and to the lowest item bottom.
            get { return (DesignParent as DesignReportPage).BottomPageMargin.LayoutValue; }
        }

        [Category("DesignerModel_CategoryName_Behaviour")]
        [CategoryPriority(5)]
        [Description("DesignerModel_DesignPageFooter_Description_PrintOnFirstPage")]
        [DefaultValue(true)]
        public bool PrintOnFirstPage
        {
            get { return _rdlPageFooter.PrintOnFirstPage; }
            set
            {
                // Notifies only when the stored flag actually flips, so assigning the current
                // value raises nothing.
                if (_rdlPageFooter.PrintOnFirstPage != value)
                {
                    _rdlPageFooter.PrintOnFirstPage = value;
                    OnPropertyChanged("PrintOnFirstPage");
                }
            }
        }

        [Category("DesignerModel_CategoryName_Behaviour")]
        [Description("DesignerModel_DesignPageFooter_Description_PrintOnLastPage")]
        [DefaultValue(true)]
        public bool PrintOnLastPage
        {
            get { return _rdlPageFooter.PrintOnLastPage; }
            set
            {
                if (_rdlPageFooter.PrintOnLastPage != value)
                {
                    _rdlPageFooter.PrintOnLastPage = value;
                    OnPropertyChanged("PrintOnLastPage");
                }
            }
        }

        [Category("DesignerModel_CategoryName_Layout")]
        [CategoryPriority(0)]
        [Description("DesignerModel_DesignPageFooter_Description_DynamicHeight")]
        public DesignExpression DynamicHeight
        {
            get { return _dynamicHeight; }
        }
        
        #endregion

        internal override bool IsPopulated
        {
            get
            {
                // Either print flag being true is enough, so a footer that prints on the first or
                // last page reports populated even with no items, height, style or expression set.
                return base.IsPopulated || _height.IsPopulated || _style.IsPopulated ||
                    _dynamicHeight.IsPopulated || _rdlPageFooter.PrintOnFirstPage || _rdlPageFooter.PrintOnLastPage;
            }
        }

        #region ObservableItem Support

        internal override void ToXml(XmlWriter writer)
        {
            writer.WriteStartElement("PageFooter");

            // Children are written in the order Height, Style, the two print flags, then
            // DynamicHeight. base.ToXml then adds the report items before the PageFooter element
            // is closed.
            RdlPersistenceHelper.Serialize(writer, "Height", _height);
            RdlPersistenceHelper.Serialize(writer, "Style", _style);
            RdlPersistenceHelper.Serialize(writer, "PrintOnFirstPage", _rdlPageFooter.PrintOnFirstPage, true);
            RdlPersistenceHelper.Serialize(writer, "PrintOnLastPage", _rdlPageFooter.PrintOnLastPage, true);
            RdlPersistenceHelper.Serialize(writer, "DynamicHeight", _dynamicHeight);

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
            // Height is searched only when the dynamic height starts with "=", that is, when it is
            // a real expression; a constant is already copied into Height by
            // OnChildPropertyChanged.
            searcher.Search(this, "DynamicHeight", DynamicHeight);
            searcher.Search(this, "PrintOnFirstPage", PrintOnFirstPage);
            searcher.Search(this, "PrintOnLastPage", PrintOnLastPage);
            if (DynamicHeight.Expression.StartsWith("="))
            {
                searcher.Search(this, "Height", Height);
            }
            base.PerformSearch(searcher);
        }

        protected override void OnChildPropertyChanged(ObservableItem child, string propertyName)
        {
            // CanvasHeight is derived from LayoutHeight, which reads this height, so any height
            // change is reported as a CanvasHeight change.
            if (child == _height)
            {
                OnNonDesignPropertyChanged("CanvasHeight");
            }
            else if (child == _dynamicHeight)
            {
                // Only a valid constant is copied into Height. An expression starting with "="
                // leaves the fixed height at its previous value, and no Height or CanvasHeight
                // notice is raised.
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
            // The height wrapper is refreshed after the base class has refreshed its own size
            // properties.
            Height.Refresh();
        }

        protected override void ConvertSizeProperties(RSizeConvertOptions convertOptions, LormeNix.Reporting.DesignerModel.Helpers.IDocumentChangeContext context)
        {
            base.ConvertSizeProperties(convertOptions, context);
            // Height and DynamicHeight are handed over as a pair, after the base class has
            // converted its own sizes.
            ConvertDynamicSizeProperties(Height, DynamicHeight, "DynamicHeight", convertOptions, context);
        }

        #endregion

        private void OnHeightPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only LayoutValue changes matter here. The same CanvasHeight event is cascaded
            // through this footer and then passed to the page's Body; the Body step is skipped
            // when the parent is not a DesignReportPage.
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
