using System.Drawing;
using System.Windows.Forms;

namespace Daldaren.UI
{
    /// <summary>
    /// Adapter to allow us to display text horizontally or vertically
    /// </summary>
    public class LormeNixGridViewHeaderLabel : Label
    {
        // Text direction
        bool _drawVertical;
        public bool DrawVertical
        {
            get => _drawVertical;
            set
            {
                _drawVertical = value;
            }
        }

        // We can't make fonts smaller than this, otherwise, go to default size
        Font _minimumSizeVertFont = null;


        public LormeNixGridViewHeaderLabel() : base()
        {
            // Fixed 10 pt bold fallback, created once per label and used only for vertical text.
            _minimumSizeVertFont = new Font("Microsoft Sans Serif", 10.0f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
        }
        
        /// <summary>
        /// base.OnPaint is not called, so this is the only text drawn. The background still comes
        /// from OnPaintBackground.
        /// </summary>
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            Rectangle rBounds;
            rBounds = new Rectangle
            (
                this.DisplayRectangle.X, 
                this.DisplayRectangle.Y,
                this.DisplayRectangle.Width,
                this.DisplayRectangle.Height
            );
            
            // Setup the text format to be centered-center in the rectangle
            StringFormat stringformat = new StringFormat();
            stringformat.Alignment = StringAlignment.Center;
            stringformat.LineAlignment = StringAlignment.Center;
            
            // Used to know center points            
            int zeroPoint_X = (rBounds.Left + rBounds.Right) /2;
            int zeroPoint_Y = (rBounds.Top + rBounds.Bottom) /2;

            // Control the orientation
            Font fontUsed = Font;
            if (_drawVertical)
            {
                stringformat.FormatFlags = StringFormatFlags.DirectionVertical;

                // If the font is too small, using vertical gets too cluttered in tight spaces
                // like in the Truss Area when it has 10 columns, so we force a minimum font size
                if (fontUsed.SizeInPoints < 10.0f)
                    fontUsed = _minimumSizeVertFont;
            }

            using (SolidBrush brush = new SolidBrush(this.ForeColor))
            {
                e.Graphics.DrawString(this.Text, fontUsed, brush, zeroPoint_X, zeroPoint_Y, stringformat);
            }
            stringformat.Dispose();
        }

        public void SetAppearance(Color foreColor, Color backColor)
        {
            this.ForeColor = foreColor;
            this.BackColor = backColor;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _minimumSizeVertFont != null)
            {
                _minimumSizeVertFont.Dispose();
                _minimumSizeVertFont = null;
            }
            base.Dispose(disposing);
        }
    }
    
}
