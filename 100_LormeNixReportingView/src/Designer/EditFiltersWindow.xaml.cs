/*
 * Code-behind that loads the XAML layout and then makes this window a dialog through WindowHelper.
 */
using LormeNix.Reporting.Utilities;
using LormeNix.Reporting.Helper;

namespace LormeNix.Reporting.View.Designer
{
    public partial class EditFiltersWindow
    {
        public EditFiltersWindow()
            : base()
        {
            InitializeComponent();
            WindowHelper.MakeDialogWindow(this);
        }
    }
}
