using System.Windows;
using Unity;

namespace LormeNix.Projects.UI.Dialogs.TractBuilder
{
    /// <summary>
    /// Interaction logic for TractBuilderDialog.xaml
    /// </summary>
    public partial class TractBuilderDialog : Window
    {
        /// <summary>
        /// Constructor for the view
        /// </summary>
        public TractBuilderDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Get or set the view model for the control
        /// </summary>
        [Dependency]
        public TractBuilderViewModel ViewModel
        {
            get
            {
                // Null when DataContext is unset or holds another type.
                return this.DataContext as TractBuilderViewModel;
            }
            set
            {
                // Unity sets this after the constructor runs, so XAML bindings resolve against the
                // injected view model.
                this.DataContext = value;
            }
        }
    }
}
