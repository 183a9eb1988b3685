using System.Windows;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Utilities;

namespace LormeNix.Reporting.View.Designer
{
    public partial class EditDesignGroupWindow
    {
        /// <summary>
        /// Dialog for editing a design group; only the dialog setup after InitializeComponent is
        /// done here.
        /// </summary>
        public EditDesignGroupWindow()
            : base()
        {
            // This call is required by the designer
            InitializeComponent();
            
            // Add any initialization after the InitializeComponent() call
            WindowHelper.MakeDialogWindow(this);
        }
    }
}
