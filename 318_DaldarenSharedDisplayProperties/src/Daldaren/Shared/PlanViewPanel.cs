/*
 * A Windows Forms panel that draws the trusses of a DisplayAtticProperties in plan view and lets
 * the user pick one with the mouse. Init supplies the data and listener, and UpdateProfile builds
 * a painter sized to the panel. OnPaint draws the faded primitives and the selected truss once
 * into an off-screen buffer, then reuses that buffer on later paints. Mouse movement tracks the
 * nearest truss and emphasises it over the buffer, and a left click makes it the selected truss
 * and raises SelectedTrussChanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Daldaren.Geometry;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;

namespace Daldaren.Shared
{
    public class PlanViewPanel : Panel
    {
        public EventHandler SelectedTrussChanged;

        private DisplayAtticProperties _displayAtticProperties;
        private PrimitivesPainter _painter;
        private BufferedGraphicsContext _graphicsContext;
        private BufferedGraphics _graphicsBuffer;
        /// <summary>
        /// The truss nearest the pointer, or null when none lies within tolerance; OnPaint
        /// emphasises it on top of the cached buffer.
        /// </summary>
        private DisplayTrussItem _currentItem;

        public DisplayAtticProperties DisplayAtticProperties => _displayAtticProperties;

        public PlanViewPanel()
        {
            DoubleBuffered = true;
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
        }

        /// <summary>
        /// Must run before anything is drawn, because OnPaint returns early while the buffer
        /// context or painter is null. Calling it again adds the handler a second time.
        /// </summary>
        public void Init(DisplayAtticProperties displayAtticProperties, EventHandler selectedTrussChanged)
        {
            _displayAtticProperties = displayAtticProperties;
            SelectedTrussChanged += selectedTrussChanged;
            _graphicsContext = BufferedGraphicsManager.Current;
            _graphicsBuffer = null;
            UpdateProfile();
        }

        /// <summary>
        /// No painter is built while there is no data or the display area is empty, which also
        /// stops painting. Either way the cached buffer is dropped, so the next paint redraws from
        /// the new painter.
        /// </summary>
        public void UpdateProfile()
        {
            if (_displayAtticProperties == null || DisplayRectangle.Size.Width <= 0 || DisplayRectangle.Size.Height <= 0)
            {
                _painter = null;
            }
            else
            {
                _painter = new PrimitivesPainter(Color.White, DisplayRectangle.Size,
                    false, Mask.All, _displayAtticProperties.Primitives);
            }

            if (_graphicsBuffer != null)
            {
                _graphicsBuffer.Dispose();
                _graphicsBuffer = null;
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            UpdateProfile();
            Invalidate();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _graphicsBuffer != null)
            {
                _graphicsBuffer.Dispose();
                _graphicsBuffer = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Discarding the buffer forces the slow path that redraws every primitive. Otherwise the
        /// cached image is copied and only the hovered truss is drawn over it.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (_graphicsContext == null || _painter == null)
            {
                return;
            }

            var graphics = e.Graphics;

            if (_graphicsBuffer != null)
            {
                _graphicsBuffer.Render(graphics);

                if (_currentItem != null)
                {
                    _painter.Emphasized(graphics, _currentItem.Primitives);
                }
            }
            else
            {
                // It is relatively expensive to draw primitives, so construct a buffer which will be cached
                _graphicsBuffer = _graphicsContext.Allocate(graphics, DisplayRectangle);
                var g = _graphicsBuffer.Graphics;
                _painter.DrawFaded(g);

                if (_displayAtticProperties != null && _displayAtticProperties.SelectedTruss != null && _displayAtticProperties.SelectedTruss.Primitives != null)
                    _painter.Select(g, _displayAtticProperties.SelectedTruss.Primitives);

                _graphicsBuffer.Render(graphics);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Hover tracking only runs while no button is held, and the panel repaints only when
            // the nearest truss actually changes.
            if (e.Button == MouseButtons.None)
            {
                var item = FindItem(e.X, e.Y);
                if (item != _currentItem)
                {
                    _currentItem = item;
                    Invalidate();
                }
            }

            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                _currentItem = FindItem(e.X, e.Y);

                // The selection and the event change only when the clicked truss differs from the
                // current selection, or when no selected truss with primitives exists.
                if (_currentItem != null && _displayAtticProperties != null &&
                    (_displayAtticProperties.SelectedTruss == null ||
                     _displayAtticProperties.SelectedTruss.Primitives == null ||
                     _currentItem != _displayAtticProperties.SelectedTruss))
                {
                    _displayAtticProperties.SelectedTruss = _currentItem;
                    if (SelectedTrussChanged != null)
                    {
                        SelectedTrussChanged(this, new EventArgs());
                    }
                }
            }

            base.OnMouseUp(e);
        }

        /// <summary>
        /// Converts the pixel position to world coordinates and does a linear scan for the truss
        /// with the smallest squared distance. Ties keep the first truss found.
        /// </summary>
        private DisplayTrussItem FindItem(int x, int y)
        {
            if (_displayAtticProperties == null || _displayAtticProperties.Trusses == null) { return null; }

            var p = (FPoint) _painter.ToWorld(x, y);
            float closestDistanceSquared = float.MaxValue;
            DisplayTrussItem closestItem = null;

            foreach (var item in _displayAtticProperties.Trusses)
            {
                var difference = item.DistanceSquared(p);
                if (difference < closestDistanceSquared)
                {
                    closestDistanceSquared = difference;
                    closestItem = item;
                }
            }

            // The tolerance is compared with the squared distance. If the closest truss lies
            // beyond it, or there are no trusses, the result is null.
            return closestDistanceSquared <= Units.TolInchToInternal ? closestItem : null;
        }
    }
}
