/*
 * A WPF tab whose view model arrives through Unity property injection and is stored as the
 * DataContext, so the XAML bindings resolve against it.
 */
using LormeNix.Admin.UI.Shared.DedicatedSearch;
using LormeNix.Common.UI.Controls;
using System.Windows.Controls;
using Unity;

namespace LormeNix.Projects.UI.Dialogs.JobCreator
{
    /// <summary>
    /// Interaction logic for NewProjectTab.xaml
    /// </summary>
    public partial class NewProjectTab : UserControl
    {
        #region Constructors
        public NewProjectTab()
        {
            InitializeComponent();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Unity assigns this after construction, once InitializeComponent has run.
        /// </summary>
        [Dependency]
        public NewProjectTabViewModel ViewModel
        {
            get
            {
                // The `as` cast yields null rather than throwing when the DataContext is unset or
                // of another type.
                return DataContext as NewProjectTabViewModel;
            }

            set
            {
                DataContext = value;
            }
        }
        #endregion
    }
}
