using System.Drawing;
using System.Windows.Forms;

namespace Daldaren.UI
{
    /// <summary>
    /// A modal bubble showing a command step's user control in a coloured frame, its corner at a
    /// point of the screen (the tether point), kept inside the screen's working area. The user
    /// control closes it by setting its DialogResult; Escape closes it as Cancel.
    /// </summary>
    internal class BubbleForm : Form
    {
        private const int BorderWidth = 2;

        public BubbleForm(Color borderColor, Color backgroundColor, UserControl userControl, Point screenTetherPoint, bool tethered)
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            ShowInTaskbar = false;
            KeyPreview = true;
            BackColor = borderColor;
            Padding = new Padding(BorderWidth);

            var content = new Panel { Dock = DockStyle.Fill, BackColor = backgroundColor };
            if (userControl != null)
            {
                userControl.Dock = DockStyle.Fill;
                content.Controls.Add(userControl);
                ClientSize = new Size(userControl.Width + 2 * BorderWidth, userControl.Height + 2 * BorderWidth);
            }
            Controls.Add(content);

            // A tethered bubble opens just below and right of its point; an untethered one at it.
            Point location = tethered ? new Point(screenTetherPoint.X + 8, screenTetherPoint.Y + 8) : screenTetherPoint;
            Rectangle workingArea = Screen.FromPoint(screenTetherPoint).WorkingArea;
            if (location.X + Width > workingArea.Right)
                location.X = tethered ? screenTetherPoint.X - Width - 8 : workingArea.Right - Width;
            if (location.Y + Height > workingArea.Bottom)
                location.Y = tethered ? screenTetherPoint.Y - Height - 8 : workingArea.Bottom - Height;
            location.X = System.Math.Max(workingArea.Left, location.X);
            location.Y = System.Math.Max(workingArea.Top, location.Y);
            Location = location;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Escape)
            {
                DialogResult = DialogResult.Cancel;
                e.Handled = true;
            }
        }
    }
}
