using LormeNix.Reporting.Helper;

namespace LormeNix.Reporting.View.Designer {
    ///<summary>
    /// Logic for EditActivePreviewValuesWindow.xaml
    ///</summary>
    public partial class EditActivePreviewValuesWindow : BaseWindow
    {
        ///<summary>
        /// Constructor for the class.
        ///</summary>
        public EditActivePreviewValuesWindow()
        {
            InitializeComponent();

            // Applies the shared dialog window setup after the XAML has built the window.
            WindowHelper.MakeDialogWindow( this );
        }
    }
}
