using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using LormeNix.Reporting.Utilities;
using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Helpers;

using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using ActiproSoftware.Windows.Media;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using Rectangle = System.Windows.Shapes.Rectangle;

namespace LormeNix.Reporting.View.Designer
{
   /// <summary>
   /// Encapsulates an item on the design layout.
   /// </summary>
   public partial class LayoutCanvasItem : ContentControl, INotifyPropertyChanged
   {
      #region Fields

      /// <summary>
      /// Scale on the system minimum drag distance before a freshly started move actually moves the
      /// selection. With a typical 4 px minimum, the pointer must travel 20 px on either axis
      /// first.
      /// </summary>
      private const double MoveDragThresholdScale = 5.0;
      /// <summary>
      /// Added to the control's required drag width and height. The drag thumb sits at a -3 margin,
      /// so it needs 3 extra units to still reach the far edge.
      /// </summary>
      private const double _borderOffset = 3.0;
      /// <summary>
      /// Arrow-key step used when the selection manager supplies no relative delta. It is
      /// multiplied by 10 when Control is held.
      /// </summary>
      private const double _defaultArrowKeyStepSize = 1.3283520132835203;
      private const string _tableRearrangeCheckBoxName = "_rearrangeModeCheckBox";

      private bool _areChildItemsAllowed;
      private VisualDesignItem _parentCell;
      private SelectionManager _selectionManager;
      /// <summary>
      /// Accumulated pointer travel while a move has not yet passed the drag threshold. Null means
      /// the threshold has been passed, or no drag is pending, and deltas are applied directly.
      /// </summary>
      private Vector? _dragDelta;

      #endregion //Fields

      #region Constructors

      /// <summary>
      /// Constructor for the CanvasItem class.
      /// </summary>
      /// <param name="selectionManager"></param>
      public LayoutCanvasItem(SelectionManager selectionManager)
      {
         _selectionManager = selectionManager;
         _parentCell = null;
         _areChildItemsAllowed = false;
         // Subscribed before InitializeComponent so the sizing-thumb flags, parent cell and
         // child-item flag are set for whatever DataContext arrives.
         this.DataContextChanged += OnDataContextChanged;

         // Auto-generated call
         InitializeComponent();
      }

      #endregion //Constructors

      #region Properties

      public VisualItemControl VisualItemUI
      {
         get { return GetValue(VisualItemUIProperty) as VisualItemControl; }
         set { SetValue(VisualItemUIProperty, value); }
      }

      /// <summary>
      /// Determines if the top sizing thumb is adorned.
      /// </summary>
      public bool CanResizeNorth
      {
         get { return (bool)GetValue(CanResizeNorthProperty); }
         set { SetValue(CanResizeNorthProperty, value); }
      }

      /// <summary>
      /// Determines if the bottom sizing thumb is adorned.
      /// </summary>
      public bool CanResizeSouth
      {
         get { return (bool)GetValue(CanResizeSouthProperty); }
         set { SetValue(CanResizeSouthProperty, value); }
      }

      /// <summary>
      /// Determines if the left sizing thumb is adorned.
      /// </summary>
      public bool CanResizeWest
      {
         get { return (bool)GetValue(CanResizeWestProperty); }
         set { SetValue(CanResizeWestProperty, value); }
      }

      /// <summary>
      /// Determines if the right sizing thumb is adorned.
      /// </summary>
      public bool CanResizeEast
      {
         get { return (bool)GetValue(CanResizeEastProperty); }
         set { SetValue(CanResizeEastProperty, value); }
      }

      /// <summary>
      /// Returns the selection manager do which this item belongs.
      /// </summary>
      public SelectionManager SelectionManager
      {
         get { return _selectionManager; }
         set { _selectionManager = value; }
      }

      /// <summary>
      /// Gets the design layout the changes are going to.
      /// </summary>
      private VisualDesignItem WrappedItem
      {
         get
         {
            return DataContext as VisualDesignItem;
         }
      }

      /// <summary>
      /// Gets and sets the width of the drag thumb.
      /// </summary>
      public Double DragThumbWidth
      {
         get
         {
            return (Double)GetValue(DragThumbWidthProperty);
         }
         set
         {
            SetValue(DragThumbWidthProperty, value);
         }
      }

      /// <summary>
      /// Gets and sets the height of the drag thumb.
      /// </summary>
      public Double DragThumbHeight
      {
         get
         {
            return (Double)GetValue(DragThumbHeightProperty);
         }
         set
         {
            SetValue(DragThumbHeightProperty, value);
         }
      }

      /// <summary>
      /// The actual visibility of the control after taking into consideration whether
      /// the user wants to edit expressions or data.
      /// </summary>
      public Visibility DerivedVisibility
      {
         get
         {
            return (Visibility)GetValue(DerivedVisibilityProperty);
         }

         set
         {
            SetValue(DerivedVisibilityProperty, value);
         }
      }

      /// <summary>
      /// Gets the arbitrary content of the control, for the common use case where transformations are
      /// to be applied to an actual visual control rather than an item in the logical tree.
      /// </summary>
      public object Content
      {
         get
         {
            return ContentHost.Content;
         }
         set
         {
            // Unhook the editor-visibility listener from the old content before replacing it.
            // Otherwise the old item would keep driving this control's DerivedVisibility.
            if (ContentHost.Content != null)
            {
               DetachEditorVisibilityChangeEvent();
            }
            ContentHost.Content = value;
            // Also recomputes DerivedVisibility. Content that is not an editor-using design item
            // is always forced to Visible.
            AttachEditorVisibilityChangeEvent(value);
         }
      }

      #endregion //Properties

      #region Event Handling

