namespace LormeNix.Projects.UI.BillOfMaterials
{
    using System.Windows.Controls;
    using Unity;

    /// <summary>
    /// Material Group Overview (Properties, Notes and Dates)
    /// </summary>
    public partial class BOMMaterialGroupOverview : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the<see cref="BOMMaterialGroupOverview"/> class.
        /// </summary>
        public BOMMaterialGroupOverview()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the view model.
        /// </summary>
        /// <value>The view model.</value>
        [Dependency]
        public BOMMaterialGroupOverviewViewModel ViewModel
        {
            // The cast throws if DataContext holds another type, including one inherited from a
            // parent element before the view model is injected.
            get => (BOMMaterialGroupOverviewViewModel)DataContext;
            set
            {
                // Reference comparison: assigning the same view model again leaves DataContext
                // untouched.
                if (value != DataContext)
                {
                    DataContext = value;
                }
            }
        }
    }
}
