/*
 * Dialog window that, when WindowHelper finds an active window, opens at the mouse pointer instead
 * of using its default startup location.
 */
using System.Windows;
using LormeNix.Reporting.Helper;

namespace LormeNix.Reporting.View.Viewer
{
    /// <summary>
    /// Interaction logic for the the Select Action window.
    /// </summary>
    public partial class SelectActionWindow : BaseWindow
    {
        private const int DialogLeftOffset = 38;

        public SelectActionWindow()
        {
            InitializeComponent();
            WindowHelper.MakeDialogWindow( this );
            Window parentWindow = WindowHelper.GetActiveWindow();
            if ( parentWindow != null )
            {
                // The pointer position relative to the parent is converted to screen coordinates;
                // for a pointer at (500, 300) the dialog gets Top 300 and Left 462.
                Point pt = parentWindow.PointToScreen( System.Windows.Input.Mouse.GetPosition( parentWindow ) );

                this.Top = pt.Y;
                this.Left = pt.X - DialogLeftOffset;
                this.WindowStartupLocation = WindowStartupLocation.Manual;
            }
        }
    }
}