      /// <summary>
      /// Finds the element that renders the given design item. A DesignReportPart resolves only to
      /// the enclosing LayoutDesignControl whose ReportPart matches it. Any other item is searched
      /// only among the direct children of the nearest LayoutCanvas ancestor. Returns null when
      /// nothing matches, including items on other canvases.
      /// </summary>
      internal FrameworkElement FindRelatedVisualElement(VisualDesignItem designItem)
      {
         FrameworkElement result = null;

         // if the visual item is a DesignReportPart it is rendered to a LayoutDesignControl and
         // not a LayoutCanvasItem
         if (designItem is DesignReportPart)
         {
            DependencyObject item = this;
            while (item != null && !(item is LayoutDesignControl))
            {
               item = VisualTreeHelper.GetParent(item);
            }
            LayoutDesignControl control = item as LayoutDesignControl;
            if (control != null && control.ReportPart == designItem)
            {
               result = control;
            }
         }
         else
         {
            DependencyObject item = this;
            while (item != null && !(item is LayoutCanvas))
            {
               item = VisualTreeHelper.GetParent(item);
            }
            LayoutCanvas canvas = item as LayoutCanvas;
            if (canvas != null)
            {
               foreach (UIElement element in canvas.Children)
               {
                  LayoutCanvasItem canvasItem = element as LayoutCanvasItem;
                  if (canvasItem != null && canvasItem.WrappedItem == designItem)
                  {
                     result = canvasItem;
                     break;
                  }
               }
            }
         }

         return result;
      }

      /// <summary>
      /// Handle the left mouse down event.
      /// </summary>
      /// <param name="e"></param>
      public bool InternalLeftMouseButtonDown(MouseButtonEventArgs e)
      {
         // A click on the table rearrange-mode checkbox is reported as handled without any
         // selection change, so the checkbox keeps its own behaviour.
         FrameworkElement item = e.OriginalSource as FrameworkElement;
         if (item != null)
         {
            ActiproSoftware.Windows.Controls.Ribbon.Controls.CheckBox cb = item.TemplatedParent as ActiproSoftware.Windows.Controls.Ribbon.Controls.CheckBox;
            if (cb != null && cb.Name == _tableRearrangeCheckBoxName)
            {
               return true;
            }
         }

         // The result is true unless delegation to a parent fails, or an already-selected item is
         // clicked without modifiers. Returning false there lets the drag and drop proceed.
         bool handled = true;
         VisualDesignItem item1 = WrappedItem;

         if (_selectionManager.IsInFormatPainterMode)
         {
            ///the check for item is selectable is happening becuase reportheader/reportfooter is 
            ///created as headersection/footersection but the reportheader location is checked.
            ///So CascadeLeftMouseButtonDown must not applied to set it as headersection

            if (item1 != null && this.SelectionManager.IsItemSelectable(item1))
            {
               this.SelectionManager.SelectItem(item1);
               this.CaptureMouse();
               this.Focus();
            }
            else
            {
               CascadeLeftMouseButtonDown(e, item1);
            }
         }

         else if (_selectionManager.IsInSelectMode)
         {
            if (item1 != null)
            {
               bool selectionMiss = false;
               // Control or Shift changes the existing selection instead of replacing it. Clicking
               // a selected item removes it. Control alone adds it. Shift also adds it and arms
               // the move threshold.
               if ((Keyboard.Modifiers & (ModifierKeys.Control | ModifierKeys.Shift)) != 0)
               {
                  // Modifies the selection.
                  bool addToSelection = (Keyboard.Modifiers & ModifierKeys.Shift) == 0;

                  ///if the item is already selected, user might want to remove it
                  ///from selection. So handle the mouse down here
                  if (item1.IsSelected)
                  {
                     this.SelectionManager.RemoveFromSelection(item1);
                     selectionMiss = true;
                     e.Handled = true;
                  }
                  ///if user is trying to add, the mouse is not handled
                  else if (addToSelection)
                  {
                     //Add to selection.

                     if (this.SelectionManager.IsItemSelectable(item1))
                     {
                        //Select the item on the mouse down
                        this.SelectionManager.AddToSelection(item1);
                        selectionMiss = true; //since we have not used the leftmouse click event
                     }
                     else
                     {
                        // If no ancestor element takes the click, a selection miss is registered
                        // and the click is treated as handled, so existing selections are kept.
                        handled = CascadeLeftMouseButtonDown(e, item1); //Delegate to parent controls to select the item and possibly mutate Empty Collection.

                        //ReadTimeOut Exception occurs when trying to press shift when control is pressed.
                        if (!handled)
                        {
                           _selectionManager.RegisterSelectionMiss();//Register a selection miss which will prevent unselctions.
                           handled = true;
                        }
                     }
                  }
                  //Add a new item to the selection
                  else
                  {
                     this.SelectionManager.AddToSelection(item1);

                     // Starts threshold accumulation, so a small jitter after Shift-clicking does
                     // not move the whole selection.
                     _dragDelta = new Vector(0.0, 0.0);
                     selectionMiss = true;
                  }
               }
               ///already selected item is trying to select second time and third time
               ///so this is attempt to select by mouse click else part is attempt to select by
               ///clicking the mouse
               else if (!item1.IsSelected)
               {
                  if (_selectionManager.IsItemSelectable(item1))
                  {
                     //Select the item on the mouse down
                     this.SelectionManager.SelectItem(item1);
                     selectionMiss = true;
                     this.CaptureMouse();
                  }
                  else
                  {
                     handled = CascadeLeftMouseButtonDown(e, item1); //Delegate to parent controls to select the item and possibly mutate Empty Collection.

                     //ReadTimeOut Exception occurs when you click outside the existing item
                     if (!handled)
                     {
                        _selectionManager.RegisterSelectionMiss();//Register a selection miss which will prevent unselctions.
                        handled = true;
                     }
                  }
               }
               ///it is done due to inconsistent drag and drop in ctrl+shift selection
               else if (item1.IsSelected)
               {
                  Focus();
                  // Left unhandled so the DragThumb can start moving the existing selection.
                  handled = false;
               }


               if (selectionMiss)
               {
                  this.Focus();
               }
            }
         }
         else if (_selectionManager.IsInInsertMode)
         {
            // Insertion begins here if this item can hold children. Otherwise it begins in the
            // enclosing table or matrix cell. Failing both, the click is passed to the nearest
            // ancestor that has a visual element. The point is converted to canvas coordinates by
            // adding the item's canvas offset.
            if (_areChildItemsAllowed)
            {
               Point insertionStart = e.MouseDevice.GetPosition(this);
               insertionStart.X += item1.CanvasLeft;
               insertionStart.Y += item1.CanvasTop;
               _selectionManager.BeginInsertion(item1, insertionStart);
               this.Focus();
               this.CaptureMouse();
            }
            else if (_parentCell != null)
            {
               Point insertionStart = e.MouseDevice.GetPosition(this);
               insertionStart.X += item1.CanvasLeft;
               insertionStart.Y += item1.CanvasTop;
               _selectionManager.BeginInsertion(_parentCell, insertionStart);
               this.Focus();
               this.CaptureMouse();
            }
            else
            {
               handled = CascadeLeftMouseButtonDown(e, item1);
            }
         }

         return handled;
      }

