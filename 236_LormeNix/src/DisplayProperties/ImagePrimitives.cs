/*
 * Shapes that draw themselves onto a GDI+ Graphics surface using a shared fill brush and outline
 * pen, report a bounding rectangle, and compare themselves to other shapes by geometry. Each
 * subclass stores its own geometry. Where Draw fills, it fills first and then outlines, so the
 * outline sits on top of the fill. IsSamePrimitive returns false when the other object is null or
 * a different subclass.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace LormeNix.DisplayProperties {
    public abstract class ImagePrimitive {
        /// <summary>
        /// May be null. Filling subclasses then draw only the outline, ImageLine always passes
        /// null, and ImageArc never reads it.
        /// </summary>
        protected Brush brush;
        protected Pen pen;

        public ImagePrimitive(Brush fillBrush, Pen pen) {
            this.brush = fillBrush;
            this.pen = pen;
        }
        public abstract void Draw(Graphics grfx);
        public abstract bool IsSamePrimitive( ImagePrimitive imagePrimitive );

        /// <summary>
        /// Float coordinates, so integer-based shapes convert without loss here even when Draw
        /// rounds.
        /// </summary>
        public abstract RectangleF Bounds {get;}
    }

    public class ImageCircle : ImagePrimitive {
        private PointF center;
        private int radius;

        public ImageCircle(Brush fillBrush, Pen pen, PointF center, int radius) : base(fillBrush, pen) {
            this.center = center;
            this.radius = radius;
        }

        public override void Draw(Graphics grfx) {
            // The corner is truncated to int while Bounds keeps floats. For example, center (10.7,
            // 5.2) with radius 3 draws at (7, 2) sized 6x6, but Bounds gives (7.7, 2.2), so the
            // two can differ by under a pixel.
            Rectangle ellipseRegion = new Rectangle((int)(this.center.X-this.radius), (int)(this.center.Y-radius), radius*2, radius*2);
            if(brush != null) {
                grfx.FillEllipse(brush, ellipseRegion);
            }
            grfx.DrawEllipse(pen, ellipseRegion);
        }

        public override bool IsSamePrimitive(ImagePrimitive imagePrimitive) {
            ImageCircle circle = imagePrimitive as ImageCircle;
            // Only center and radius are compared, so circles differing just in brush or pen count
            // as the same.
            if(circle != null && this.center == circle.center && this.radius == circle.radius) {
                return true;
            } else {
                return false;
            }
        }

        public override RectangleF Bounds {
            get {
                return new RectangleF(center.X-radius, center.Y-radius, radius*2, radius*2);
            }
        }
    }

    /// <summary>
    /// Draws an arc based on the specified startAngle and sweepAngle.  Angle should always be relative to 
    /// the positive x axis.
    /// </summary>
    public class ImageArc : ImagePrimitive {

        private readonly PointF _center;
        private readonly float _radius;
        private readonly float _startAngle;
        private readonly float _sweepAngle;

        public ImageArc(Brush fillBrush, Pen pen, PointF center, float radius, float startAngle, float sweepAngle) : base(fillBrush, pen) {
            this._center = center;
            this._radius = radius;
            this._startAngle = startAngle;
            this._sweepAngle = sweepAngle;
        }

        public override void Draw(Graphics grfx) {
            RectangleF ellipseRegion = new RectangleF(_center.X-_radius, _center.Y-_radius, _radius*2, _radius*2);
            // The arc is only stroked and never filled. Angles are degrees measured from the
            // positive x axis, turning clockwise on screen because GDI+ y grows downward.
            grfx.DrawArc(this.pen, ellipseRegion, this._startAngle, this._sweepAngle);
        }

        public override bool IsSamePrimitive(ImagePrimitive imagePrimitive) {
            ImageArc arcPrimitive = imagePrimitive as ImageArc;
            if(arcPrimitive != null) {
                // Exact float equality is used, so values computed by different arithmetic may not
                // match.
                return (this._center == arcPrimitive._center
                    && this._radius == arcPrimitive._radius
                    && this._startAngle == arcPrimitive._startAngle
                    && this._sweepAngle == arcPrimitive._sweepAngle);
            } else {
                return false;
            }
        }

        public override RectangleF Bounds {
            get {
                // This is the square of the whole circle, not just the swept part, so a short arc
                // reports a much larger area than it covers.
                return new RectangleF(_center.X-_radius, _center.Y-_radius, _radius*2, _radius*2);
            }
        }
    }

    public class ImageRectangle : ImagePrimitive {
        private Rectangle rect;

        public ImageRectangle(Brush fillBrush, Pen pen, int x, int y, int width, int height) : base(fillBrush, pen) {
            this.rect = new Rectangle(x, y, width, height);
        }

        public override void Draw(Graphics grfx) {
            if(brush != null) {
                grfx.FillRectangle(this.brush, rect.X, rect.Y, rect.Width, rect.Height);
            }
            grfx.DrawRectangle(this.pen, this.rect);
        }

        public override bool IsSamePrimitive(ImagePrimitive imagePrimitive) {
            ImageRectangle tgtRect = imagePrimitive as ImageRectangle;
            // Rectangle equality compares position and size together, so the brush and pen are
            // ignored.
            if(tgtRect != null && this.rect == tgtRect.rect) {
                return true;
            } else {
                return false;
            }
        }

        public override RectangleF Bounds {
            get {
                return new RectangleF(rect.X, rect.Y, rect.Width, rect.Height);
            }
        }
    }

    public class ImageLine : ImagePrimitive {
        Point pt1;
        Point pt2;

        public ImageLine(Pen pen, int x1, int y1, int x2, int y2) : base(null, pen) {
            this.pt1 = new Point(x1, y1);
            this.pt2 = new Point(x2, y2);
        }

        public ImageLine(Pen pen, Point pt1, Point pt2) : base(null, pen) {
            this.pt1 = new Point(pt1.X, pt1.Y);
            this.pt2 = new Point(pt2.X, pt2.Y);
        }

        public override void Draw(Graphics grfx) {
            grfx.DrawLine(this.pen, this.pt1, this.pt2);
        }

        public override bool IsSamePrimitive(ImagePrimitive imagePrimitive) {
            ImageLine tgtLine = imagePrimitive as ImageLine;
            // Point order matters: a line from A to B is not the same as a line from B to A.
            if(tgtLine != null && this.pt1 == tgtLine.pt1 && this.pt2 == tgtLine.pt2) {
                return true;
            } else {
                return false;
            }
        }

        public override RectangleF Bounds {
            get {
                // Taking the min and max normalizes any direction. For example, pt1 (10,2) and pt2
                // (4,8) give left 4, top 2, right 10, bottom 8, which is a 6x6 box. A horizontal
                // line yields zero height.
                float left = Math.Min(pt1.X, pt2.X);
                float right = Math.Max(pt1.X, pt2.X);
                float top = Math.Min(pt1.Y, pt2.Y);
                float bottom = Math.Max(pt1.Y, pt2.Y);

                return RectangleF.FromLTRB(left, top, right, bottom);
            }
        }
    }

    /// <summary>
    /// Defines an image primitive object composed of a graphical path object.
    /// </summary>
    public class ImagePoly : ImagePrimitive {
        /// <summary>
        /// Held by reference, so later changes made to the path by whoever passed it in show up in
        /// Draw and Bounds.
        /// </summary>
        GraphicsPath path;

        public ImagePoly(Brush brush, Pen pen, GraphicsPath path) : base(brush, pen) {
            this.path = path;
        }

        public override void Draw(Graphics grfx) {
            if(brush != null) {
                grfx.FillPath(this.brush, this.path);
            }
            grfx.DrawPath(this.pen, this.path);
        }

        public override bool IsSamePrimitive(ImagePrimitive imagePrimitive) {
            ImagePoly tgtPoly = imagePrimitive as ImagePoly;
            // Compares path references, so two separately built paths with identical figures are
            // not treated as the same.
            if(tgtPoly != null && this.path == tgtPoly.path) {
                return true;
            } else {
                return false;
            }
        }

        public override RectangleF Bounds {
            get {
                // GetBounds without a pen ignores stroke width, so a thick outline can extend past
                // this rectangle.
                return path.GetBounds();
            }
        }
    }
}
