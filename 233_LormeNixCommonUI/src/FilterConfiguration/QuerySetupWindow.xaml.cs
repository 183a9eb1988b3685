/*
 * Code-behind for the query setup window. Its view model arrives by Unity property injection
 * through the [Dependency] property and is stored as the DataContext.
 */
using Unity;

namespace LormeNix.Common.UI.FilterConfiguration
{
    /// <summary>
    /// Interaction logic for QuerySetupWindow.xaml
    /// </summary>
    public partial class QuerySetupWindow
    {
        public QuerySetupWindow()
        {
            InitializeComponent();
        }

        [Dependency]
        public QuerySetupViewModel ViewModel
        {
            get
            {
                // The cast throws if DataContext holds another type.
                return (QuerySetupViewModel)DataContext;
            }
            set
            {
                if (value != DataContext)
                {
                    DataContext = value;
                }
            }
        }
    }
}
