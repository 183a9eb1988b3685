using System.Windows;
using System.Windows.Controls;

using ActiproSoftware.Windows.Controls.Ribbon.Controls;

using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.View.Properties;
using LormeNix.Reporting.ReportEngine;

namespace LormeNix.Reporting.View.Designer
{
    /// <summary>
    /// A dialog window that provides a wizard to configure a new data driven block item.
    /// </summary>
    public partial class NewBlockAssistantWindow : BaseWindow
    {
        /// <summary>
        /// Public constructor.
        /// </summary>
        public NewBlockAssistantWindow()
        {
            // InitializeComponent must run first so the named controls exist before the window is
            // set up as a dialog.
            InitializeComponent();

            // Applies the shared dialog window settings after the XAML content has loaded.
            LormeNix.Reporting.Helper.WindowHelper.MakeDialogWindow(this);
        }
    }
}
