/*
 * Code-behind for a dialog window with a popup button whose menu opens to the left. Once layout
 * has run, the menu is offset by the button's own size.
 */
using System.Windows;

using LormeNix.Reporting.Utilities;
using LormeNix.Reporting.Helper;

namespace LormeNix.Reporting.View.Designer
{
    public partial class EditDataSourceWindow
    {
        public EditDataSourceWindow()
            : base()
        {
            // This call is required by the designer
            InitializeComponent();
            
            // Add any initialization after the InitializeComponent() call
            WindowHelper.MakeDialogWindow(this);
            WindowHelper.FixupActiproPopupButtonTheme(useDefaultButton);
            useDefaultButton.PopupMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Left;

            this.Loaded += new RoutedEventHandler(EditDataSourceWindowLoaded);
        }

        private void EditDataSourceWindowLoaded(object sender, RoutedEventArgs e)
        {
            // ActualHeight and ActualWidth are still zero in the constructor, so the offsets are
            // set here, after layout.
            useDefaultButton.PopupVerticalOffset = useDefaultButton.ActualHeight;
            useDefaultButton.PopupHorizontalOffset = useDefaultButton.ActualWidth;
            
            // Unsubscribing means the offsets are set only on the first load.
            this.Loaded -= new RoutedEventHandler(EditDataSourceWindowLoaded);
        }
    }
}
