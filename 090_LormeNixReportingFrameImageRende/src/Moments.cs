using System;
using System.Collections.Generic;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using static LormeNix.Reporting.Utilities.MathHelper.Legacy;

namespace LormeNix.Reporting.FrameImageRenderer
{
    /// <summary>
    /// Details the contents of the moments to be drawn on screen.
    /// </summary>
    internal class Moments
    {
        /// <summary>
        /// The list starts empty and nothing here adds to it, so Draw and Transform do nothing
        /// until it is filled.
        /// </summary>
        private List<MomentData> _moments;

        public Moments()
        {
            _moments = new List<MomentData>();
        }

        /// <summary>
        /// Draws the moments.
        /// </summary>
        /// <param name="output">The output.</param>
        public void Draw(OutputContext output)
        {
            // Moments are drawn in red; the black pen is put back afterwards for later drawing.
            output.SelectPen(PenList.Main, new Colour(Byte.MaxValue, 0, 0));
            DrawMoments(output);
            output.SelectStockObject(StockObject.BlackPen);
        }

        /// <summary>
        /// Draws the actual moments.
        /// </summary>
        /// <param name="output">The output.</param>
        public void DrawMoments(OutputContext output)
        {
            foreach (MomentData data in _moments)
            {
                // Draw start of moment joint.
                output.MoveToWorldPosition(data.JointStart);
                output.DrawWorldLineTo(data.MomentStart);

                // Draw the end of the moment.
                output.MoveToWorldPosition(data.JointEnd);
                output.DrawWorldLineTo(data.MomentEnd);

                // Draw the curve
                output.MoveToWorldPosition(data.MomentStart);
                foreach (var v in data.CurvePoints)
                    output.DrawWorldLineTo(v);
            }
        }

        /// <summary>
        /// Transform this instance with the specified transform.
        /// </summary>
        /// <param name="transform">The transform.</param>
        public void Transform(TransformationMatrix2 transform)
        {
            foreach (MomentData data in _moments)
            {
                data.Transform(transform);
            }
        }
    }
}
