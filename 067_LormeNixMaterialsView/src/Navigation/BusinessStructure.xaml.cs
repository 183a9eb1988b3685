/*
 * Code-behind for a user control whose DataContext is a BusinessStructureViewModel, injected by
 * Unity through the ViewModel property. Each tree selection of an OrganizationNode is passed to
 * the view model, and the popup button is closed only when the view model then reports IsPopupOpen
 * as false.
 */
using System.Windows;
using System.Windows.Controls;
using Unity;
using ActiproSoftware.Windows.Controls;

namespace LormeNix.Materials.View.Navigation
{
    public partial class BusinessStructure : UserControl
    {
        public BusinessStructure()
        {
            InitializeComponent();
        }

        private void OnSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Selections that are not an OrganizationNode, including a null new value, are ignored
            // and leave the popup as it is.
            if (e.NewValue is OrganizationNode node)
            {
                ViewModel.OnSelectionChanged(node);

                if (!ViewModel.IsPopupOpen)
                {
                    popBtnOrganizationTree.IsPopupOpen = false;
                }
            }
        }

        [Dependency]
        public BusinessStructureViewModel ViewModel
        {
            get
            {
                return DataContext as BusinessStructureViewModel;
            }
            set
            {
                if (DataContext != value)
                {
                    DataContext = value;
                }
            }
        }
    }
}
