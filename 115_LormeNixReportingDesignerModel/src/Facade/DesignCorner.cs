/*
 * Represents the corner cell of a matrix in the designer, holding the report items placed in it
 * and deriving its position and size from its parent instead of storing them. Left and top follow
 * any visual parent. Width and height come from a DesignMatrix parent's total row-group width and
 * total column-grouping height, so a corner under a non-matrix parent has zero size. Its visual
 * children are its report items. Serialization writes them inside a Corner element, and newly
 * added visual items are forwarded towards the matrix.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Xml;
using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.DesignerModel.Layout;

using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.DesignerModel.Facade
{
    public class DesignCorner : VisualDesignItem
    {
        Corner _rdlCorner;
        DesignItems _DesignItems;
        #region Construction
        internal DesignCorner(BaseDesignItem parent, Corner rdlCorner) : base(parent, rdlCorner)
        {
            _rdlCorner = rdlCorner;
            // Ensures an RDL ReportItems list exists, so the DesignItems wrapper, IsPopulated and
            // VisualChildren never see a null collection.
            if (_rdlCorner.ReportItems == null)
                _rdlCorner.ReportItems = CreateRDLReportItems();
            _DesignItems = new DesignItems(this, _rdlCorner.ReportItems);
            
        }
        #endregion

        #region Facade properties

        #region Rdl Object Model
        #endregion

        #region Facade Object Model
        [Expandable(ExpansionMode.NotVisible)]
        public DesignItems DesignItems
        {
            get { return _DesignItems; }
        }

        [Expandable(ExpansionMode.NotVisible)]
        public override string DesignName
        {
            get { return ReportingResourceHelper.GetResourceString("DesignerModel_DesignCorner_DesignName"); }
        }

        internal override bool IsPopulated
        {
            get { return _DesignItems.IsPopulated; }
        }

        [Expandable(ExpansionMode.NotVisible)]
        public override double CanvasLeft
        {
            get
            {
                // Falls back to 0 when the parent is not a VisualDesignItem. The setter ignores
                // assigned values because the position is recomputed from the parent on every
                // read.
                double left = 0;
                var parent = DesignParent as VisualDesignItem;
                if (parent != null)
                {
                    left = parent.CanvasLeft;
                }
                return left;
            }

            set
            {
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        public override double CanvasTop
        {
            get
            {
                double top = 0;
                var parent = DesignParent as VisualDesignItem;
                if (parent != null)
                {
                    top = parent.CanvasTop;
                }
                return top;
            }

            set
            {
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        public override double CanvasWidth
        {
            get
            {
                // Example: under a DesignMatrix whose row groups total 2.5, the corner is 2.5
                // wide; under any other parent it is 0, and assignments are ignored.
                double width = 0;
                var parent = DesignParent as DesignMatrix;
                if (parent != null)
                {
                    width = parent.TotalRowGroupWidth;
                }
                return width;
            }
            set
            {
            }
        

        }

        [Expandable(ExpansionMode.NotVisible)]
        public override double CanvasHeight
        {
            get
            {
                // Follows the same pattern as CanvasWidth, using the matrix's total
                // column-grouping height.
                double height = 0;
                var parent = DesignParent as DesignMatrix;
                if (parent != null)
                {
                    height = parent.TotalColumnGroupingHeight;
                }
                return height;
            }
            set
            {
            }
        }

        #endregion
        [Expandable(ExpansionMode.NotVisible)]
        public override List<VisualDesignItem> VisualChildren
        {
            get
            {
                // With no items, the base implementation decides the children. Otherwise the
                // foreach casts each item to LayoutDesignItem, so an item of any other type would
                // throw InvalidCastException.
                if (_DesignItems.Count < 1) 
                    return base.VisualChildren;
                var items = new List<VisualDesignItem>();
                foreach (LayoutDesignItem item in _DesignItems)
                {
                    items.Add(item);
                }
                return items;
            }
        }

        #endregion

        #region Serialization Rdl
        internal override void ToXml(XmlWriter writer)
        {
            writer.WriteStartElement("Corner");
            _DesignItems.ToXml(writer);
            writer.WriteEndElement();
        }
        #endregion

        #region tree maintenance
        internal override void OnVisualItemsAdded(IEnumerable<VisualDesignItem> childItems)
        {
            // Hands the added items to ForwardVisualItemInsertion with the DesignMatrix type,
            // instead of handling them in the corner itself.
            ForwardVisualItemInsertion(typeof(DesignMatrix), childItems);
        }
        #endregion
    }

}
