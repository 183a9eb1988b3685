using System;
using System.Windows.Forms;

namespace LormeNix.Utilities.Defaults
{
    /// <summary>
    /// Utility class for storing state information for the materials dialog.
    /// </summary>
    public class DialogPosition
    {
        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public DialogPosition()
        {

        }
        #endregion

        /// <summary>
        /// Does the dialog fit on the monitor.
        /// </summary>
        /// <param name="LeftPt">Left pt.</param>
        /// <param name="RightPt">Right pt.</param>
        /// <param name="TopPt">Top pt.</param>
        /// <param name="BottomPt">Bottom pt.</param>
        /// <returns>Returns true if it fits.</returns>
        public static bool DoesDialogFit(int LeftPt, int RightPt, 
                                int TopPt, int BottomPt)
        {
            // The loops below index this array up to SystemInformation.MonitorCount, so both must
            // report the same number of monitors.
            Screen[] screens = Screen.AllScreens;
            System.Drawing.Point LeftTop = new System.Drawing.Point(LeftPt, TopPt);
            System.Drawing.Point RightTop = new System.Drawing.Point(RightPt, TopPt);
            System.Drawing.Point LeftBottom = new System.Drawing.Point(LeftPt, BottomPt);
            System.Drawing.Point RightBottom = new System.Drawing.Point(RightPt, BottomPt);

            int monitorCount = SystemInformation.MonitorCount;
            for (int i = 0; i < monitorCount; i++)
            {
                // WorkingArea excludes the taskbar and docked toolbars, so a dialog overlapping
                // the taskbar does not count as fitting.
                System.Drawing.Rectangle area = screens[i].WorkingArea;
                // Rectangle.Contains treats the right and bottom edges as outside. In a working
                // area 1920 wide starting at 0, RightPt 1919 fits but 1920 does not.
                if (area.Contains(LeftTop) == false)
                    continue;
                if (area.Contains(RightTop) == false)
                    continue;
                if (area.Contains(LeftBottom) == false)
                    continue;
                if (area.Contains(RightBottom) == false)
                    continue;
                // All four corners must lie in the same working area. A dialog straddling two
                // monitors fits neither and yields false.
                return true;
            }
            return false;
        }

        /// <summary>
        /// Get the width of the monitor.
        /// </summary>
        /// <param name="LeftPt">Left pt of the dialog.</param>
        /// <param name="RightPt">Right pt of the dialog.</param>
        /// <param name="TopPt">Top pt of the dialog.</param>
        /// <param name="BottomPt">Bottom pt of the dialog.</param>
        /// <returns>The width of the monitor.</returns>
        public static int GetMonitorWidth(int LeftPt, int RightPt,
                                int TopPt, int BottomPt)
        {
            Screen[] screens = Screen.AllScreens;
            System.Drawing.Point LeftTop = new System.Drawing.Point(LeftPt, TopPt);
            System.Drawing.Point RightTop = new System.Drawing.Point(RightPt, TopPt);
            System.Drawing.Point LeftBottom = new System.Drawing.Point(LeftPt, BottomPt);
            System.Drawing.Point RightBottom = new System.Drawing.Point(RightPt, BottomPt);

            int monitorCount = SystemInformation.MonitorCount;
            for (int i = 0; i < monitorCount; i++)
            {
                System.Drawing.Rectangle area = screens[i].WorkingArea;
                if (area.Contains(LeftTop) == false)
                    continue;
                if (area.Contains(RightTop) == false)
                    continue;
                if (area.Contains(LeftBottom) == false)
                    continue;
                if (area.Contains(RightBottom) == false)
                    continue;

                // The sign reports the side. A dialog on a 1280-wide monitor placed at X -1280
                // gets -1280, and the same dialog at a positive X gets 1280.
                if (LeftTop.X < 0)
                {
                    return -area.Width;
                }
                else
                {
                    return area.Width;
                }
            }
            // 0 means no single working area contains the whole dialog.
            return 0;
        }

        /// <summary>
        /// Get height of the monitor.
        /// </summary>
        /// <param name="LeftPt">Left pt of the dialog.</param>
        /// <param name="RightPt">Right pt of the dialog.</param>
        /// <param name="TopPt">Top pt of the dialog.</param>
        /// <param name="BottomPt">Bottom pt of the dialog.</param>
        /// <returns>The height of the monitor.</returns>
        public static int GetMonitorHeight(int LeftPt, int RightPt,
                                int TopPt, int BottomPt)
        {
            Screen[] screens = Screen.AllScreens;
            System.Drawing.Point LeftTop = new System.Drawing.Point(LeftPt, TopPt);
            System.Drawing.Point RightTop = new System.Drawing.Point(RightPt, TopPt);
            System.Drawing.Point LeftBottom = new System.Drawing.Point(LeftPt, BottomPt);
            System.Drawing.Point RightBottom = new System.Drawing.Point(RightPt, BottomPt);

            int monitorCount = SystemInformation.MonitorCount;
            for (int i = 0; i < monitorCount; i++)
            {
                System.Drawing.Rectangle area = screens[i].WorkingArea;
                if (area.Contains(LeftTop) == false)
                    continue;
                if (area.Contains(RightTop) == false)
                    continue;
                if (area.Contains(LeftBottom) == false)
                    continue;
                if (area.Contains(RightBottom) == false)
                    continue;
                return area.Height;
            }
            // 0 means no single working area contains the whole dialog.
            return 0;
        }

        /// <summary>
        /// Do the left edge adjustment.
        /// </summary>
        /// <param name="LeftPt">Left pt coordinate of the dialog.</param>
        /// <returns>Returns true if it should not be moved due to Windows Aero feature.</returns>
        public static bool AdjustLeftCoord(int LeftPt)
        {
            Screen[] screens = Screen.AllScreens;

            int monitorCount = SystemInformation.MonitorCount;
            for (int i = 0; i < monitorCount; i++)
            {
                System.Drawing.Rectangle area = screens[i].WorkingArea;
                // Only an offset of exactly 4 pixels in either direction matches. With area.Left
                // 0, LeftPt -4 or 4 returns true, but 3 or 5 does not. Any monitor may match.
                int left = area.Left - LeftPt;
                if (left == 4 || left == -4)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Adjust the top coordinate.
        /// </summary>
        /// <param name="TopPt">Top point coordinate of the dialog.</param>
        /// <returns>True if the rule applies.</returns>
        public static bool AdjustTopCoord(int TopPt)
        {
            Screen[] screens = Screen.AllScreens;

            int monitorCount = SystemInformation.MonitorCount;
            for (int i = 0; i < monitorCount; i++)
            {
                System.Drawing.Rectangle area = screens[i].WorkingArea;
                int top = area.Top - TopPt;
                // This uses the same exact 4-pixel rule as AdjustLeftCoord, applied to the top
                // edge of any monitor's working area.
                if (top == 4 || top == -4)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
