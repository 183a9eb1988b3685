/*
 * Code-behind for a dialog whose view model Unity injects through ViewModel, which is stored as
 * the window's DataContext. When the window loads, it focuses the material category control.
 * FocusOnMaterial lets callers move focus to the material control.
 */
using LormeNix.Materials.ModelAccess.Entity;
using System.Windows;
using System.Windows.Controls;
using Unity;

namespace LormeNix.Admin.UI.Dialogs
{
    public partial class AddStandardItemListItemsWindow : Window, IAddStandardItemListItemsWindow
    {
        public AddStandardItemListItemsWindow()
        {
            InitializeComponent();
            // Focus waits for Loaded because the control is not yet shown while the constructor
            // runs.
            Loaded += (a, b) => _materialCategory.Focus();
        }

        [Dependency]
        public AddStandardItemListItemsViewModel ViewModel
        {
            get
            {
                // The hard cast throws if DataContext holds another type; a null DataContext
                // returns null.
                return (AddStandardItemListItemsViewModel)DataContext;
            }

            set
            {
                if (value != DataContext)
                {
                    DataContext = value;
                }
            }
        }

        public void FocusOnMaterial()
        {
            _material.Focus();
        }
    }
}
