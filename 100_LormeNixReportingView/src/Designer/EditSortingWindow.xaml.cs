using LormeNix.Reporting.Utilities;
using LormeNix.Reporting.Helper;

namespace LormeNix.Reporting.View.Designer
{
    public partial class EditSortingWindow
    {
        /// <summary>
        /// Dialog for editing sort expressions and directions; code-behind only applies dialog
        /// setup.
        /// </summary>
        public EditSortingWindow()
            : base()
        {
            // This call is required by the designer
            InitializeComponent();
            
            // Add any initialization after the InitializeComponent() call
            WindowHelper.MakeDialogWindow(this);
        }
    }
}
