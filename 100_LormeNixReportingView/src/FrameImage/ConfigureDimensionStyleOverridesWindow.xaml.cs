using System.Windows;
using LormeNix.Reporting.Helper;

namespace LormeNix.Reporting.View.FrameImage
{
    /// <summary>
    /// Defines client interaction for all standard dimensions.
    /// </summary>
    public partial class ConfigureDimensionStyleOverridesWindow : BaseWindow
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigureDimensionStyleOverridesWindow"/> class.
        /// </summary>
        public ConfigureDimensionStyleOverridesWindow()
        {
            InitializeComponent();
            // The dialog setup comes after InitializeComponent so values set in XAML do not
            // override it.
            WindowHelper.MakeDialogWindow(this);
        }
    }
}
