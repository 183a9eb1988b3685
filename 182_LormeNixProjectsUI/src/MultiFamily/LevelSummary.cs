using System.Windows.Controls;
using Unity;

namespace LormeNix.Projects.UI.MultiFamily
{
    /// <summary>
    /// Interaction logic for LevelSummary.xaml
    /// </summary>
    public partial class LevelSummary : UserControl
    {
        public LevelSummary()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the ViewModel for this view.
        /// </summary>
        [Dependency]
        public LevelSummaryViewModel ViewModel
        {
            // DataContext is inherited, so this cast throws when an ancestor supplies an object of
            // another type.
            get => (LevelSummaryViewModel)DataContext;
            set
            {
                // Compares by reference; an equal value, even an inherited one, sets nothing
                // locally.
                if (value != DataContext)
                {
                    DataContext = value;
                }
            }
        }
    }
}
