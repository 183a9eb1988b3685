/*
 * Hosts a WPF dialog whose view model Unity injects through the ViewModel property, which stores
 * it as the window's DataContext so the XAML bindings resolve against it.
 */
using Unity;

using LormeNix.Admin.UI.ViewModels;

using System.Windows;

namespace LormeNix.Admin.UI.Dialogs
{
    /// <summary>
    /// Interaction logic for AddLaborCostSchemeWindow.xaml
    /// </summary>
    public partial class AddLaborCostSchemeWindow : Window
    {
        #region Properties

        /// <summary>
        /// ViewModel for AddLaborCostSchemeWindow.xaml
        /// </summary>
        [Dependency]
        public AddLaborCostSchemeViewModel ViewModel
        {
            // The cast throws if DataContext holds another type, and returns null when none is
            // set.
            get { return (AddLaborCostSchemeViewModel)DataContext; }
            set
            {
                // DataContext is left untouched when the same instance is injected again.
                if (value != DataContext)
                    DataContext = value;
            }
        }

        #endregion Properties

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public AddLaborCostSchemeWindow()
        {
            InitializeComponent();
        }

        #endregion Constructor
    }
}
