/*
 * Hosts the service selection view, which gets its view model through Unity property injection and
 * stores it as the window's DataContext.
 */
using System.Windows;

namespace LormeNix.Projects.UI.Dialogs
{
    public partial class ServiceSelectionWindow : Window
    {
        public ServiceSelectionWindow()
        {
            InitializeComponent();
        }

        #region [ Public Properties ]

        [Unity.Dependency]
        public ServiceSelectionViewModel ViewModel
        {
            // The cast returns null before any view model is assigned, and it throws if
            // DataContext holds another type.
            get { return (ServiceSelectionViewModel)this.DataContext; }
            set
            {
                // Passing the instance that is already set leaves DataContext untouched.
                if (value != this.DataContext)
                {
                    this.DataContext = value;
                }
            }
        }

        #endregion
    }
}
