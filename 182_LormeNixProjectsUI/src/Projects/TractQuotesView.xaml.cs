using System.Windows.Controls;
using Unity;

namespace LormeNix.Projects.UI.Projects
{
    /// <summary>
    /// The tract quotes tab of a tract project: the quote commands and grid of the view model.
    /// </summary>
    public partial class TractQuotesView : UserControl
    {
        public TractQuotesView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Unity sets this after construction; the view model is the view's data context.
        /// </summary>
        [Dependency]
        public TractQuotesViewModel ViewModel
        {
            get { return DataContext as TractQuotesViewModel; }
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
