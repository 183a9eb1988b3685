using LormeNix.Reporting.Helper;

namespace LormeNix.Reporting.View.Designer
{
    public partial class EditEmbeddedImagesWindow
    {
        /// <summary>
        /// Dialog for editing embedded images; code-behind only makes the window a dialog.
        /// </summary>
        public EditEmbeddedImagesWindow()
            : base()
        {
            // This call is required by the designer
            InitializeComponent();
            
            // Add any initialization after the InitializeComponent() call
            WindowHelper.MakeDialogWindow(this);
        }
    }
}
