/*
 * Shows a dialog whose toolbar is split into a left and a right part, and keeps that split lined
 * up with the list column. The split is recomputed once when the window loads and again on every
 * drag step of the grid splitter, both through AdjustToolbar.
 */
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.StyleSheets;
using LormeNix.Reporting.Helper;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace LormeNix.Reporting.View.Designer
{
	/// <summary>
	/// Interaction logic for LocalStylesWindow.xaml
	/// </summary>
	public partial class LocalStylesWindow : BaseWindow
	{
		#region Constructors (1) 

		public LocalStylesWindow()
		{
			InitializeComponent();
            WindowHelper.MakeDialogWindow(this);
            this.Loaded += LocalStylesWindow_Loaded;
		}
        private void LocalStylesWindow_Loaded(object sender, RoutedEventArgs e)
        {
            AdjustToolbar();

        }
		#endregion Constructors 

		#region Methods (4) 

		// Private Methods (4) 
        private void GridSplitter_DragDelta(object sender, DragDeltaEventArgs e)
        {
            AdjustToolbar();
        }
        private void AdjustToolbar()
        {
            // Width.Value is the raw number of the column's GridLength, so the toolbar split
            // follows the list column's width each time the splitter moves it.
            ToolbarHelper.AdjustTwoPartToolbar(_toolbarBorder, _leftToolbarStackPanel, _rightToolbarStackPanel, _listColumnDefinition.Width.Value);
        }

		#endregion Methods 
    }
}