      /// <summary>
      /// Handles the IsSelected logic in the event that a usercontrol item was not found in the logical.
      /// 
      /// This has a special purpose for objects inside tablematrixcells that are not fully 
      /// represented in the inherited logical tree.
      /// </summary>
      /// <param name="e"></param>
      /// <param name="wrappedItem"></param>
      private bool CascadeLeftMouseButtonDown(MouseButtonEventArgs e, VisualDesignItem wrappedItem)
      {
         //Starting with our outermost wrapped item, we hunt 
         //for ancestors until we find the visual element for an item.
         ObservableItem tableMatrixOwnerItem;
         // Walks up the design-item ancestors until one has a rendered element, then re-dispatches
         // the mouse-down to it. This reaches items inside table and matrix cells that have no
         // canvas item of their own.
         VisualDesignItem parent = wrappedItem;
         FrameworkElement foundElement = null;
         while (foundElement == null && parent != null)
         {
            if (parent.TryFindAncestor(typeof(VisualDesignItem), out tableMatrixOwnerItem))
            {
               parent = tableMatrixOwnerItem as VisualDesignItem;
               if (parent != null)
               {
                  //We gathered the parent item, see if its 
                  //visual object is available.
                  FrameworkElement parentUI = FindRelatedVisualElement(parent);
                  if (parentUI != null)
                  {
                     foundElement = parentUI;
                  }
               }
            }
            else
            {
               parent = null;
            }
         }


         if (foundElement != null)
         {
            if (foundElement is LayoutCanvasItem)
            {
               return ((LayoutCanvasItem)foundElement).InternalLeftMouseButtonDown(e);
            }
            else if (foundElement is LayoutDesignControl)
            {
               ((LayoutDesignControl)foundElement).InternalLeftMouseButtonDown(e);
            }
         }
         // Also reached after dispatching to a LayoutDesignControl, because its result is not
         // propagated.
         return false;
      }

      /// <summary>
      /// Attempts to get the next layoutElement sequentially to the
      /// stored WrappedItem.
      /// </summary>
      /// <param name="nextElement"></param>
      /// <returns></returns>
      private bool TryGetNextCanvasItem(out UIElement nextElement)
      {
         // Walks the design tree in document order and skips items with no visual element on the
         // current canvas or report part.
         VisualDesignItem nextItem = WrappedItem;

         while (TryGetNextVisualItem(ref nextItem))
         {
            nextElement = FindRelatedVisualElement(nextItem);
            if (nextElement != null)
            {
               return true;
            }
         }
         nextElement = null;
         return false; //no more sequential visual items.
      }

      /// <summary>
      /// Attempts to get the next item in the same order as the logical tree.
      /// </summary>
      /// <param name="item"></param>
      /// <returns></returns>
      private bool TryGetNextVisualItem(ref VisualDesignItem item)
      {
         // first check to see if we have subitems, use them.
         VisualDesignItem topItem = item;
         // Depth-first order: the first child comes first, then the next sibling, climbing through
         // parents until a sibling is found.
         VisualDesignItem nextChild = topItem.FirstVisualChild;
         if (nextChild == null)
         {
            //move up until we find another sibling.
            while (topItem != null)
            {
               nextChild = topItem.NextVisualSibling;
               if (nextChild == null)
               {
                  topItem = topItem.VisualParent;
               }
               else
               {
                  item = nextChild;
                  return true;
               }
            }

            //otherwise move down the hierarchy to the finite element.

            //specific checks to get section order through the subreoport.
            ObservableItem parentItem;
            // When the tree is exhausted, wraps around to the first child of the enclosing report
            // part. The ancestor lookup uses this control's own item, not the one being iterated.
            if (WrappedItem.TryFindAncestor(typeof(DesignReportPart), out parentItem))
            {
               VisualDesignItem reportPartItem = parentItem as VisualDesignItem;
               item = reportPartItem.FirstVisualChild;
               return item != null;
            }
         }
         else
         {
            item = nextChild;
            return true;
         }

         return false;
      }

      /// <summary>
      /// Attempts to get the prev layoutElement sequentially to the
      /// stored WrappedItem.
      /// </summary>
      /// <param name="previousElement"></param>
      /// <returns></returns>
      private bool TryGetPreviousCanvasItem(out UIElement previousElement)
      {
         VisualDesignItem nextItem = WrappedItem;

         while (TryGetPreviousVisualItem(ref nextItem))
         {
            previousElement = FindRelatedVisualElement(nextItem);
            if (previousElement != null)
            {
               return true;
            }
         }
         previousElement = null;
         return false; //no more sequential visual items.
      }

