using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Collections.Generic;

using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.DesignerModel.Provisional;
using ActiproSoftware.Windows.Media;

namespace LormeNix.Reporting.View.Designer
{
    /// <summary>
    /// An adorner that draws a rectangular "rubberband" selection on 
    /// the parent control.
    /// </summary>
    public class RubberbandSelectionAdorner : Adorner
    {
        /// <summary>
        /// Null until a drag supplies the point; OnRender draws no rectangle while either end is
        /// null.
        /// </summary>
        private Point? _startPoint;
        private Point? _endPoint;
        private Point? _canvasOffset;
        private bool _constrainToParent;

        // The Pen that is used to draw the adorner rectangle.
        static Pen _rubberbandPen;

        // Cache the input layout canvas.
        LayoutCanvas _layoutCanvas;

        // The control that is being adorned
        private System.Windows.Controls.Control _parent;

        // The manager handles the selection process.
        private SelectionManager _selectionManager;

        // Keep track of what items were added to box selection
        private List<VisualDesignItem> _addedItems;

        // Border offset
        private static double _borderOffset = 0.0f;

        #region Public members

        /// <summary>
        /// Added to the released point before EndInsertion, so a scrolled preview still inserts
        /// where the user clicked.
        /// </summary>
        public Point? CanvasOffset
        {
            get { return _canvasOffset; }
            set { _canvasOffset = value; }
        }

        /// <summary>
        /// When true, points are clamped to the page margins or legal canvas bounds; otherwise only
        /// negative coordinates are clamped to zero.
        /// </summary>
        public bool ConstrainToParent
        {
            get { return _constrainToParent; }
            set { _constrainToParent = value; }
        }

        #endregion

        /// <summary>
        /// Static constructor to build pen
        /// </summary>
        static RubberbandSelectionAdorner()
        {
            // Shared by every instance, so it is frozen; a frozen pen can be used across threads
            // and cannot be changed afterwards.
            _rubberbandPen = new Pen(Brushes.LightSlateGray, 1);
            _rubberbandPen.DashStyle = new DashStyle(new double[] { 2 }, 1);
            _rubberbandPen.Freeze();
        }

        /// <summary>
        /// The adorner removes itself from the adorner layer on mouse up, so one instance covers
        /// exactly one drag.
        /// </summary>
        public RubberbandSelectionAdorner(System.Windows.Controls.Control canvasParent,
                                          SelectionManager selectionManager,
                                          Point? dragStartPoint)
            : base(canvasParent)
        {
            _selectionManager = selectionManager;
            _addedItems = new List<VisualDesignItem>();
            // Lets find the layout in the canvas preview
            _layoutCanvas = VisualTreeHelperExtended.GetFirstDescendant(canvasParent, typeof(LayoutCanvas)) as LayoutCanvas;
            _parent = canvasParent;
            _startPoint = dragStartPoint;
            _constrainToParent = false;
        }

        /// <summary>
        /// Handles the MouseMove event to draw the rubber band.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // Capture keeps move and up events coming to the adorner when the pointer leaves
                // it mid-drag.
                if (!this.IsMouseCaptured) this.CaptureMouse();

                // Save current position
                _endPoint = e.GetPosition(this);

                // Update selection as we drag the mouse (but don't complete the change yet)
                if (_selectionManager.IsInSelectMode)
                {
                    // Box selection follows the pointer live; CompleteBoxSelection on mouse up
                    // commits it.
                    UpdateSelection();
                }

                // Start visual drawing through OnRender
                this.InvalidateVisual();
            }
            else
            {
                // A move with the button already released ends the capture, so a button lost
                // outside the window does not leave the mouse captured.
                if (this.IsMouseCaptured) this.ReleaseMouseCapture();
            }

