using System.Windows.Controls.Primitives;
using LormeNix.Foundation.UI.Interfaces;
using Unity;
using IComponentConnector = System.Windows.Markup.IComponentConnector;

namespace LormeNix.Projects.UI.Shell.Ribbons
{
    /// <summary>
    /// Interaction logic for TractGroup.xaml
    /// </summary>
    public partial class TractGroup : IComponentConnector
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TractGroup"/> class.
        /// </summary>
        public TractGroup()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the View Model.
        /// </summary>
        [Dependency]
        public TractGroupViewModel ViewModel
        {
            // Unlike the other ribbon groups, this hard cast throws if the DataContext is some
            // other type, while a null DataContext still returns null.
            get => (TractGroupViewModel)DataContext;
            set
            {
                // Unity injects the view model after construction; the DataContext is replaced
                // only when a different instance is assigned.
                if (value != DataContext)
                {
                    DataContext = value;
                }
            }
        }
    }
}