      /// <summary>
      /// Attempts to get the previous item from the logical tree.
      /// </summary>
      /// <param name="item"></param>
      /// <returns></returns>
      private bool TryGetPreviousVisualItem(ref VisualDesignItem item)
      {
         VisualDesignItem originalItem = item;
         // Reverse depth-first order: the previous sibling's deepest last descendant, or else the
         // parent.
         VisualDesignItem prevChild = originalItem.PreviousVisualSibling;
         if (prevChild != null)
         {
            //keep tabbing until there are no more children, then just break out and 
            //we will set the finite item.
            do
            {
               originalItem = prevChild;
               prevChild = originalItem.LastVisualChild;
            }
            while (prevChild != null);

            item = originalItem;
            return true;
         }
         else
         {
            //be sure to check our ownership, we don't want to go back to the start reportitem, or over to the
            //reportheader.
            prevChild = originalItem.VisualParent;
            if (prevChild != null)
            {
               item = prevChild;
               return true;
            }
         }

         return false;
      }

      /// <summary>
      /// Attempts to get the visible parent control that this item
      /// resides within.
      /// </summary>
      /// <param name="item"></param>
      /// <returns></returns>
      private bool TryGetVisibleParent(ref VisualDesignItem item)
      {
         ObservableItem parent;
         VisualDesignItem designItem = item;
         while (designItem.TryFindAncestor(typeof(VisualDesignItem), out parent))
         {
            designItem = parent as VisualDesignItem;
            if (FindRelatedVisualElement(designItem) != null)
            {
               item = designItem;
               return true;
            }
         }

         return false;
      }

      /// <summary>
      /// Returns the layout canvas that this item resides within.
      /// </summary>
      /// <param name="canvas"></param>
      /// <returns></returns>
      private bool TryGetLayoutCanvas(out LayoutCanvas canvas)
      {
         DependencyObject parent = this;
         while (parent != null && !(parent is LayoutCanvas))
         {
            parent = VisualTreeHelper.GetParent(parent);
         }

         canvas = parent as LayoutCanvas;
         return canvas != null;
      }

      #endregion //Event Handling

      #region Overrides

      /// <summary>
      /// Caches the first VisualItemControl among the ContentHost's visual children on the first
      /// measure after it exists.
      /// </summary>
      protected override System.Windows.Size MeasureOverride(System.Windows.Size constraint)
      {
         if (VisualItemUI == null)
         {
            VisualItemControl item = null;
            for (int i = 0, imax = VisualTreeHelper.GetChildrenCount(ContentHost); i < imax && item == null; ++i)
            {
               item = VisualTreeHelper.GetChild(ContentHost, i) as VisualItemControl;
            }
            if (item != null)
            {
               VisualItemUI = item;
            }
         }

         Size result = base.MeasureOverride(constraint);
         // Resizes the drag thumb to the area the content says must stay draggable. A NaN
         // requirement leaves the current size, which defaults to NaN and so means auto.
         VisualItemControl itemControl = VisualTreeHelper.GetChildrenCount(ContentHost) > 0 ? VisualTreeHelper.GetChild(ContentHost, 0) as VisualItemControl : null;
         if (itemControl != null)
         {
            double newThumbWidth = itemControl.RequiredDragWidth;
            if (!double.IsNaN(newThumbWidth))
            {
               DragThumbWidth = newThumbWidth + _borderOffset;
            }

            double newthumbHeight = itemControl.RequiredDragHeight;
            if (!double.IsNaN(newthumbHeight))
            {
               DragThumbHeight = newthumbHeight + _borderOffset;
            }
         }
         return result;
      }

      protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
      {
         base.OnPreviewMouseLeftButtonDown(e);
         // Handled in the preview phase so selection is settled before child controls react to the
         // click.
         InternalLeftMouseButtonDown(e);
      }

      public double ItemAngle
      {
         get
         {
            if (WrappedItem != null && WrappedItem.LayoutRotation)
            {
               // Negated so the RotateTransform turns the item in the same sense as the drag
               // rotation in DragThumbDragDelta.
               return (WrappedItem.Angle * -1);
            }
            else
            {
               return 0;
            }
         }
      }


      protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
      {
         // Ends either a click capture taken on mouse-down or a drag capture moved to the
         // DragThumb by OnPreviewMouseMove.
         if (this.IsMouseCaptured)
         {
            this.ReleaseMouseCapture();
         }
         else if (DragThumb.IsMouseCaptured)
         {
            DragThumb.ReleaseMouseCapture();
         }

         if (_selectionManager.IsInSelectMode)
         {
            _selectionManager.UpdateMiniToolBar(this, e.MouseDevice.GetPosition(this));
         }
         else if (_selectionManager.IsInserting && !_selectionManager.IsPointInsertion)
         {
            if (_areChildItemsAllowed || _parentCell != null)
            {
               VisualDesignItem item = WrappedItem;
               Point insertionEnd = e.MouseDevice.GetPosition(this);
               insertionEnd.X += item.CanvasLeft;
               insertionEnd.Y += item.CanvasTop;
               _selectionManager.EndInsertion(insertionEnd, Keyboard.Modifiers);
            }
         }

         base.OnPreviewMouseLeftButtonUp(e);
      }

      protected override void OnPreviewMouseRightButtonUp(MouseButtonEventArgs e)
      {
         VisualDesignItem item = WrappedItem;
         if (!item.IsSelected && _selectionManager.IsInSelectMode)
         {
            this.SelectionManager.SelectItem(item);
            this.Focus();
         }

         base.OnPreviewMouseRightButtonUp(e);
      }

