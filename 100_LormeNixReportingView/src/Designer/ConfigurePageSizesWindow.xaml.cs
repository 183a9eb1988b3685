/*
 * Window whose code-behind only loads its XAML content and then hands itself to the same dialog
 * helper that the output tasks window uses.
 */
using System.Windows;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.DesignerModel.Events;
using LormeNix.Reporting.Helper;

namespace LormeNix.Reporting.View.Designer
{
    /// <summary>
    /// Interaction logic for ConfigurePageSizesWindow.xaml
    /// </summary>
    public partial class ConfigurePageSizesWindow : BaseWindow
    {
        #region Construction and Initialization

        public ConfigurePageSizesWindow()
        {
            InitializeComponent();
            // Called after InitializeComponent, in the same order as the output tasks window.
            WindowHelper.MakeDialogWindow(this);
        }

        #endregion Construction and Initialization
    }
}
