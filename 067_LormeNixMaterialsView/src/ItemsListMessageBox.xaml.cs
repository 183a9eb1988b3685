/*
 * Dialog code-behind whose DataContext is its view model. Unity fills ViewModel through the
 * Dependency property, and the setter replaces DataContext only when a different instance arrives.
 */
using System.Windows;
using Unity;

namespace LormeNix.Materials.View
{
    /// <summary>
    /// Interaction logic for message box 
    /// </summary>
    public partial class ItemsListMessageBox
    {
        [Dependency]
        public ItemsListMessageBoxViewModel ViewModel
        {
            get { return (ItemsListMessageBoxViewModel)DataContext; }
            set
            {
                if (value != DataContext)
                {
                    DataContext = value;
                }
            }
        }

        public ItemsListMessageBox()
        {
            InitializeComponent();
        }
    }
}
