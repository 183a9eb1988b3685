using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Daldaren.Shared.UI
{
    /// <summary>
    /// Windows calls that the suite's controls make; where Windows' theme library is missing
    /// (another platform) the controls keep their plain look.
    /// </summary>
    public static partial class Win32Helper
    {
        [DllImport("uxtheme.dll", CharSet = CharSet.Unicode)]
        private static extern int SetWindowTheme(IntPtr hWnd, string pszSubAppName, string pszSubIdList);

        /// <summary>
        /// Gives the tree view the explorer look (row highlight, arrows), now or once its window
        /// exists.
        /// </summary>
        public static void EnableTreeViewThemeStyle(TreeView treeView)
        {
            if (treeView.IsHandleCreated)
                ApplyExplorerTheme(treeView);
            else
                treeView.HandleCreated += (sender, e) => ApplyExplorerTheme(treeView);
        }

        private static void ApplyExplorerTheme(Control control)
        {
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                return;
            try
            {
                SetWindowTheme(control.Handle, "explorer", null);
            }
            catch (DllNotFoundException)
            {
            }
            catch (EntryPointNotFoundException)
            {
            }
        }
    }
}
