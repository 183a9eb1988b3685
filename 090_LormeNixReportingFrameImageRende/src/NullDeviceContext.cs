/*
 * Supplies a graphics context that produces no output, in two shared forms chosen by a flag fixed
 * at construction: one ignores drawing and clipping calls and the other rejects them. Resolution
 * queries return a constant, so layout arithmetic through either form still works.
 */
namespace LormeNix.Reporting.FrameImageRenderer {
    using System;
    using System.Collections.Generic;
    using LormeNix.Reporting.FrameImageHelper.Interactive;
    using LormeNix.Reporting.Utilities.GraphicsHelper;
    using LormeNix.Reporting.Utilities.GraphicsHelper.Graphics;
    using LormeNix.Reporting.Utilities.MathHelper;

    internal class NullDeviceContext : ISimpleGraphicsContext {
        /// <summary>
        /// With the flag false, each drawing or clip method throws NotImplementedException.
        /// </summary>
        public static readonly NullDeviceContext NullInstance = new NullDeviceContext(false);
        /// <summary>
        /// With the flag true, each drawing or clip method returns without effect, and PushClip and
        /// PopClip need no pairing because no clip stack is kept.
        /// </summary>
        public static readonly NullDeviceContext EmptyInstance = new NullDeviceContext(true);
        /// <summary>
        /// Both axes report this value, so a unit drawn through this context is square.
        /// </summary>
        private const double DummyDeviceUnitsPerInch = 96.0;
        private bool _allowRendering;

        /// <summary>
        /// The constructor is private, so the two static instances are the only ones, and the flag
        /// never changes afterwards.
        /// </summary>
        private NullDeviceContext(bool allowRendering) {
            _allowRendering = allowRendering;
        }

        public double HorizontalPixelsPerInch {
            get { return DummyDeviceUnitsPerInch; }
        }

        public double VerticalPixelsPerInch {
            get { return DummyDeviceUnitsPerInch; }
        }

        public void DrawLine(Pen lineStyle, Vector2 start, Vector2 end) {
            // Every drawing and clipping method has this guard, and none reads its arguments, so
            // null pens, brushes or point lists pass without error on EmptyInstance.
            if (false == _allowRendering) {
                throw new NotImplementedException();
            }
        }

        public void DrawPolyLine(Pen lineStyle, IList<Vector2> points) {
            if (false == _allowRendering) {
                throw new NotImplementedException();
            }
        }

        public void DrawRectangle(Pen lineStyle, Brush fillStyle, Rectangle rect) {
            if (false == _allowRendering) {
                throw new NotImplementedException();
            }
        }

        public void DrawPolygon(Pen lineStyle, Brush fillStyle, IList<Vector2> points) {
            if (false == _allowRendering) {
                throw new NotImplementedException();
            }
        }

        public void DrawEllipse(Pen lineStyle, Brush fillStyle, Rectangle rect) {
            if (false == _allowRendering) {
                throw new NotImplementedException();
            }
        }

        public void DrawText(TextBlock textBlock, Colour foreground, Vector2 origin) {
            if (false == _allowRendering) {
                throw new NotImplementedException();
            }
        }

        public void PushClip(Rectangle clippingRegion) {
            if (false == _allowRendering) {
                throw new NotImplementedException();
            }
        }

        public void PopClip() {
            if (false == _allowRendering) {
                throw new NotImplementedException();
            }
        }
    }
}
