using System.Windows;
using System.Windows.Controls;
using LormeNix.Foundation.UI.Controls;
using Unity;

namespace LormeNix.Scheduling.UI.Dialogs
{
    /// <summary>
    /// Interaction logic for SplitJobRibbonWindow.xaml
    /// </summary>
    public partial class SplitJobRibbonWindow : Window
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SplitJobRibbonWindow"/> class.
        /// </summary>
        public SplitJobRibbonWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the ViewModel.
        /// </summary>
        [Dependency]
        public SplitJobRibbonWindowViewModel ViewModel
        {
            // The view model is stored as DataContext; this cast throws if DataContext holds
            // another type and returns null when none is set.
            get { return (SplitJobRibbonWindowViewModel)this.DataContext; }
            set
            {
                if (value != this.DataContext)
                {
                    // Unity sets this after construction, so XAML bindings only resolve once it is
                    // injected.
                    this.DataContext = value;
                }
            }
        }
    }
}
