using System.Drawing;
using System.Windows.Forms;

namespace LormeNix.Foundation.UI.Controls.WinForms
{
    /// <summary>
    /// A tool strip text box that springs: on a horizontal strip it takes the width that the other
    /// items leave free, as the search box of the dynamic property grid (part 109) does.
    /// </summary>
    public class ToolStripSpringTextBox : ToolStripTextBox
    {
        public override Size GetPreferredSize(Size constrainingSize)
        {
            var preferredSize = base.GetPreferredSize(constrainingSize);
            var owner = Owner;
            if (IsOnOverflow || owner == null || owner.Orientation != Orientation.Horizontal)
                return preferredSize;

            // The strip's width, less the grip, the overflow button and the other items shown on it.
            var freeWidth = owner.DisplayRectangle.Width - Margin.Horizontal;
            if (owner.OverflowButton.Visible)
                freeWidth -= owner.OverflowButton.Width + owner.OverflowButton.Margin.Horizontal;
            foreach (ToolStripItem item in owner.Items)
            {
                if (item != this && item.Available && !item.IsOnOverflow)
                    freeWidth -= item.Width + item.Margin.Horizontal;
            }

            // Never narrower than the box would be by itself.
            preferredSize.Width = System.Math.Max(freeWidth, preferredSize.Width);
            return preferredSize;
        }
    }
}
