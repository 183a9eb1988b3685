using LormeNix.Reporting.ReportEngine.FrameImage;
using System.Windows;

namespace LormeNix.Reporting.View.FrameImage
{
    /// <summary>
    /// A dialog window for defining a named colour
    /// </summary>
    public partial class NamedColourWindow : BaseWindow
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NamedColourWindow"/> class.
        /// </summary>
        public NamedColourWindow()
        {
            // InitializeComponent must run first so the named elements from the XAML exist before
            // the window is configured as a dialog.
            this.InitializeComponent();

            // Applied after the content is built, so any dialog settings act on the finished
            // window.
            Helper.WindowHelper.MakeDialogWindow(this);
        }
    }
}
