namespace LormeNix.Projects.UI.BillOfMaterials
{
    using System.Windows.Controls;
    using Unity;

    /// <summary>
    /// A Pricing tab in BOM Edit Page
    /// </summary>
    public partial class BOMMaterialGroupPricingTab : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BOMMaterialGroupPricingTab"/> class.
        /// </summary>
        public BOMMaterialGroupPricingTab()
        {
            // Runs before Unity injects the view model property, so bindings resolve only after
            // that assignment.
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the view model.
        /// </summary>
        /// <value>The view model.</value>
        [Dependency]
        public BOMMaterialGroupPricingTabViewModel ViewModel
        {
            get => (BOMMaterialGroupPricingTabViewModel)DataContext;
            set
            {
                // Reference comparison: injecting the same instance again leaves DataContext
                // untouched.
                if (value != DataContext)
                {
                    DataContext = value;
                }
            }
        }
    }
}
