using System;
using System.Drawing;
using System.Windows.Forms;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;

namespace Daldaren.Interfaces.Crop
{
    /// <summary>
    /// Shows the drawing fitted to the window; each rectangle dragged on it is a region to cut.
    /// </summary>
    public class CropDialog : Form
    {
        private readonly CropViewModel model;
        private readonly Panel canvas = new Panel();
        private Point? dragStart;
        private Rectangle dragRectangle;

        public CropDialog(CropViewModel model)
        {
            this.model = model;
            Text = "Crop";
            ClientSize = new Size(640, 480);
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            buttons.Controls.Add(ok);
            buttons.Controls.Add(cancel);
            canvas.Dock = DockStyle.Fill;
            canvas.BackColor = Color.White;
            canvas.Paint += Canvas_Paint;
            canvas.MouseDown += (s, e) => dragStart = e.Location;
            canvas.MouseMove += Canvas_MouseMove;
            canvas.MouseUp += Canvas_MouseUp;
            Controls.Add(canvas);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        private void Canvas_Paint(object sender, PaintEventArgs e)
        {
            PrimitivesPainter painter = new PrimitivesPainter(Color.White, canvas.ClientSize, false, Mask.MinusOne, model.Drawing);
            painter.Draw(painter.CreateDefaultDrawInfo(e.Graphics), true);
            using (Pen pen = new Pen(Color.Red))
            {
                foreach (CropPicker picker in model.Pickers)
                {
                    RectangleF region;
                    if (picker.TryGetCroppingBoundary(out region))
                        e.Graphics.DrawRectangle(pen, ToScreen(region));
                }
                if (dragStart.HasValue)
                    e.Graphics.DrawRectangle(pen, dragRectangle);
            }
        }

        private void Canvas_MouseMove(object sender, MouseEventArgs e)
        {
            if (!dragStart.HasValue)
                return;
            Point a = dragStart.Value;
            dragRectangle = Rectangle.FromLTRB(Math.Min(a.X, e.X), Math.Min(a.Y, e.Y), Math.Max(a.X, e.X), Math.Max(a.Y, e.Y));
            canvas.Invalidate();
        }

        private void Canvas_MouseUp(object sender, MouseEventArgs e)
        {
            Canvas_MouseMove(sender, e);
            dragStart = null;
            if (dragRectangle.Width > 0 && dragRectangle.Height > 0)
            {
                PointF a = ToWorld(new Point(dragRectangle.Left, dragRectangle.Bottom));
                PointF b = ToWorld(new Point(dragRectangle.Right, dragRectangle.Top));
                model.AddRegion(RectangleF.FromLTRB(a.X, a.Y, b.X, b.Y));
            }
            dragRectangle = Rectangle.Empty;
            canvas.Invalidate();
        }

        // The drawing is fitted to the canvas as the painter draws it: centred, world Y up.
        private float FitScale(out PointF centre)
        {
            RectangleF bounds = model.Drawing.Primitives.WorldBounds;
            centre = new PointF(bounds.Left + bounds.Width / 2f, bounds.Top + bounds.Height / 2f);
            Size size = canvas.ClientSize;
            float scale = Math.Min(bounds.Width > 0 ? size.Width / bounds.Width : float.MaxValue,
                                   bounds.Height > 0 ? size.Height / bounds.Height : float.MaxValue);
            return scale == float.MaxValue ? 1f : scale;
        }

        private PointF ToWorld(Point p)
        {
            PointF centre;
            float scale = FitScale(out centre);
            Size size = canvas.ClientSize;
            return new PointF((p.X - size.Width / 2f) / scale + centre.X, -(p.Y - size.Height / 2f) / scale + centre.Y);
        }

        private Rectangle ToScreen(RectangleF region)
        {
            PointF centre;
            float scale = FitScale(out centre);
            Size size = canvas.ClientSize;
            float left = (region.Left - centre.X) * scale + size.Width / 2f;
            float top = -(region.Bottom - centre.Y) * scale + size.Height / 2f;
            return Rectangle.Round(new RectangleF(left, top, region.Width * scale, region.Height * scale));
        }
    }
}
