using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Utilities;

namespace LormeNix.Reporting.View.Designer
{
    public partial class EditSubreportParametersWindow
    {
        /// <summary>
        /// Dialog for editing subreport parameter names and values; code-behind only applies dialog
        /// setup.
        /// </summary>
        public EditSubreportParametersWindow()
            : base()
        {
            // This call is required by the designer
            InitializeComponent();
            
            // Add any initialization after the InitializeComponent() call
            WindowHelper.MakeDialogWindow(this);
        }
    }
}
