using System.Windows;
using System.Windows.Controls;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using LormeNix.Reporting.ComposerModel;
using LormeNix.Reporting.ComposerModel.Core.ComposerElements;
using LormeNix.Reporting.Composition;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.ReportEngine;
using LormeNix.Reporting.Resources.IncludeCatalog;

namespace LormeNix.Reporting.View.Designer
{
    /// <summary>
    /// Interaction logic for MatrixCreationAssistantWindow.xaml
    /// </summary>
    public partial class MatrixCreationAssistantWindow : BaseWindow
    {
        /// <summary>
        ///  Initializes a new instance of the MatrixCreationAssistantWindow class.
        /// </summary>
        public MatrixCreationAssistantWindow()
        {
            // Builds the XAML-defined wizard pages before WindowHelper adjusts the window, so the
            // helper works on a fully constructed window.
            InitializeComponent();

            // Applies the helper's dialog styling to this wizard window; it is meant to be shown
            // as a dialog rather than as a free-standing window.
            WindowHelper.MakeDialogWindow(this);
        }
    }
}
