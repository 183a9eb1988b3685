/*
 * Code-behind for a WPF window whose view model is supplied by Unity and exposed through the
 * window's DataContext.
 */
using System.Windows;
using Unity;

namespace LormeNix.Management.Common.UI.UserControls
{
    /// <summary>
    /// Interaction logic for ApplicationCategoryNodeSettingsWindow.xaml
    /// </summary>
    public partial class ApplicationCategoryNodeSettingsWindow
    {
        public ApplicationCategoryNodeSettingsWindow()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Unity sets this property after construction, so bindings only see the view model once
        /// the container has filled it in; the getter returns null before then and throws if
        /// DataContext holds another type.
        /// </summary>
        [Dependency]
        public ApplicationCategoryNodeSettingsViewModel ViewModel
        {
            get { return (ApplicationCategoryNodeSettingsViewModel)this.DataContext; }
            set { this.DataContext = value; }
        }
    }
}