      protected override void OnPreviewMouseMove(MouseEventArgs e)
      {
         bool capturedMouse = this.IsMouseCaptured;
         if (capturedMouse)
         {
            // On the first move after a captured click, capture is handed to the DragThumb in
            // select mode, so further movement becomes a move drag.
            this.ReleaseMouseCapture();

            if (_selectionManager.IsInSelectMode)
            {
               DragThumb.CaptureMouse();
            }
         }

         // A rubber band is started only once, while the click capture is still held, during a
         // non-point insertion with the left button down.
         if (_selectionManager.IsInserting && capturedMouse && !_selectionManager.IsPointInsertion &&
            _areChildItemsAllowed && e.LeftButton == MouseButtonState.Pressed)
         {
            // Don't create a rubberband selection unless we start with the left mouse button down
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(this);
            if (layer != null)
            {
               VisualDesignItem item = WrappedItem;
               double xInsertionOffset = item.CanvasLeft;
               double yInsertionOffset = item.CanvasTop;
               Point start = _selectionManager.InsertionStartPosition;
               // The adorner works in local coordinates. The start point is shifted back from
               // canvas space, and CanvasOffset lets the adorner add it again.
               start.X -= xInsertionOffset;
               start.Y -= yInsertionOffset;
               RubberbandSelectionAdorner adorner = new RubberbandSelectionAdorner(this, _selectionManager, start);
               if (adorner != null)
               {
                  adorner.CanvasOffset = new Point(xInsertionOffset, yInsertionOffset);
                  adorner.ConstrainToParent = true;
                  layer.Add(adorner);
                  adorner.CaptureMouse();
                  e.Handled = true;
               }
            }
         }

         base.OnPreviewMouseMove(e);
      }

      protected override void OnKeyDown(KeyEventArgs e)
      {
         if (this.SelectionManager.CurrentSelections.Count > 0)
         {
            ModifierKeys modifiers = Keyboard.Modifiers;
            // Control multiplies the step by 10 and is then removed from the modifiers, so
            // Control+Shift resizes and Control alone moves.
            double stepFactor = 1.0;
            if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
               stepFactor = 10.0;
               modifiers &= ~ModifierKeys.Control;
            }

            if (e.Key == Key.Up)
            {
               if (modifiers == ModifierKeys.Shift)
               {
                  UpdateSelectionHeights(-stepFactor);
                  e.Handled = true;
                  return;
               }
               else if (modifiers == ModifierKeys.None)
               {
                  UpdateSelectionTopPositions(-stepFactor);
                  e.Handled = true;
                  return;
               }
            }
            else if (e.Key == Key.Down)
            {
               if (modifiers == ModifierKeys.Shift)
               {
                  UpdateSelectionHeights(stepFactor);
                  e.Handled = true;
                  return;
               }
               else if (modifiers == ModifierKeys.None)
               {
                  UpdateSelectionTopPositions(stepFactor);
                  e.Handled = true;
                  return;
               }
            }
            else if (e.Key == Key.Left)
            {
               if (modifiers == ModifierKeys.Shift)
               {
                  UpdateSelectionWidths(-stepFactor);
                  e.Handled = true;
                  return;
               }
               else if (modifiers == ModifierKeys.None)
               {
                  UpdateSelectionLeftPositions(-stepFactor);
                  e.Handled = true;
                  return;
               }
            }
            else if (e.Key == Key.Right)
            {
               if (modifiers == ModifierKeys.Shift)
               {
                  UpdateSelectionWidths(stepFactor);
                  e.Handled = true;
                  return;
               }
               else if (modifiers == ModifierKeys.None)
               {
                  UpdateSelectionLeftPositions(stepFactor);
                  e.Handled = true;
                  return;
               }
            }
            else if (e.Key == Key.Tab)
            {
               bool getItem = false;
               UIElement targetLayoutItem;
               if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
               {
                  getItem = TryGetPreviousCanvasItem(out targetLayoutItem);
               }
               else
               {
                  getItem = TryGetNextCanvasItem(out targetLayoutItem);
               }

               if (getItem)
               {
                  LayoutCanvasItem item = targetLayoutItem as LayoutCanvasItem;
                  if (item != null && item.WrappedItem != null)
                  {
                     VisualDesignItem wrappedItem = item.WrappedItem;

                     // Editor-based items are collapsed unless their editor is visible. It is
                     // turned on first so the target can take focus.
                     if (wrappedItem.UsesEditor)
                     {
                        wrappedItem.IsEditorVisible = true;
                     }

                     // Selection follows focus only if the focus actually landed, so Tab does not
                     // select an item the user cannot see.
                     if (item.Focus())
                     {
                        this.SelectionManager.SelectItem(wrappedItem);
                        e.Handled = true;
                     }
                  }
               }
            }
            else if (this.SelectionManager.CurrentSelections.Count == 1)
            {
               DesignTextbox textbox = WrappedItem as DesignTextbox;
               if (textbox != null)
               {
                  if (e.Key == Key.Back)
                  {
                     #region Backspace Handling

                     string undoDescription = String.Format(ReportingResourceHelper.GetResourceString("UndoRedo_EditText"), textbox.Name);
                     DesignReport dr = textbox.GetDesignReport();
                     //Prepare the snapshot for this change before we make it so we have it in the event there is not any
                     //merge opportunity and we have to add a new item to the queue.
                     IUiState selections = SelectionUiState.Create(SelectionManager.CurrentSelections);
                     // Records an undo entry with the selection state from before the change.
                     // Keystrokes within TypingMergeTimeout are merged into one entry.
                     using (IDocumentChangeContext noteChange = dr.UndoRedo.RecordChange(
                        undoDescription, selections, UndoRedoManager.TypingMergeTimeout))
                     {
                        noteChange.AddChangeSource(textbox.Value);
                        textbox.DeleteLastCharacter();
                     }

                     e.Handled = true;
                     return;

                     #endregion
                  }
                  else if (e.Key == Key.Return || e.Key == Key.Return)
                  {
                     // Return is swallowed, so a textbox value never gets a line break from this
                     // path.
                     e.Handled = true;
                     return;
                  }
                  else if (e.Key == Key.System && e.SystemKey == Key.OemPlus && Keyboard.Modifiers == ModifierKeys.Alt)
                  {
                     DoEditExpression(textbox);
                     e.Handled = true;
                     return;
                  }
               }
            }
         }

