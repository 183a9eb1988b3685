/*
 * Code-behind for a dialog that edits custom colours. It keeps the colour grid's newly selected
 * row scrolled into view and turns the window into a dialog once its XAML tree is built.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

using LormeNix.Reporting.ComposerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Services.PageProcessingService.Drawing;

using ActiproSoftware.Windows.Media;

namespace LormeNix.Reporting.View.Designer
{
    /// <summary>
    /// Interaction logic for EditCustomColoursWindow.xaml 
    /// </summary>
    public partial class EditCustomColoursWindow : BaseWindow
    {
        #region Event Handlers (1) 

        private void ColoursDataGridSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only the first added item is scrolled to; a selection change that adds nothing, such
            // as clearing the selection, does nothing.
            if (e.AddedItems != null && e.AddedItems.Count > 0)
            {
                _coloursDataGrid.ScrollIntoView(e.AddedItems[0]);
            }
        }

        #endregion Event Handlers 

        #region Constructors (1) 

        /// <summary>
        /// Initializes a new instance of the <see cref="EditCustomColoursWindow"/> class.
        /// </summary>
        public EditCustomColoursWindow()
        {
            InitializeComponent();

            WindowHelper.MakeDialogWindow(this);
        }

        #endregion Constructors 
    }
}
