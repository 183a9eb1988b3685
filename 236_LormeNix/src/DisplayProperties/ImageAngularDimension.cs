/*
 * Draws an angular dimension: an arc swept around the start terminus with the base pen, then a
 * text label in the base brush. The label is placed through ImageText.PositionText inside a saved
 * Graphics state, which is restored afterwards so its transform does not reach later drawing.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace LormeNix.DisplayProperties
{
    public class ImageAngularDimension : ImagePrimitive
    {
        private readonly System.Drawing.Pen _tickMarkPen;
        private readonly System.Drawing.Font _labelFont;
        private readonly System.Drawing.Point _startTerminus;
        private readonly float _radius;
        private readonly float _sweepAngle;
        private readonly string _labelText;
        private readonly System.Drawing.Point _labelLocation;

        public ImageAngularDimension(System.Drawing.Brush fillBrush, System.Drawing.Pen penDim, System.Drawing.Pen penTickMark, System.Drawing.Font fontLabel, System.Drawing.Point startTerminus, float radius, float sweepAngle, string labelText, System.Drawing.Point labelLocation)
            : base(fillBrush, penDim)
		{
			_tickMarkPen = penTickMark;
			_labelFont = fontLabel;
			_startTerminus = startTerminus;
			_radius = radius;
			_sweepAngle = sweepAngle;
			_labelText = labelText;
            _labelLocation = labelLocation;
		}

        public override void Draw(System.Drawing.Graphics grfx)
        {
            // Neither the arc nor the label is drawn unless both pens are set.
            if (pen != null && _tickMarkPen != null)
            {
                // Square around a full circle centred on the start terminus; centre (10, 20) with
                // radius 5 gives (5, 15, 10, 10).
                RectangleF arcBounds = new RectangleF(
                    _startTerminus.X - _radius, _startTerminus.Y - _radius,
                    _radius * 2, _radius * 2);

                // GDI+ measures angles in degrees clockwise from the positive x-axis, so the arc
                // starts on that axis.
                float startAngle = 0f;
                grfx.DrawArc(pen, arcBounds, startAngle, _sweepAngle);


                GraphicsState state = grfx.Save();
                // A world-unit font at the original line height, so the label scales with the
                // current transform like the arc does.
                System.Drawing.Font newFont = new System.Drawing.Font(_labelFont.FontFamily, _labelFont.Height, GraphicsUnit.World);
                grfx.MeasureString(_labelText, newFont);

                ImageText.PositionText(grfx, _labelLocation.X, _labelLocation.Y);
                grfx.DrawString(_labelText, newFont, brush, new PointF(0, 0));
                newFont.Dispose();
                grfx.Restore(state);
            }
        }

        public override bool IsSamePrimitive(ImagePrimitive imagePrimitive)
        {
            ImageAngularDimension imageAngularDim = imagePrimitive as ImageAngularDimension;
            // Pens and font are compared with ==; the fill brush and the dimension pen are not
            // compared at all.
            return imageAngularDim != null
                && _tickMarkPen == imageAngularDim._tickMarkPen
                && _labelFont == imageAngularDim._labelFont
                && _startTerminus == imageAngularDim._startTerminus
                && _radius == imageAngularDim._radius
                && _sweepAngle == imageAngularDim._sweepAngle
                && _labelText == imageAngularDim._labelText
                && _labelLocation == imageAngularDim._labelLocation;
        }

        public override RectangleF Bounds
        {
            get
            {
                // The full circle's square, not just the swept part, and it leaves out the label.
                return new RectangleF(_startTerminus.X - _radius, _startTerminus.Y - _radius, _radius * 2, _radius * 2);
            }
        }
    }
}
