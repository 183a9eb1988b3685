using System.Windows;

using LormeNix.Reporting.Utilities;
using LormeNix.Reporting.Helper;

namespace LormeNix.Reporting.View.Designer
{
    public partial class EditFilterRangeWindow
    {
        /// <summary>
        /// Dialog for editing a filter's minimum and maximum values; code-behind only applies
        /// dialog setup.
        /// </summary>
        public EditFilterRangeWindow()
            : base()
        {
            // This call is required by the designer
            InitializeComponent();
            
            // Add any initialization after the InitializeComponent() call
            WindowHelper.MakeDialogWindow(this);
        }
    }
}