         base.OnKeyDown(e);
      }

      private void UpdateSelectionLeftPositions(double stepSizeFactor)
      {
         double horizontalDelta;
         if (!this.SelectionManager.TryGetRelativeMoveLeftDelta(out horizontalDelta))
         {
            // Fallback when the selection manager has no relative move delta.
            horizontalDelta = _defaultArrowKeyStepSize;
         }
         horizontalDelta *= stepSizeFactor;
         this.SelectionManager.UpdateSelectionPositions(horizontalDelta, 0.0);
      }

      private void UpdateSelectionTopPositions(double stepSizeFactor)
      {
         double verticalDelta;
         if (!this.SelectionManager.TryGetRelativeMoveTopDelta(out verticalDelta))
         {
            verticalDelta = _defaultArrowKeyStepSize;
         }
         verticalDelta *= stepSizeFactor;
         this.SelectionManager.UpdateSelectionPositions(0.0, verticalDelta);
      }

      /// <summary>
      /// Updates the Width of the selected controls.
      /// </summary>
      /// <param name="stepSizeFactor"></param>
      private void UpdateSelectionWidths(double stepSizeFactor)
      {
         double horizontalDelta;
         if (!this.SelectionManager.TryGetRelativeResizeWidthDelta(out horizontalDelta))
         {
            horizontalDelta = _defaultArrowKeyStepSize;
         }
         horizontalDelta *= stepSizeFactor;

         // And we use right, until we either implement left, or even symmetric widthening.
         this.SelectionManager.IncreaseSelectionsToRight(horizontalDelta);
      }

      /// <summary>
      /// Updates the height of the selected controls.
      /// </summary>
      /// <param name="stepSizeFactor"></param>
      private void UpdateSelectionHeights(double stepSizeFactor)
      {
         double verticalDelta;
         if (!this.SelectionManager.TryGetRelativeResizeHeightDelta(out verticalDelta))
         {
            verticalDelta = _defaultArrowKeyStepSize;
         }
         verticalDelta *= stepSizeFactor;

         // And we use bottom, until we either implement top, or even symmetric heightening.
         this.SelectionManager.IncreaseSelectionsToBottom(verticalDelta);
      }

      protected override void OnTextInput(TextCompositionEventArgs e)
      {
         if (this.SelectionManager.CurrentSelections.Count == 1)
         {
            DesignTextbox textbox = WrappedItem as DesignTextbox;
            if (textbox != null)
            {
               string undoDescription = String.Format(ReportingResourceHelper.GetResourceString("UndoRedo_EditText"), textbox.Name);
               DesignReport dr = textbox.GetDesignReport();
               //Prepare the snapshot for this change before we make it so we have it in the event there is not any
               //merge opportunity and we have to add a new item to the queue.
               IUiState selections = SelectionUiState.Create(SelectionManager.CurrentSelections);
               using (IDocumentChangeContext noteChange = dr.UndoRedo.RecordChange(
                           undoDescription, selections, UndoRedoManager.TypingMergeTimeout))
               {
                  noteChange.AddChangeSource(textbox.Value);
                  textbox.AppendString(e.Text);
               }
               e.Handled = true;
               return;
            }
         }

         base.OnTextInput(e);
      }

      protected override void OnMouseEnter(MouseEventArgs e)
      {
         base.OnMouseEnter(e);

         VisualDesignItem visualDesignItem = ContentHost.Content as VisualDesignItem;
         if (visualDesignItem != null && visualDesignItem.UsesEditor)
         {
            visualDesignItem.IsMouseOverEditorPart = true;
         }
      }

      protected override void OnMouseLeave(MouseEventArgs e)
      {
         base.OnMouseLeave(e);

         VisualDesignItem visualDesignItem = ContentHost.Content as VisualDesignItem;
         if (visualDesignItem != null && visualDesignItem.UsesEditor)
         {
            visualDesignItem.IsMouseOverEditorPart = false;
         }
      }

      protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
      {
         DesignTextbox textbox = WrappedItem as DesignTextbox;
         if (textbox != null)
         {
            DoEditExpression(textbox);
         }
         else
         {
            DesignSubreport subreport = WrappedItem as DesignSubreport;
            if (subreport != null)
            {
               DoOpenSubreport(subreport);
            }
            else
            {
               // Items that are neither textboxes nor subreports open the chart data editor of
               // their owning chart, if they have one.
               DesignChart chart = WrappedItem.GetOwnerChart();
               if (chart != null)
               {
                  DoEditChartData(chart);
               }
            }
         }

         base.OnMouseDoubleClick(e);
      }

      #endregion //Overrides

      #region Move & Resize Logic

      /// <summary>
      /// Handles the drag delta event that adorns the right side of the element.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void DragThumbDragDelta(object sender, DragDeltaEventArgs e)
      {
         Point drag = new Point(e.HorizontalChange, e.VerticalChange);

         ///Account for rotation.
         VisualDesignItem item = WrappedItem;
         if (item != null && item.LayoutRotation)
         {
            // Rotates the screen delta by the item angle, so the move follows the item's rotated
            // axes.
            double radianAngle = RotationHelper.AngleInRadians(WrappedItem.Angle);
            drag = RotationHelper.TransformPoint(drag, new Point(0, 0), radianAngle);
         }
         if (_dragDelta != null)
         {
            double horizontalDragThreshold = SystemParameters.MinimumHorizontalDragDistance * MoveDragThresholdScale;
            double verticalDragThreshold = SystemParameters.MinimumVerticalDragDistance * MoveDragThresholdScale;

            Vector drg = new Vector(drag.X, drag.Y);
            _dragDelta = Vector.Add(_dragDelta.Value, drg);
            // Until the summed travel reaches the threshold on either axis, no movement is
            // applied. Then only the current step is applied, and earlier sub-threshold travel is
            // dropped.
            if ((Math.Abs(_dragDelta.Value.X) >= horizontalDragThreshold) || (Math.Abs(_dragDelta.Value.Y) >= verticalDragThreshold))
            {
               this.SelectionManager.UpdateSelectionPositions(drag.X, drag.Y);
               _dragDelta = null;
            }
         }
         else
         {
            this.SelectionManager.UpdateSelectionPositions(drag.X, drag.Y);
         }
         e.Handled = true;
      }

