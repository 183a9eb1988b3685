/*
 * Code-behind for a user control that uses its DataContext as the backing store for a view model,
 * which Unity can inject as a property.
 */
using LormeNix.Common.UI.Views;
using System.Windows;
using System.Windows.Controls;
using Unity;

namespace LormeNix.Projects.UI.Projects
{
    /// <summary>
    /// Interaction logic for ProjectsOverview.xaml
    /// </summary>
    public partial class ProjectsOverview : UserControl
    {
        #region Constructor
        /// <summary>Initializes a new instance of the <see cref="ProjectsOverview"/> class.</summary>
        public ProjectsOverview()
        {
            InitializeComponent();
        }
        #endregion Constructor

        #region Properties
        
        /// <summary>
        /// Unity sets this property after construction when the view is resolved through the
        /// container.
        /// </summary>
        [Dependency]
        public ProjectsOverviewViewModel ViewModel 
        {
            // Gives null when no DataContext is set, and throws if it holds another type.
            get => (ProjectsOverviewViewModel)this.DataContext;
            set
            {
                // Reference check: assigning the same instance again is skipped, so bindings are
                // not reset.
                if (value != this.DataContext)
                {
                    this.DataContext = value;
                }
            }
        }
        #endregion Properties
    }
}
