/*
 * An ItemsControl that shows floating blocks, each wrapped in a FloatingBlockControl, and turns
 * drags, drops and clicks into calls on the hosting workspace view. A block drag goes through
 * three steps. The start handler builds a WorkspaceDragDropInfo and asks the view whether a move
 * is allowed. The delta handler writes each change into that same info object and fires the move
 * command. The completed handler clears the shared drag state. Items dropped from elsewhere go to
 * FireDropCommand as a GlobalDrag. When IsStacked is true, drags on the container itself are
 * re-raised through its own DragStarted, DragDelta and DragCompleted events.
 */
using System;
using LormeNix.Reporting.ComposerModel;
using LormeNix.Reporting.ComposerModel.Document;
using LormeNix.Reporting.ComposerModel.Panels;
using LormeNix.Reporting.ComposerModel.Panels.Controller;
using LormeNix.Reporting.View.EventClasses;
using LormeNix.Reporting.View.TabUc.Automation.Controller;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Input;
using ActiproSoftware.Windows.Data;
using static System.Windows.Controls.Canvas;

namespace LormeNix.Reporting.View.Composer
{
   public partial class FloatingBlockContainerControl : ItemsControl
   {
      /// <summary>Identifies the <see cref="IsStacked "/> dependency property.</summary>
      public static readonly DependencyProperty IsStackedProperty =
         DependencyProperty.Register("IsStacked", typeof(System.Boolean), typeof(FloatingBlockContainerControl),
          new PropertyMetadata(false));

      /// <summary>Identifies the <see cref="ShowTopMarker "/> dependency property.</summary>
      public static readonly DependencyProperty ShowTopMarkerProperty =
         DependencyProperty.Register("ShowTopMarker", typeof(System.Boolean), typeof(FloatingBlockContainerControl));

      /// <summary>Identifies the <see cref="ShowBottomMarker "/> dependency property.</summary>
      public static readonly DependencyProperty ShowBottomMarkerProperty =
         DependencyProperty.Register("ShowBottomMarker", typeof(System.Boolean), typeof(FloatingBlockContainerControl));

      #region Fields (4)

      /// <summary>
      /// Lazily filled by the WorkspaceView getter.
      /// </summary>
      private ComposerWorkspaceView _workspaceView = null;
      /// <summary>
      /// Drag state shared by the start, delta and completed handlers. It is only valid while
      /// _isDragging is true.
      /// </summary>
      private WorkspaceDragDropInfo _dragInfo;
      private bool _isDragging;
      private Point _dragOrigin;

      #endregion Fields

      #region Events (3)

      /// <summary>Event raised when a drag of the stacked container starts.</summary>
      public event DragStartedEventHandler DragStarted;

      public event DragDeltaEventHandler DragDelta;
      public event DragCompletedEventHandler DragCompleted;

      #endregion Events


      #region Properties (4)

      /// <summary>
      /// Gets the workspace view that hosts this container.
      /// </summary>
      public ComposerWorkspaceView WorkspaceView
      {
         get
         {
            if (_workspaceView == null)
            {
               _workspaceView = ComposerWorkspaceView.GetWorkspaceView(this);
            }
            return _workspaceView;
         }
      }

      public bool IsStacked
      {
         get
         {
            return (System.Boolean) GetValue(IsStackedProperty);
         }
         set
         {
            SetValue(IsStackedProperty, value);
         }
      }

      public bool ShowTopMarker
      {
         get
         {
            return (System.Boolean)GetValue(ShowTopMarkerProperty);
         }
         set
         {
            SetValue(ShowTopMarkerProperty, value);
         }
      }

      public bool ShowBottomMarker
      {
         get
         {
            return (System.Boolean)GetValue(ShowBottomMarkerProperty);
         }
         set
         {
            SetValue(ShowBottomMarkerProperty, value);
         }
      }

      #endregion Properties

      #region Constructors (1)

      public FloatingBlockContainerControl()
      {
         InitializeComponent();
      }

      #endregion Constructors

      #region Methods (14)

      // Private Methods (10) 

      private bool TryGetFloatingBlockControl(Object source, out FloatingBlockControl control)
      {
         // Walks visual parents from the event source up to, but not including, this control, so
         // blocks outside this container are never matched.
         for (DependencyObject current = source as DependencyObject; current != null && current != this;
                 current = VisualTreeHelper.GetParent(current))
         {
            control = current as FloatingBlockControl;
            if (control != null)
               return true;
         }
         // The out parameter must be assigned on every path, so it is set to null when no block is
         // found.
         control = null;
         return false;
      }

      private WorkspaceDragDropInfo CreateDragInfo(object sender, double xOffset, double yOffset)
      {
         FloatingBlockControl control;
         if (TryGetFloatingBlockControl(sender, out control))
         {
            // Bundles the block's data item, this container's data item and the offset into a
            // local move request.
            return new WorkspaceDragDropInfo(
               WorkspaceDragAction.LocalDragDelta,
               control.DataContext,
               this.DataContext,
               new Point(xOffset, yOffset));
         }
         else
            return null;
      }

