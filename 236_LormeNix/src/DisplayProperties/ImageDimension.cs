/*
 * Draws a linear dimension: a line between two termini with the base pen, optional tick lines from
 * each terminus, and a text label centred on a label point. The label is measured in a world-unit
 * font and offset by half its size plus a shift counted in half-sizes. It is then drawn after
 * ImageText.PositionText sets up a flipped text frame. The Graphics state is saved before the
 * label and restored after it.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace LormeNix.DisplayProperties
{
    public class ImageDimension : ImagePrimitive
    {
        private readonly System.Drawing.Pen _penTickMark;
        private readonly System.Drawing.Font _fontLabel;
        private readonly System.Drawing.Point _startTerminus;
        private readonly System.Drawing.Point _endTerminus;
        private readonly System.Drawing.Point _startTickMark;
        private readonly System.Drawing.Point _endTickMark;
        private readonly string _labelText;
        private readonly System.Drawing.Point _labelPoint;
        private readonly float _labelShiftX;
        private readonly float _labelShiftY;

        public ImageDimension(System.Drawing.Brush fillBrush, System.Drawing.Pen penDim, System.Drawing.Pen penTickMark, System.Drawing.Font fontLabel, System.Drawing.Point startTerminus, System.Drawing.Point endTerminus, System.Drawing.Point startTickMark, System.Drawing.Point endTickMark, string labelText, System.Drawing.Point labelPoint, float labelShiftX, float labelShiftY)
            : base(fillBrush, penDim)
		{
			_penTickMark = penTickMark;
			_fontLabel = fontLabel;
			_startTerminus = startTerminus;
			_endTerminus = endTerminus;
			_startTickMark = startTickMark;
			_endTickMark = endTickMark;
			_labelText = labelText;
			_labelPoint = labelPoint;
			_labelShiftX = labelShiftX;
			_labelShiftY = labelShiftY;
		}

		public override void Draw(System.Drawing.Graphics grfx)
        {
            // Unlike the lines, the label below is drawn even when a pen is missing.
            if (pen != null && _penTickMark != null)
            {
                grfx.DrawLine(pen, _startTerminus, _endTerminus);
                // A tick point equal to its terminus means no tick line is drawn.
                if (_startTerminus != _startTickMark)
                    grfx.DrawLine(_penTickMark, _startTerminus, _startTickMark);
                if (_endTerminus != _endTickMark)
                    grfx.DrawLine(_penTickMark, _endTerminus, _endTickMark);
            }

            GraphicsState state = grfx.Save();
            System.Drawing.Font newFont = new System.Drawing.Font(_fontLabel.FontFamily, _fontLabel.Height, GraphicsUnit.World);
            SizeF renderedSize = grfx.MeasureString(_labelText, newFont);
            
            // Half-sizes centre the text: PositionText maps local (x, y) to (originX + x, originY
            // − y), so an origin at Y + half-height puts the text between Y − h/2 and Y + h/2. For
            // example, a 40×10 label at (100, 50) with no shift gets origin (80, 55).
            float adjustX = renderedSize.Width / 2.0f;
            float adjustY = renderedSize.Height / 2.0f;

            // Shifts count in half-sizes: in the example, a label shift X of 1 moves the origin to
            // 60, so the text's right edge sits on the label point.
            float shiftLabelX = _labelShiftX * adjustX;
            float shiftLabelY = _labelShiftY * adjustY;
            ImageText.PositionText(grfx, _labelPoint.X - adjustX - shiftLabelX, _labelPoint.Y + adjustY - shiftLabelY);
            grfx.DrawString(_labelText, newFont, brush, new PointF(0, 0));
            grfx.Restore(state);
            newFont.Dispose();
        }

        public override bool IsSamePrimitive(ImagePrimitive imagePrimitive)
        {
            ImageDimension imageDim = imagePrimitive as ImageDimension;
            // Pens, font and brush are not compared; geometry, text and both shifts must match
            // exactly.
            return imageDim != null
                && _startTerminus == imageDim._startTerminus
                && _endTerminus == imageDim._endTerminus
                && _startTickMark == imageDim._startTickMark
                && _endTickMark == imageDim._endTickMark
                && _labelText == imageDim._labelText
                && _labelPoint == imageDim._labelPoint
                && _labelShiftX == imageDim._labelShiftX
                && _labelShiftY == imageDim._labelShiftY;
        }

        public override RectangleF Bounds
        {
            get
            {
                // Spans only the two termini; the tick lines and the label lie outside it.
                float left = Math.Min(_startTerminus.X, _endTerminus.X);
                float right = Math.Max(_startTerminus.X, _endTerminus.X);
                float top = Math.Min(_startTerminus.Y, _endTerminus.Y);
                float bottom = Math.Max(_startTerminus.Y, _endTerminus.Y);

                return RectangleF.FromLTRB(left, top, right, bottom);
            }
        }
    }
}
