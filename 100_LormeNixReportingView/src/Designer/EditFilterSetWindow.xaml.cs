using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Utilities;

namespace LormeNix.Reporting.View.Designer
{
    public partial class EditFilterSetWindow
    {
        /// <summary>
        /// Dialog for editing a filter's value set; code-behind only applies dialog setup.
        /// </summary>
        public EditFilterSetWindow()
            : base()
        {
            // This call is required by the designer
            InitializeComponent();
            
            // Add any initialization after the InitializeComponent() call
            WindowHelper.MakeDialogWindow(this);
        }
    }
}
