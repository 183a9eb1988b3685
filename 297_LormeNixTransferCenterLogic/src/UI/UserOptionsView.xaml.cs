using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace LormeNix.TransferCenter.Logic.UI
{
    /// <summary>
    /// Interaction logic for UserOptionsView.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class UserOptionsView : TabItem
    {
        /// <summary>
        /// Creates a new instance of the UserOptionsView
        /// </summary>
        public UserOptionsView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Unity injects the view model after construction through this property; the setter stores
        /// it as DataContext, so the XAML bindings only resolve once injection has run.
        /// </summary>
        [Unity.Dependency]
        internal UserOptionsViewModel ViewModel
        {
            // Yields null if DataContext is unset or holds another type.
            get { return DataContext as UserOptionsViewModel; }
            set { DataContext = value; }
        }
    }
}
