/*
 * Wraps one engine RowGrouping of a matrix for the designer, with a width and either static rows
 * or dynamic, grouped rows. A grouping counts as dynamic exactly when it has no static rows, and
 * that mode steers its display name, help key, visual children, property lists, search and
 * comparison children. Its position and height are derived from the owning DesignMatrix: the left
 * edge from the widths of the groupings before it, the top from the matrix corner, and the height
 * from the matrix rows. Width changes are passed back to the matrix through ProcessSizeChange.
 * DesignRowGroupings is the collection that creates one wrapper per engine RowGrouping.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Xml;

using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.DesignerModel.Search;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.DesignerModel.Facade
{
   [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = ExceptionMessage.JustificationMessageForInheritance)]
   public class DesignRowGrouping : VisualDesignItem
   {
      RowGrouping _rdlRowGrouping;

      /// <summary>
      /// These wrappers are created once in the constructor. _dynamicRows can later be replaced
      /// through the DynamicRows setter, while _width and _staticRows are never reassigned.
      /// </summary>
      DesignRSize _width;
      DesignDynamicRows _dynamicRows;
      DesignStaticRows _staticRows;

      /// <summary>
      /// Fills in a default width, dynamic rows and static rows on the engine object when they are
      /// absent. This means the wrappers below never wrap null, and their edits land in the engine
      /// model.
      /// </summary>
      internal DesignRowGrouping(BaseDesignItem parent, RowGrouping rdlRowGrouping)
         : base(parent, rdlRowGrouping)
      {
         _rdlRowGrouping = rdlRowGrouping;
         UsesEditor = true;

         if (_rdlRowGrouping.Width == null)
         {
            _rdlRowGrouping.Width = CreateRDLRSize(RelativeTo.Width);
         }
         _width = new DesignRSize(this, _rdlRowGrouping.Width);
         // Ties width edits to the owning matrix's layout through OnWidthPropertyChanged.
         _width.PropertyChanged += new PropertyChangedEventHandler(OnWidthPropertyChanged);

         if (_rdlRowGrouping.DynamicRows == null)
         {
            _rdlRowGrouping.DynamicRows = CreateRDLDynamicRows();
         }
         _dynamicRows = new DesignDynamicRows(this, _rdlRowGrouping.DynamicRows);

			if (_rdlRowGrouping.StaticRows == null)
			{
				_rdlRowGrouping.StaticRows = CreateRDLStaticRows();
			}
			_staticRows = new DesignStaticRows(this, _rdlRowGrouping.StaticRows);
		}

      /// <summary>
      /// The name is read on every call, so it changes as soon as static rows are added or removed;
      /// ObjectTypeText follows it.
      /// </summary>
      [Expandable(ExpansionMode.NotVisible)]
      public override string DesignName
      {
         get
         {
            if (IsDynamic)
            {
               return ReportingResourceHelper.GetResourceString(@"DesignerModel_DesignRowGrouping_DesignName");
            }
            else
            {
               return ReportingResourceHelper.GetResourceString(@"DesignerModel_DesignRowGrouping_DesignName_Static");
            }
         }
      }

		public override string ObjectTypeText
		{
			get { return DesignName; }
		}

		[Expandable(ExpansionMode.VisibleOnly), Category(@"DesignerModel_CategoryName_Layout"), Description(@"DesignerModel_DesignRowGrouping_Description_Width"), Priority(0), CategoryPriority(30), LivePreview(LivePreviewPropertyMode.Refresh)]
      public DesignRSize Width
      {
         get { return _width; }
      }

      [Expandable(ExpansionMode.NotVisible)]
      public bool IsDynamic
      {
         get
         {
            // Dynamic rows always exist after construction, so the static row count alone decides
            // the mode.
            return (_staticRows.Count == 0);
         }
      }

      [Expandable(ExpansionMode.NotVisible)]
      public DesignDynamicRows DynamicRows
      {
         get { return _dynamicRows; }
         set
         {
            if (_dynamicRows != value)
            {
               _dynamicRows = value;
               OnPropertyChanged("DynamicRows");
            }
         }
      }

		[Expandable(ExpansionMode.NotVisible)]
		public ObservableCollection<DesignStaticRow> StaticRows
      {
			get { return _staticRows; }
      }

      #region BaseDesignItem Interface

      /// <summary>
      /// Only the width decides whether the grouping counts as populated; the rows are not
      /// consulted.
      /// </summary>
      [Expandable(ExpansionMode.NotVisible)]
      internal override bool IsPopulated
      {
         get { return (_width.IsPopulated); }
      }

      #endregion

      #region VisualDesignItem Interface

      [Expandable(ExpansionMode.NotVisible)]
      public override double CanvasLeft
      {
         get
         {
            double canvasLeft = 0.0F;

            DesignMatrix ownerMatrix = DesignParent as DesignMatrix;
            if (ownerMatrix != null)
            {
               canvasLeft = ownerMatrix.CanvasLeft;
               // The left edge is the matrix's left plus the widths of every grouping listed
               // before this one. With the matrix at 10 and earlier widths of 2 and 3, this
               // grouping starts at 15. Without a matrix parent it is 0, and the setter discards
               // assignments because the value is always derived.
               foreach (DesignRowGrouping dr in ownerMatrix.RowGroupings)
               {
                  if (dr == this)
                  {
                     break;
                  }
                  canvasLeft += dr.Width.LayoutValue;
               }
            }

            return canvasLeft;
         }
         set { return; }
      }

      [Expandable(ExpansionMode.NotVisible)]
      public override double CanvasTop
      {
         get
         {
            double canvasTop = 0.0F;

            DesignMatrix ownerMatrix = DesignParent as DesignMatrix;
            if (ownerMatrix != null)
            {
               canvasTop = ownerMatrix.CanvasTop;
               // Row groupings sit directly below the matrix corner.
               canvasTop += ownerMatrix.Corner.CanvasHeight;
            }

            return canvasTop;
         }
         set { return; }
      }

      [Expandable(ExpansionMode.NotVisible)]
      public override double CanvasWidth
      {
         get { return _width.LayoutValue; }
         set
         {
            // Negative widths are clamped to 0. After storing the value, the setter raises both
            // notifications and calls the width handler itself so the matrix recomputes its sizes.
            double newWidth = Math.Max(0.0F, value);
            if (_width.LayoutValue != newWidth)
            {
               _width.LayoutValue = newWidth;
               OnPropertyChanged("Width");
               OnNonDesignPropertyChanged("CanvasWidth");
               OnWidthPropertyChanged(_width, null);
            }
         }
      }

      [Expandable(ExpansionMode.NotVisible)]
      public override double CanvasHeight
      {
         get
         {
            double canvasHeight = 0.0F;

            DesignMatrix ownerMatrix = DesignParent as DesignMatrix;
            if (ownerMatrix != null)
            {
               // The height spans all matrix rows, so every grouping in the matrix reports the
               // same height.
               foreach (DesignMatrixRow dr in ownerMatrix.MatrixRows)
               {
                  canvasHeight += dr.Height.LayoutValue;
               }
            }

            return canvasHeight;
         }
         set { return; }
      }

      [Expandable(ExpansionMode.NotVisible)]
      public override List<VisualDesignItem> VisualChildren
      {
         get
         {
            List<VisualDesignItem> children = new List<VisualDesignItem>();

            // Static groupings show only the items of their static rows. Dynamic ones show their
            // row items, plus the subtotal only while it is visible.
            if (_staticRows.Count > 0)
            {
               foreach (DesignStaticRow staticRow in _staticRows)
               {
                  children.AddRange(staticRow.DesignItems);
               }
            }
            else
            {
               children.AddRange(_dynamicRows.DesignItems);
               if (_dynamicRows.IsSubtotalVisible)
               {
                  children.Add(_dynamicRows.Subtotal);
               }
            }

            return children;
         }
      }

      [Expandable(ExpansionMode.NotVisible)]
      public override string HelpContext
      {
         get
         {
            if (IsDynamic)
            {
               return base.HelpContext;
            }
            else
            {
               // Static groupings use a fixed help key instead of the inherited one.
               return "DesignRowHeaders";
            }
         }
      }

      public override bool CanMoveX
      {
         get
         {
            DesignMatrix ownerMatrix;
            // Moving is allowed only through a DesignMatrix ancestor; without one, both CanMoveX
            // and CanMoveY report false.
            return this.TryFindAncestor<DesignMatrix>(out ownerMatrix) && ownerMatrix.CanMoveX;
         }
      }

      public override bool CanMoveY
      {
         get
         {
            DesignMatrix ownerMatrix;
            return this.TryFindAncestor<DesignMatrix>(out ownerMatrix) && ownerMatrix.CanMoveY;
         }
      }

      public override bool CanResizeNorth
      {
         get { return false; }
      }

      public override bool CanResizeEast
      {
         // Only the east edge is resizable, and only while the width is not an expression.
         get { return !_width.IsExpression; }
      }

      public override bool CanResizeSouth
      {
         get { return false; }
      }

      public override bool CanResizeWest
      {
         get { return false; }
      }

      public override DesignRSize ResizeWidth
      {
         get { return _width; }
      }
      #endregion

      #region Event Handlers

      void OnWidthPropertyChanged(object sender, PropertyChangedEventArgs e)
      {
         DesignMatrix ownerMatrix;
         if (this.TryFindAncestor<DesignMatrix>(out ownerMatrix))
         {
            // Reports this grouping's position in the matrix's RowGroupings so the matrix can
            // process the size change. Nothing happens without a matrix ancestor.
            int index = ownerMatrix.RowGroupings.IndexOf(this);
            ownerMatrix.ProcessSizeChange(DesignMatrix.Component.RowGrouping, index, false);
         }
      }

      #endregion

      /// <summary>
      /// Edits and returns the same list. PageBreakAtStart and Hidden are always removed, and
      /// PageBreakAtEnd is also removed when the grouping is static.
      /// </summary>
      List<DesignProperty> ApplyRowGroupingPropertyChanges(List<DesignProperty> properties)
      {
         if (!IsDynamic)
         {
            ObservableItem.RemoveProperty(properties, "PageBreakAtEnd", typeof(DesignExpression));
         }
         ObservableItem.RemoveProperty(properties, "PageBreakAtStart", typeof(DesignExpression));
         ObservableItem.RemoveProperty(properties, "Hidden", typeof(DesignExpression));

         return properties;
      }

      public override List<DesignProperty> GetDesignProperties()
      {
         // Dynamic groupings add the dynamic rows' properties before the shared filter runs; the
         // three sibling methods below follow the same pattern.
         List<DesignProperty> properties = base.GetDesignProperties();
         if (IsDynamic)
         {
            properties.AddRange(_dynamicRows.GetDesignProperties());
         }

         return ApplyRowGroupingPropertyChanges(properties);
      }
      public override List<DesignProperty> GetLivePreviewProperties()
      {
         List<DesignProperty> properties = base.GetLivePreviewProperties();
         if (IsDynamic)
         {
            properties.AddRange(_dynamicRows.GetLivePreviewProperties());
         }

         return ApplyRowGroupingPropertyChanges(properties);
      }
      internal override List<DesignProperty> GetComparisonProperties(bool beingExpanded)
      {
         List<DesignProperty> properties = base.GetComparisonProperties(beingExpanded);
         if (IsDynamic)
         {
            properties.AddRange(_dynamicRows.GetComparisonProperties(true));
         }
         return ApplyRowGroupingPropertyChanges(properties);
      }
      internal override List<DesignProperty> GetFormatPainterProperties()
      {
         List<DesignProperty> properties = base.GetFormatPainterProperties();
         if (IsDynamic)
         {
            properties.AddRange(_dynamicRows.GetFormatPainterProperties());
         }
         return ApplyRowGroupingPropertyChanges(properties);
      }
      public override List<BaseDesignItem> GetComparisonChildren()
      {
         List<BaseDesignItem> children = base.GetComparisonChildren();

         if (IsDynamic)
         {
            // Places the grouping first and its sort entries right after it, ahead of the
            // inherited children.
            children.Insert(0, DynamicRows.Grouping);
            children.InsertRange(1, DynamicRows.Sorting);
         }

         return children;
      }

      public override void Delete()
      {
			base.Delete();

			// After deletion, a dynamic grouping's name is dropped from the report's
			// DesignGroupingNames.
			if (IsDynamic)
			{
				GetDesignReport().DesignGroupingNames.Remove(_dynamicRows.Grouping.Name);
			}
		}

      internal override void ToXml(XmlWriter writer, bool forceOutput)
      {
         writer.WriteStartElement("RowGrouping");
         RdlPersistenceHelper.Serialize(writer, "Width", _width);
			// forceOutput is passed only to the dynamic rows; the width and the static rows are
			// written by their own rules.
			RdlPersistenceHelper.Serialize(writer, _dynamicRows, forceOutput);
         _staticRows.ToXml(writer);
         writer.WriteEndElement();
      }

      internal override void PerformSearch(BaseSearcher searcher)
      {
         searcher.Search(this, "Width", Width);

         // Grouping, sorting and subtotal are searched only for populated dynamic groupings. Width
         // is always searched, and the inherited search runs last.
         if (IsDynamic && DynamicRows.IsPopulated)
         {
            DynamicRows.Grouping.PerformSearch(this, "Grouping", searcher);

            if (DynamicRows.Sorting != null)
            {
               foreach (DesignSortBy sortItem in DynamicRows.Sorting)
               {
                  searcher.Search(this, "Sorting", sortItem.SortExpression);
               }
            }
            searcher.Search(this, "IsSubtotalVisible", DynamicRows.IsSubtotalVisible);
         }

			base.PerformSearch(searcher);
		}

      /// <summary>
      /// A negative, shrinking delta is first passed through each corner item of the owning matrix,
      /// each receiving the value returned by the previous one. Static groupings then hand the
      /// result to the base class. Dynamic ones pass it through their row items and, if it is still
      /// nonzero and the subtotal is visible, through the subtotal items; a zero or positive delta
      /// comes back unchanged.
      /// </summary>
      internal override double AdjustCanvasStretchRightDelta(double delta)
      {
         DesignMatrix ownerMatrix;
         if ((delta < 0.0) && this.TryFindAncestor<DesignMatrix>(out ownerMatrix))
         {
            foreach (LayoutDesignItem ldes in ownerMatrix.Corner.DesignItems)
            {
               delta = ldes.AdjustCanvasStretchRightDelta(delta);
            }
         }

         if (_staticRows.Count > 0)
         {
            return base.AdjustCanvasStretchRightDelta(delta);
         }
         else
         {
            if (delta < 0.0)
            {
               foreach (LayoutDesignItem ldes in _dynamicRows.DesignItems)
               {
                  delta = ldes.AdjustCanvasStretchRightDelta(delta);
               }
               if ((delta != 0.0) && _dynamicRows.IsSubtotalVisible)
               {
                  foreach (LayoutDesignItem ldes in _dynamicRows.Subtotal.DesignItems)
                  {
                     delta = ldes.AdjustCanvasStretchRightDelta(delta);
                  }
               }
            }
            return delta;
         }
      }

      internal override void EnsureLargeEnough(double offsetX, double offsetY, double minExtentX, double minExtentY)
      {
         DesignMatrix dm;
         if (this.TryFindAncestor<DesignMatrix>(out dm))
         {
            // Required extents are measured from the grouping's origin: an offset of 2 with a
            // minimum extent of 3 requires a width of 5.
            double width = offsetX + minExtentX;
            double height = offsetY + minExtentY;

            if (CanvasWidth < width)
            {
               CanvasWidth = width;
            }

            if (CanvasHeight < height)
            {
               // Height belongs to the matrix rows, so each row is set to an equal share. With 3
               // rows and a required height of 9, every row is set to 3, whatever its previous
               // height.
               int count = dm.MatrixRows.Count;
               double newHeight = height / count;

               // Distribute height equally amongst each matrix row
               foreach (DesignMatrixRow dmr in dm.MatrixRows)
               {
                  dmr.CanvasHeight = newHeight;
               }
            }
         }
         else
         {
            // Does not have an visual ancestor to honour request
            base.EnsureLargeEnough(offsetX, offsetY, minExtentX, minExtentY);
         }
      }

      #region ILivePreviewable Interface

      public override bool AffectsManipulationProperties(string propertyName)
      {
         // Width changes count as manipulation changes, in addition to the inherited ones.
         return (propertyName == "Width" ||
                 base.AffectsManipulationProperties(propertyName));
      }
      #endregion

      #region IDocumentMemento Interface
      protected override void RefreshVisualSizeProperties()
      {
         base.RefreshVisualSizeProperties();
         // Adds Width to the size properties that the base class refreshes; ConvertSizeProperties
         // below does the same for conversion.
         Width.Refresh();
      }

      protected override void ConvertSizeProperties(RSizeConvertOptions convertOptions, IDocumentChangeContext context)
      {
         base.ConvertSizeProperties(convertOptions, context);
         ConvertSizeProperty(Width, convertOptions, context);
      }
      #endregion
   }

   [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = ExceptionMessage.JustificationMessageForInheritance)]
   [Serializable]
   internal class DesignRowGroupings : ObservableFacadeCollection<DesignRowGrouping, RowGrouping>
   {
      /// <summary>
      /// Engine collection this wrapper stands for; the base class works over its Items list.
      /// </summary>
      RowGroupings _rdlRowGroupings;

      internal DesignRowGroupings(BaseDesignItem parent, RowGroupings rdlRowGroupings)
         : base("RowGroupings", parent, rdlRowGroupings.Items)
      {
         _rdlRowGroupings = rdlRowGroupings;
      }

      #region ObservableFacadeCollection Interface

      /// <summary>
      /// Factory that the base collection uses to wrap each engine RowGrouping entry.
      /// </summary>
      protected internal override DesignRowGrouping CreateItem(BaseDesignItem parent, RowGrouping rdlItem)
      {
         return new DesignRowGrouping(parent, rdlItem);
      }
      #endregion
   }
}
