/*
 * A window whose layout comes entirely from its markup and which a shared helper then turns into a
 * dialog window; it holds no other logic or state.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using LormeNix.Reporting.DesignerModel;
using System.Windows.Controls.Primitives;
using LormeNix.Common.UI;
using LormeNix.Reporting.Helper;
using System.Windows.Interop;

namespace LormeNix.Reporting.View.Viewer
{
    /// <summary>
    /// Interaction logic for AddOrReplaceImageWindow.xaml
    /// </summary>
    public partial class AddOrReplaceImageWindow : BaseWindow
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public AddOrReplaceImageWindow()
        {
            InitializeComponent();
            // Runs after InitializeComponent so the helper works on the fully loaded window.
            LormeNix.Reporting.Helper.WindowHelper.MakeDialogWindow(this);
        }
    }
}