      /// <summary>
      /// Handes the drag started event that adorns the right side of the element.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void DragThumbDragStarted(object sender, DragStartedEventArgs e)
      {
         // Moving is flagged only for a left-button drag. The threshold is armed for every drag.
         if (System.Windows.Input.Mouse.LeftButton == MouseButtonState.Pressed)
         {
            this.SelectionManager.IsMovingItems = true;
         }
         _dragDelta = new Vector(0.0, 0.0);
      }

      /// <summary>
      /// Handles the drag completed event that adorns the right side of the element.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void DragThumbDragCompleted(object sender, DragCompletedEventArgs e)
      {
         this.SelectionManager.IsMovingItems = false;
         // Also clears the capture OnPreviewMouseMove placed on the thumb.
         DragThumb.ReleaseMouseCapture();
         _dragDelta = null;
      }

      /// <summary>
      /// Handles the sizing thumb drag started event that adorns the element.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void ResizeThumbDragStarted(object sender, DragStartedEventArgs e)
      {
         this.SelectionManager.IsSizingItems = true;
      }

      /// <summary>
      /// Handles the sizing thumb drag completed event that adorns the element.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void ResizeThumbDragCompleted(object sender, DragCompletedEventArgs e)
      {
         this.SelectionManager.IsSizingItems = false;
      }

      /// <summary>
      /// Handles the sizing thumb drag delta event that adorns the element.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void ThumbDragDelta(object sender, DragDeltaEventArgs e)
      {
         string name = ((Thumb)sender).Name;
         // The edge is taken from the thumb name. Corner names contain both a vertical and a
         // horizontal part, so both branches can run.
         if (name.Contains("Top"))
         {
            this.SelectionManager.IncreaseSelectionsToTop(e.VerticalChange);
         }
         else if (name.Contains("Bottom"))
         {
            double verticalChange = e.VerticalChange;
            DesignTableRow row = WrappedItem as DesignTableRow;
            if (row != null)
            {
               // Bottom-edge growth of a table row is shared evenly across this row and the
               // previously selected rows. For example, 30 units over 3 rows gives 10 each.
               // Columns on the right edge follow the same rule.
               double selectionCount = row.GetPreviouslySelectedRowCount() + 1.0;
               verticalChange /= selectionCount;
            }
            this.SelectionManager.IncreaseSelectionsToBottom(verticalChange);
         }
         if (name.Contains("Left"))
         {
            this.SelectionManager.IncreaseSelectionsToLeft(e.HorizontalChange);
         }
         else if (name.Contains("Right"))
         {
            double horizontalChange = e.HorizontalChange;
            DesignTableColumn column = WrappedItem as DesignTableColumn;
            if (column != null)
            {
               double selectionCount = column.GetPreviouslySelectedColumnCount() + 1.0;
               horizontalChange /= selectionCount;
            }
            this.SelectionManager.IncreaseSelectionsToRight(horizontalChange);
         }

         e.Handled = true;
      }

      /// <summary>
      /// Handles the new data context assignements, so the sizing thumb states can be
      /// updated.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
      {
         VisualDesignItem oldWrappedItem = e.OldValue as VisualDesignItem;

         if (oldWrappedItem != null)
         {
            oldWrappedItem.PropertyChanged -= OnWrappedItemPropertyChanged;
         }

         VisualDesignItem newWrappedItem = e.NewValue as VisualDesignItem;
         // Updated before the null check so a cleared DataContext hides every handle.
         UpdateSizeThumbStates(newWrappedItem);
         if (newWrappedItem == null)
         {
            _parentCell = null;
            _areChildItemsAllowed = false;
         }
         else
         {
            newWrappedItem.PropertyChanged += OnWrappedItemPropertyChanged;
            VisualDesignItem parentCell;
            // _parentCell is set only for table and matrix cell-like parents, and is cleared
            // when a new item has a different parent type.
            _parentCell = null;
            if (newWrappedItem.TryFindAncestor<VisualDesignItem>(out parentCell))
            {
               if (parentCell is DesignTableCell ||
                   parentCell is DesignMatrixCell ||
                   parentCell is DesignCorner ||
                   parentCell is DesignColumnGrouping ||
                   parentCell is DesignRowGrouping ||
                   parentCell is DesignStaticColumn ||
                   parentCell is DesignStaticRow ||
                   parentCell is DesignSubtotal)
               {
                  _parentCell = parentCell;
               }
            }

            // Child items are allowed when the item exposes a child collection. That enables
            // rubber-band insertion into this item.
            _areChildItemsAllowed = (newWrappedItem.GetChildItemsCollection() != null);
         }

         // ItemAngle depends on the wrapped item, so bindings must re-read it.
         OnPropertyChanged("ItemAngle");
      }

      /// <summary>
      /// Handles the property changes that will affect the sizing thumbs that
      /// surround the element.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void OnWrappedItemPropertyChanged(object sender, PropertyChangedEventArgs e)
      {
         VisualDesignItem item = sender as VisualDesignItem;
         if (item != null)
         {
            if (item.AffectsManipulationProperties(e.PropertyName))
            {
               UpdateSizeThumbStates(item);
            }
            if (e.PropertyName == "Angle")
            {
               OnPropertyChanged("ItemAngle");
            }
         }
      }

