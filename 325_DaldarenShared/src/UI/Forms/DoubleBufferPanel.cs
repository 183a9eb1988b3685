using System.Windows.Forms;

// A panel painted through a back buffer (the ribbon customisation form's command lists; written
// from part 020's callers; no part declares it).
namespace Daldaren.Shared.UI.Forms
{
    /// <summary>
    /// A Panel drawn double buffered and redrawn whole on a resize, so its owner-drawn content does
    /// not flicker.
    /// </summary>
    public class DoubleBufferPanel : Panel
    {
        public DoubleBufferPanel()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            UpdateStyles();
        }
    }
}
