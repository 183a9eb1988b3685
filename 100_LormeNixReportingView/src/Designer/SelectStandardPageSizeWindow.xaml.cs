using System.Windows.Controls;

using LormeNix.Reporting.DesignerModel;

namespace LormeNix.Reporting.View.Designer
{
    /// <summary>
    /// The Select Standard Page Sizes dialog window.
    /// </summary>
    public partial class SelectStandardPageSizeWindow : BaseWindow
    {
        #region Class Methods

        /// <summary>
        /// Public constructor.
        /// </summary>
        public SelectStandardPageSizeWindow()
        {
            // InitializeComponent creates the page size list and buttons before the dialog setup
            // is applied.
            InitializeComponent();

            // Sets this window up with the same dialog behaviour as the other designer dialogs.
            LormeNix.Reporting.Helper.WindowHelper.MakeDialogWindow(this);
        }

        #endregion Class Methods
    }
}
