using LormeNix.Reporting.Controls.WPF.Control.ViewModels;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.ReportEngine.FrameImage;
using System.Windows;
using System.Windows.Controls;

namespace LormeNix.Reporting.View.FrameImage
{
    /// <summary>
    /// A window that provides a View of viewports
    /// </summary>
    public partial class ViewportsWindow : BaseWindow
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewportsWindow"/> class.
        /// </summary>
        public ViewportsWindow()
        {
            // Components are created before the dialog setup so the XAML elements exist when it
            // runs.
            this.InitializeComponent();

            WindowHelper.MakeDialogWindow(this);
        }

        #endregion

    }
}
