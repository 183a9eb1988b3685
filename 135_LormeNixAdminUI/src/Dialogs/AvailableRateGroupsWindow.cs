/*
 * Dialog window whose data context doubles as its typed view model, letting Unity inject the view
 * model through a property.
 */
using System.Windows;
using System.Windows.Controls;

using LormeNix.Administration.BusinessEntities.DTO;

namespace LormeNix.Admin.UI.Dialogs
{
    /// <summary>
    /// Interaction logic for AvailableRateGroupsWindow.xaml
    /// </summary>
    public partial class AvailableRateGroupsWindow : Window
    {
        ///<summary>Constructor.</summary>
        public AvailableRateGroupsWindow()
        {
            InitializeComponent();
        }

        [Unity.Dependency]
        public AvailableRateGroupsViewModel ViewModel
        {
            get
            {
                // The cast fails if DataContext holds another type; a null context yields null.
                return (AvailableRateGroupsViewModel)DataContext;
            }
            set
            {
                // Reference comparison, so assigning the same instance again is skipped.
                if (value != DataContext)
                {
                    DataContext = value;
                }
            }
        }

    }
}