      /// <summary>
      /// Updates the state of the sizing thumbs.
      /// </summary>
      /// <param name="wrappedItem"></param>
      private void UpdateSizeThumbStates(VisualDesignItem wrappedItem)
      {
         if (wrappedItem != null)
         {
            bool canResize = wrappedItem.CanResize;
            // Each edge needs both the general CanResize flag and the edge-specific flag. The XAML
            // triggers also require IsSelected.
            this.CanResizeNorth = canResize && wrappedItem.CanResizeNorth;
            this.CanResizeEast = canResize && wrappedItem.CanResizeEast;
            this.CanResizeSouth = canResize && wrappedItem.CanResizeSouth;
            this.CanResizeWest = canResize && wrappedItem.CanResizeWest;
         }
         else
         {
            this.CanResizeNorth = false;
            this.CanResizeSouth = false;
            this.CanResizeWest = false;
            this.CanResizeEast = false;
         }
      }
      #endregion //Move & Resize Logic

      #region Editor Visibility Change

      private void AttachEditorVisibilityChangeEvent(object value)
      {
         VisualDesignItem visDesignItem = value as VisualDesignItem;
         if (visDesignItem != null && visDesignItem.UsesEditor)
         {
            visDesignItem.PropertyChanged += OnEditorVisibilityChanged;
            DerivedVisibility = visDesignItem.IsEditorVisible ? Visibility.Visible : Visibility.Collapsed;
            // Editor items draw their own focus cue, so the default focus rectangle is removed.
            FocusVisualStyle = null;
         }
         else
         {
            DerivedVisibility = Visibility.Visible;
         }
      }

      private void DetachEditorVisibilityChangeEvent()
      {
         VisualDesignItem visDesignItem = ContentHost.Content as VisualDesignItem;
         if (visDesignItem != null && visDesignItem.UsesEditor)
         {
            visDesignItem.PropertyChanged -= OnEditorVisibilityChanged;
         }
      }

      private void OnEditorVisibilityChanged(object sender, PropertyChangedEventArgs e)
      {
         if (string.CompareOrdinal(e.PropertyName, VisualDesignItem.IsEditorVisiblePropertyName) == 0)
         {
            VisualDesignItem visDesignItem = sender as VisualDesignItem;
            if (visDesignItem != null)
            {
               DerivedVisibility = visDesignItem.IsEditorVisible ? Visibility.Visible : Visibility.Collapsed;
            }
         }
      }

      #endregion //Editor Visibility Change

      #region Expression Editing

      private void DoEditExpression(DesignTextbox textbox)
      {
         LayoutDesignControl designControl = VisualTreeHelperExtended.GetAncestor(this, typeof(LayoutDesignControl)) as LayoutDesignControl;

         if (designControl != null)
         {
            ICommand command = designControl.ExpressionEditorCommand;
            if (command != null && command.CanExecute(null))
            {
               string oldExpression = textbox.Value.Expression;
               command.Execute(textbox.Value);
               // Called with the previous expression, after the editor command has run, so the
               // change can be compared and recorded.
               textbox.NotifyValueChange(oldExpression);
            }
         }
      }

      #endregion //Expression Editing

      #region Chart Data Editing

      private void DoEditChartData(DesignChart chart)
      {
         LayoutDesignControl designControl = VisualTreeHelperExtended.GetAncestor(this, typeof(LayoutDesignControl)) as LayoutDesignControl;

         if (designControl != null)
         {
            ICommand command = designControl.EditChartDataCommand;
            if (command != null && command.CanExecute(chart))
            {
               command.Execute(chart);
            }
         }
      }

      #endregion //Chart Data Editing

      #region Navigate subreport

      private void DoOpenSubreport(DesignSubreport subreport)
      {
         LayoutDesignControl designControl = VisualTreeHelperExtended.GetAncestor<LayoutDesignControl>(this);

         if (designControl != null)
         {
            ICommand command = designControl.OpenSubreportCommand;
            if (command != null && command.CanExecute(subreport.ReportID))
            {
               command.Execute(subreport.ReportID);
            }
         }
      }
      #endregion // Navigate subreport

      #region Event Methods

      public event PropertyChangedEventHandler PropertyChanged;

      #endregion //Event Methods

      #region Private Methods

      private void OnPropertyChanged(String propertyName)
      {
         if (PropertyChanged != null)
         {
            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
         }
      }

      #endregion //Private Methods

      #region Dependency Properties

      private static readonly DependencyProperty VisualItemUIProperty
        = DependencyProperty.Register(
          "VisualItemUI",
          typeof(VisualItemControl),
          typeof(LayoutCanvasItem),
          new FrameworkPropertyMetadata(
              null));

      private static readonly DependencyProperty CanResizeNorthProperty = DependencyProperty.Register("CanResizeNorth", typeof(bool), typeof(LayoutCanvasItem));
      private static readonly DependencyProperty CanResizeSouthProperty = DependencyProperty.Register("CanResizeSouth", typeof(bool), typeof(LayoutCanvasItem));
      private static readonly DependencyProperty CanResizeWestProperty = DependencyProperty.Register("CanResizeWest", typeof(bool), typeof(LayoutCanvasItem));
      private static readonly DependencyProperty CanResizeEastProperty = DependencyProperty.Register("CanResizeEast", typeof(bool), typeof(LayoutCanvasItem));
      private static readonly DependencyProperty DragThumbWidthProperty = DependencyProperty.Register("DragThumbWidth", typeof(Double), typeof(LayoutCanvasItem), new PropertyMetadata(Double.NaN));
      private static readonly DependencyProperty DragThumbHeightProperty = DependencyProperty.Register("DragThumbHeight", typeof(Double), typeof(LayoutCanvasItem), new PropertyMetadata(Double.NaN));
      private static readonly DependencyProperty DerivedVisibilityProperty = DependencyProperty.Register("DerivedVisibility", typeof(Visibility), typeof(LayoutCanvasItem));
      #endregion
   }
}
