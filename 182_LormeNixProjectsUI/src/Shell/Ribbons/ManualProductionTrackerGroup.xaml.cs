using System.Windows.Controls.Primitives;
using LormeNix.Projects.UI.Services;
using Unity;


namespace LormeNix.Projects.UI.Shell.Ribbons
{
    /// <summary>
    /// Interaction logic for ManualProductionTrackerGroup.xaml
    /// </summary>
    public partial class ManualProductionTrackerGroup
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ManualProductionTrackerGroup" /> class.
        /// </summary>
        public ManualProductionTrackerGroup()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the View Model.
        /// </summary>
        [Dependency]
        public ManualProductionTrackerGroupViewModel ViewModel
        {
            // Returns null when the DataContext is not this view model type, rather than throwing.
            get => DataContext as ManualProductionTrackerGroupViewModel;
            set
            {
                // Unity injects the view model through this property after construction; the
                // bindings in the markup resolve against it once it becomes the DataContext.
                if (value != DataContext)
                {
                    DataContext = value;
                }
            }
        }
    }
}