      private void OnFloatingBlockDragStarted(object sender, DragStartedEventArgs e)
      {
         // Reset first so a start that is refused or misses a block leaves later deltas ignored.
         _isDragging = false;

         FloatingBlockControl control;
         if (TryGetFloatingBlockControl(sender, out control))
         {
            // Canvas.GetLeft and GetTop return NaN when the block has no canvas position set.
            _dragOrigin = new Point(GetLeft(control), GetTop(control));

            ComposerWorkspaceView view = this.WorkspaceView;
            _dragInfo = CreateDragInfo(sender, 0, 0);
            // The drag becomes active only if there is a view, a block was found, and the view
            // accepts the move.
            if (view != null &&
                _dragInfo != null &&
                view.CanExecuteDragMoveCommand(_dragInfo))
            {
               _isDragging = true;
            }
         }
      }

      private void OnFloatingBlockDragDelta(object sender, DragDeltaEventArgs e)
      {
         if (_isDragging)
         {
            ComposerWorkspaceView view = this.WorkspaceView;

            // The same info object is changed and resent on every delta, with the position set to
            // the change reported by the event.
            _dragInfo.DropTargetPosition = new Point(e.HorizontalChange, e.VerticalChange);

            // Without a view the delta is dropped, but the drag stays active.
            if (view != null)
            {
               view.FireDragMoveCommand(_dragInfo);
            }
         }
      }

      private void OnFloatingBlockDragCompleted(object sender, DragCompletedEventArgs e)
      {
         // Clears state whether or not the drag was accepted.
         _dragInfo = null;
         _isDragging = false;
         _dragOrigin.X = 0;
         _dragOrigin.Y = 0;
      }


      private void OnImportDrop(object sender, DragEventArgs e)
      {
         // The drop position is taken relative to this container.
         Point ptDrop = e.GetPosition(this);
         WorkspaceDragDropInfo info = new WorkspaceDragDropInfo(
            WorkspaceDragAction.GlobalDrag,
            e.Data.GetData(typeof(Object)),
            this.DataContext,
            ptDrop);
         // Only a drop the view reports as handled is marked Move and handled; otherwise the event
         // keeps routing with its effects unchanged.
         if (WorkspaceView.FireDropCommand(info))
         {
            e.Effects = DragDropEffects.Move;
            e.Handled = true;
         }
      }

      private void OnStackedContainerDragDelta(object sender, DragDeltaEventArgs e)
      {
         // When IsStacked is false, drags on the container are not passed on to subscribers.
         if (IsStacked)
         {
            if (DragDelta != null)
            {
               DragDelta(this, e);
            }
         }
      }

      private void OnStackedContainerDragStarted(object sender, DragStartedEventArgs e)
      {
         // Any container drag start selects the container, before the IsStacked check.
         WorkspaceView.SelectedItem = this.DataContext;
         if (IsStacked)
         {
            if (DragStarted != null)
            {
               DragStarted(this, e);
            }
         }
      }

      private void OnStackedContainerDragCompleted(object sender, DragCompletedEventArgs e)
      {
         if (IsStacked)
         {
            if (DragCompleted != null)
            {
               DragCompleted(this, e);
            }
         }
      }

      // Protected Methods (4) 

      protected override bool IsItemItsOwnContainerOverride(object item)
      {
         // Items that are already FloatingBlockControl are used as their own containers. Any other
         // item gets a new FloatingBlockControl whose Content is that item.
         return item is FloatingBlockControl;
      }

      protected override DependencyObject GetContainerForItemOverride()
      {
         return new FloatingBlockControl();
      }

      protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
      {
         FloatingBlockControl control = element as FloatingBlockControl;
         if (control != null)
            control.Content = item;
      }

      /// <inheritdoc />
      protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
      {
         base.OnMouseLeftButtonDown(e);

         LormeNix.Reporting.ComposerModel.Document.FloatingBlockContainer fbc = DataContext as FloatingBlockContainer;
         if (fbc != null)
         {
            // When clicking on a block container in the workspace view automatically select the appropriate item, either the block container itself or the
            // page block itself if it is in page mode.
            LormeNix.Reporting.ComposerModel.ComposedReport owner;
            // Example: for a page block container inside a ComposedReport, the report is selected.
            // If no such ancestor exists, the container itself is selected.
            if (fbc.IsPageBlockContainer && ((ComposerBase)fbc).TryGetAncestor<ComposedReport>(out owner))
            {
               WorkspaceView.SelectedItem = owner;
            }
            else
            {
               WorkspaceView.SelectedItem = DataContext;
            }
         }

         // Marked handled even when the DataContext is not a FloatingBlockContainer, so the press
         // never bubbles to parent elements.
         e.Handled = true;
      }

      #endregion Methods
   }

}
