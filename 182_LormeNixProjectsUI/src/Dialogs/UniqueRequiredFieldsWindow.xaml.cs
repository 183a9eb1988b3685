/*
 * Code-behind for a window that only loads its XAML and takes its view model through Unity
 * property injection, storing it as the DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using LormeNix.Projects.Resources;
using Unity;

namespace LormeNix.Projects.UI.Dialogs
{
    /// <summary>
    /// Interaction logic for UniqueRequiredFieldsWindow.xaml
    /// </summary>
    public partial class UniqueRequiredFieldsWindow : Window
    {
        public UniqueRequiredFieldsWindow()
        {
            InitializeComponent();
        }

        [Dependency]
        public UniqueRequiredFieldsViewModel ViewModel
        {
            get => (UniqueRequiredFieldsViewModel)this.DataContext;
            set
            {
                // Assigns only when a different instance arrives, so reinjecting the same view
                // model changes nothing.
                if (value != this.DataContext)
                {
                    this.DataContext = value;
                }
            }
        }
    }
}
