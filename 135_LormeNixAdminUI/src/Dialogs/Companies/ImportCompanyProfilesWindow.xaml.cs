/*
 * WPF window code-behind that Unity fills by injecting a view model, which becomes the window's
 * DataContext for bindings.
 */
using System.Windows;

using Unity;

namespace LormeNix.Admin.UI.Dialogs.Companies
{
    public partial class ImportCompanyProfilesWindow
    {
        #region constructors

        public ImportCompanyProfilesWindow()
        {
            InitializeComponent();
        }

        #endregion

        #region public properties

        [Dependency]
        public ImportCompanyProfilesViewModel ViewModel
        {
            get => (ImportCompanyProfilesViewModel)DataContext;
            set
            {
                // Only a different instance is assigned, so setting the same view model again
                // leaves DataContext untouched.
                if (value != DataContext)
                {
                    DataContext = value;
                }
            }
        }

        #endregion
    }
}
