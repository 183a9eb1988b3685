/*
 * Shared base for page header and footer design items. It holds the contained layout items and
 * works out the part's canvas geometry from the parent page's width and margins and from the
 * extents of those items. Subclasses supply LayoutHeight and VerticalMargin, and must call
 * InitialiseReportItems, since this constructor leaves the item collection unset.
 * CalculateLegalCanvasBounds uses the ConstrainToMargins flag to choose between the printable page
 * width and unbounded placement.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Search;
using LormeNix.Reporting.ReportEngine.Core;

namespace LormeNix.Reporting.DesignerModel.Layout
{
    [Serializable]
    public class DesignReportPart : VisualDesignItem
    {
        // RDL Properties
        private DesignItems _designItems;

        // Internal Members
        private bool _constrainToMargins;

        /// <summary>
        /// _designItems stays null here until a derived constructor calls InitialiseReportItems.
        /// </summary>
        internal DesignReportPart(BaseDesignItem parent, ReportLink rdlReportLink) : base(parent, rdlReportLink)
        {
        }

        #region Public Properties

        [Expandable(ExpansionMode.NotVisible)]
        public DesignItems DesignItems
        {
            get { return _designItems; }
        }

        [Expandable(ExpansionMode.NotVisible)]
        public override double CanvasLeft
        {
            // Parts start at the page's left margin; the parent must be a DesignReportPage, and
            // assignments are ignored.
            get { return (DesignParent as DesignReportPage).LeftPageMargin.LayoutValue; }
            set { }
        }

        [Expandable(ExpansionMode.NotVisible)]
        public override double CanvasTop
        {
            get { return 0; }
            set { }
        }

        [Expandable(ExpansionMode.NotVisible)]
        public override double CanvasWidth
        {
            get
            {
                double pageWidth = 0.0;
                double maxWidth = 0.0;

                DesignReportPage designReportPage = DesignParent as DesignReportPage;
                if (designReportPage != null)
                {
                    pageWidth = designReportPage.PageWidth.LayoutValue;
                }

                foreach (LayoutDesignItem layoutDesignItem in DesignItems)
                {
                    double right = layoutDesignItem.CanvasLeft + layoutDesignItem.CanvasWidth;
                    maxWidth = Math.Max(maxWidth, right);
                }
                // The widest of the page width and the furthest item right edge, never below 0:
                // with a page width of 600 and an item at left 500 with width 200, the result is
                // 700. With no page parent, only the items count.
                return Math.Max(Math.Max(maxWidth, pageWidth), 0.0);
            }
            set { }
        }

        [Expandable(ExpansionMode.NotVisible)]
        public override double AvailableCanvasWidth
        {
            get
            {
                double pageWidth = 0;

                DesignReportPage designReportPage = DesignParent as DesignReportPage;
                if (designReportPage != null)
                {
                    // Page width minus both side margins: an 800 wide page with margins of 50 and
                    // 50 gives 700. Without a page parent the result is 0.
                    pageWidth = designReportPage.PageWidth.LayoutValue -
                        (designReportPage.LeftPageMargin.LayoutValue + designReportPage.RightPageMargin.LayoutValue);
                }
                return pageWidth;
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        public override double CanvasHeight
        {
            get 
            {
                double fixedHeight = LayoutHeight + VerticalMargin;
                double maxBottom = 0;
                foreach (LayoutDesignItem layoutDesignItem in DesignItems)
                {
                    double bottom = layoutDesignItem.CanvasTop + layoutDesignItem.CanvasHeight;
                    maxBottom = Math.Max(maxBottom, bottom);
                }
                maxBottom += VerticalMargin;

                // The larger of the fixed height and the lowest item bottom, each plus
                // VerticalMargin and never below 0. For LayoutHeight 50, margin 20 and an item
                // bottom of 80, this gives max(100, 70) = 100.
                return Math.Max(Math.Max(maxBottom, fixedHeight), 0.0);
            }
            set { }
        }

        [Expandable(ExpansionMode.NotVisible)]
        public virtual double LayoutHeight
        {
            // Fallback of 1000 for parts that do not override it; header and footer return their
            // fixed height instead.
            get { return 1000; }
        }

        [Expandable(ExpansionMode.NotVisible)]
        public virtual double VerticalMargin
        {
            get { return 0.0; }
        }

        #endregion

        #region Implementation BaseItem

        [Expandable(ExpansionMode.NotVisible)]
        internal override bool IsPopulated
        {
            // Reads only the items; derived classes OR their own properties onto this. It throws
            // if InitialiseReportItems has not been called.
            get { return _designItems.IsPopulated; }
        }

        #endregion

        #region Implement VisualDesignItem

        public override List<VisualDesignItem> VisualChildren
        {
            get
            {
                // With no items, the base list is returned. Otherwise every item is copied into a
                // new list, so callers that change the returned list do not alter the collection.
                if (_designItems.Count > 0)
                {
                    List<VisualDesignItem> visualChildren = new List<VisualDesignItem>();

                    foreach (LayoutDesignItem layoutDesignItem in _designItems)
                    {
                        visualChildren.Add(layoutDesignItem);
                    }
                    return visualChildren;
                }
                else
                {
                    return base.VisualChildren;
                }
            }
        }

        #endregion

        [Expandable(ExpansionMode.NotVisible)]
        internal bool ConstrainToMargins
        {
            // Set from outside this class; only CalculateLegalCanvasBounds reads it.
            get { return _constrainToMargins; }
            set { _constrainToMargins = value; }
        }

        #region ObservableItem Support

        internal override void ToXml(XmlWriter writer)
        {
            // Writes the items with no enclosing element; header and footer open and close their
            // own element around this call.
            RdlPersistenceHelper.Serialize(writer, _designItems);
        }

        #endregion

        public override string ToString()
        {
            return string.Empty;
        }

        internal void InitialiseReportItems(ReportItems items)
        {
            _designItems = new DesignItems(this, items);
            // Subscribes to the new collection so additions and removals reach
            // OnDesignItemsCollectionChanged.
            _designItems.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(OnDesignItemsCollectionChanged);
        }

        public override System.Windows.Rect CalculateLegalCanvasBounds()
        {
            System.Windows.Rect bounds;

            DesignReportPage designReportPage = DesignParent as DesignReportPage;
            if (designReportPage != null)
            {
                double width;
                double height;

                if (ConstrainToMargins)
                {
                    width = designReportPage.PageWidth.LayoutValue - 
                        (designReportPage.LeftPageMargin.LayoutValue + designReportPage.RightPageMargin.LayoutValue);
                    // Constrained bounds use the printable width and the part's own LayoutHeight,
                    // starting at CanvasLeft and CanvasTop.
                    height = LayoutHeight;
                }
                else
                {
                    // Unconstrained placement keeps the part's origin but allows any size.
                    width = double.MaxValue;
                    height = double.MaxValue;
                }

                bounds = new System.Windows.Rect(CanvasLeft, CanvasTop, width, height);
            }
            else
            {
                // Without a page parent, the bounds start at the origin and are unlimited.
                bounds = new System.Windows.Rect(0, 0, double.MaxValue, double.MaxValue);
            }

            return bounds;
        }
    }
}
