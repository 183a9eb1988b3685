using System.Resources;
using System.Windows;
using System.Windows.Controls;
using LormeNix.Foundation.ResourceManagement;
using LormeNix.Reporting.Helper;

namespace LormeNix.Reporting.View.Designer
{
    /// <summary>
    /// This Window allows the user to modify the values for any precalculated
    /// values used in the loaded report.
    /// </summary>
    public partial class EditPrecalcValuesWindow : BaseWindow
    {
        /// <summary>
        /// Initialize a new instance of EditPrecalcValuesWindow
        /// </summary>
        public EditPrecalcValuesWindow()
        {
            InitializeComponent();
            WindowHelper.MakeDialogWindow(this);
            // The error template is looked up by key and applied only when the resource exists, so
            // data grid validation errors show the icon template; otherwise the grid keeps its
            // default template.
            var errorTemplate = TryFindResource("_errorIconControlTemplate");
            if (errorTemplate != null)
            {
                // This reaches into the user control's named data grid, so the grid's field name
                // is a dependency of this window.
                _precalcValuesUserCtrl._precalcValuesDataGrid.SetValue(Validation.ErrorTemplateProperty, errorTemplate);
            }
        }
    }
}
