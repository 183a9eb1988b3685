/*
 * Gives the format painter properties view access to the designer's main view model, which it
 * receives once in the constructor and exposes read-only for binding.
 */
#region

using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using LormeNix.Foundation.Validation;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.BusinessManagers;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.View.Designer;
using LormeNix.Reporting.ViewModel.Designer.Toolbox;
using LormeNix.Reporting.WPF.Helper;

#endregion

namespace LormeNix.Reporting.ViewModel.Designer
{
    public class FormatPainterPropertiesUCViewModel : BaseViewModel
    {
        /// <summary>
        /// Set only in the constructor; the property below returns it unchanged.
        /// </summary>
        private DesignerMainViewModel _designerMainViewModel;

        public FormatPainterPropertiesUCViewModel(DesignerMainViewModel designerMainViewModel)
        {
              _designerMainViewModel = designerMainViewModel;
        }

        public DesignerMainViewModel DesignerMainViewModel
        {
            get
            {
                return _designerMainViewModel;
            }
        }
    }
}
