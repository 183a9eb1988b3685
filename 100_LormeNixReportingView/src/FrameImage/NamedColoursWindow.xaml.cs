/*
 * Loads the window's XAML and then makes it a dialog with WindowHelper; nothing else happens in
 * code.
 */
namespace LormeNix.Reporting.View.FrameImage
{
    using System.Windows;
    using CollectionViews;
    using Helper;
    using ModelObjects.NamedColours;
    using ViewModel.FrameImage;

    /// <summary>
    /// Interaction logic for NamedColoursWindow.xaml
    /// </summary>
    public partial class NamedColoursWindow : BaseWindow
    {
        public NamedColoursWindow()
        {
            InitializeComponent();
            // Ordered after InitializeComponent so that the dialog setup acts on the built window.
            WindowHelper.MakeDialogWindow(this);
        }
    }
}
