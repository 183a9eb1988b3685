using LormeNix.Reporting.Controls.WPF.Control.ViewModels;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.ReportEngine.FrameImage;
using System.Windows;
using System.Windows.Controls;

namespace LormeNix.Reporting.View.FrameImage
{
    /// <summary>
    /// A window that provides a View of a viewport
    /// </summary>
    public partial class ViewportWindow : BaseWindow
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewportWindow"/> class.
        /// </summary>
        public ViewportWindow()
        {
            // Components are created before the dialog setup so the XAML elements exist when it
            // runs.
            this.InitializeComponent();

            WindowHelper.MakeDialogWindow(this);
        }

        #endregion
    }
}
