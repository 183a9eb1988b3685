using System.Drawing;
using System.Windows.Forms;

namespace LormeNix.ConnectionDesign.View
{
    /// <summary>
    /// Screen helpers of the connection design dialogs.
    /// </summary>
    public static class ViewUtilities
    {
        /// <summary>
        /// True when the point lies in the working area of one of the screens.
        /// </summary>
        public static bool IsPointInScreenWorkingArea(Point point)
        {
            foreach (Screen screen in Screen.AllScreens)
            {
                if (screen.WorkingArea.Contains(point))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