            e.Handled = true;
        }

        /// <summary>
        /// Handles the MouseUp event to complete a selection.
        /// </summary>
        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            if( _selectionManager.IsInSelectMode)
            {
                _selectionManager.CompleteBoxSelection();
                // With no move before the release, the end point defaults to (0,0).
                _selectionManager.UpdateMiniToolBar(_layoutCanvas, _endPoint.GetValueOrDefault());
            }
            else if (_selectionManager.IsInserting)
            {
                if (_endPoint.HasValue)
                {
                    Point p = _endPoint.Value;
                    if (_constrainToParent)
                    {
                        // Clamping comes before the scroll offset is added, because the margins
                        // are in the adorner's own coordinates.
                        p = ConstrainPoint(p);
                    }
                    //Canvas Preview returns offset (scrolled) points. To make sure 
                    // the item is getting added where we clicked it we need to 
                    // adjust with the offset points.
                    if (_canvasOffset.HasValue)
                    {
                        p.X += _canvasOffset.Value.X;
                        p.Y += _canvasOffset.Value.Y;
                    }

                    _selectionManager.EndInsertion(p, Keyboard.Modifiers);
                }
                else
                {
                    // A click without a drag still ends the insertion, with no point.
                    _selectionManager.EndInsertion(null, Keyboard.Modifiers);
                }
                
            }
            // Capture is released before removing the adorner, so input returns to the canvas.
            if (this.IsMouseCaptured) this.ReleaseMouseCapture();

            AdornerLayer layer = AdornerLayer.GetAdornerLayer(_parent);

            if (layer != null)
                layer.Remove(this);

            e.Handled = true;

        }

        /// <summary>
        /// Handles rendering the adorner visual.
        /// </summary>
        protected override void OnRender(DrawingContext dc)
        {
            base.OnRender(dc);

            // Without a background the OnMouseMove event won't be raised
            dc.DrawRectangle(Brushes.Transparent, null, new Rect(this.RenderSize));

            // A plain click with no move sets no end point, so nothing is drawn.
            if (_startPoint.HasValue && _endPoint.HasValue)
            {
                // Only draw the adorner rectangle if the start and end points are set
                // because we want to let the parent control render it's other visuals
                // when there is no rubberband being drawn.

                Rect rect;

                if (_constrainToParent)
                {
                    rect = new Rect(
                        ConstrainPoint(_startPoint.Value),
                        ConstrainPoint(_endPoint.Value));
                }
                else
                {
                    rect = new Rect(
                        ConstrainTopLeftPoint(_startPoint.Value),
                        ConstrainTopLeftPoint(_endPoint.Value));
                }

                // Draw the rubberband rectangle.
                dc.DrawRectangle(Brushes.Transparent, _rubberbandPen, rect);
            }
        }

        /// <summary>
        /// The start and end points are not null-checked here; the only caller runs after a move
        /// has set the end point.
        /// </summary>
        private void UpdateSelection()
        {

            // If there is no layout canvas (for some reason),
            // then don't do any selection.

            if (_layoutCanvas == null)
            {
                return;
            }

            // The border margin is measured once, from the first child, and then cached in a
            // static shared by every instance. A zero margin is measured again on each update.
            if (_borderOffset == 0.0f && _layoutCanvas.Children.Count > 0)
            {
                Border b = VisualTreeHelperExtended.GetFirstDescendant(_layoutCanvas.Children[0],
                    typeof(Border)) as Border;

                if (b != null)
                {
                    _borderOffset = b.Margin.Left;
                }
            }
            // Rect normalises its corners, so dragging in any direction gives the same area.
            Rect selectionRect = new Rect(_startPoint.Value, _endPoint.Value);

            foreach (Control child in _layoutCanvas.Children)
            {
                VisualDesignItem elementHelper = child.DataContext as VisualDesignItem;

                if (elementHelper != null)
                {
                    Rect childBounds = VisualTreeHelper.GetDescendantBounds(child);

                    // Skip empty bounds.
                    if (!childBounds.IsEmpty)
                    {
                        // for some reason the Child has a small offset from the layout - so lets fix it...
                        childBounds.Inflate(_borderOffset, _borderOffset);

                        // Child bounds are mapped into the parent's coordinates, the same space as
                        // the mouse points.
                        Rect newChildBounds = child.TransformToAncestor(_parent).
                                                       TransformBounds(childBounds);
                        // Dragging downwards selects only items wholly inside the box; dragging
                        // upwards, or level, selects any item the box touches.
                        if (_startPoint.Value.Y < _endPoint.Value.Y)
                        {
                            if (selectionRect.Contains(newChildBounds))
                            {
                                AddItem(elementHelper);
                            }
                            else if (elementHelper.IsSelected)
                            {
                                // An item is removed only if this drag added it, so a selection
                                // that existed before the drag is kept.
                                RemoveItem(elementHelper);
                            }
                        }
                        else
                        {
                            if (selectionRect.IntersectsWith(newChildBounds))
                            {
                                AddItem(elementHelper);
                            }
                            else if (elementHelper.IsSelected)
                            {
                                RemoveItem(elementHelper);
                            }
                        }
                    }
                }
            }
        }

        private void AddItem(VisualDesignItem item)
        {
            if (_selectionManager.IsItemSelectable(item))
            {
                _selectionManager.AddToBoxSelection(item);
                // A duplicate check keeps each item listed once, even though AddToBoxSelection is
                // called again on every move.
                if (!_addedItems.Contains(item))
                {
                    _addedItems.Add(item);
                }
            }
        }

        private void RemoveItem(VisualDesignItem item)
        {
            // Items this drag never added are left alone.
            if(_addedItems.Contains(item))
            {
                _selectionManager.RemoveFromBoxSelection(item);
            }
        }

        #region Private Methods

        /// <summary>
        /// Restricts the specified point to actually be within the indicated size rectangle.
        /// </summary>
        private Point ConstrainPoint(Point input)
        {
            Point output = input;

            Size constraintSize = this.RenderSize;
            double topMargin = 0.0;
            double leftMargin = 0.0;

            LayoutDesignControl control = _parent as LayoutDesignControl;
            if (control != null)
            {
                // With a design report part, the legal canvas bounds give the right and bottom
                // limits. Otherwise the right and bottom margins are taken off the render size.
                DesignReportPart reportPart = control.ReportPart as DesignReportPart;
                if (reportPart != null)
                {
                    Rect canvasBoundRules = reportPart.CalculateLegalCanvasBounds();
                    constraintSize.Width = canvasBoundRules.Right;
                    constraintSize.Height = canvasBoundRules.Bottom;
                }
                else
                {
                    constraintSize.Width -= control.RightMargin;
                    constraintSize.Height -= control.BottomMargin;
                }

                topMargin = control.TopMargin;
                leftMargin = control.LeftMargin;
            }

            // Constrict them to be within the parent control area.
            if (output.X < leftMargin)
                output.X = leftMargin;

            else if (output.X > constraintSize.Width)
                output.X = constraintSize.Width;

            // Clamped low first, then high. If the margin exceeds the limit, the low margin wins.
            if (output.Y < topMargin)
                output.Y = topMargin;

            else if (output.Y > constraintSize.Height)
                output.Y = constraintSize.Height;

            return output;
        }

        /// <summary>
        /// Clamps only at zero, so the rectangle can still run past the right and bottom edges.
        /// </summary>
        private Point ConstrainTopLeftPoint(Point input)
        {
            Point output = input;

            if (output.X < 0)
            {
                output.X = 0;
            }

            if (output.Y < 0)
            {
                output.Y = 0;
            }

            return output;
        }


        #endregion
    }
}
