using System.Windows;
using Unity;
using Unity;

namespace LormeNix.Admin.UI.Dialogs.ADGroupSearch
{
    /// <summary>
    /// Interaction logic for ADGroupSearchWindow.xaml
    /// </summary>
    public partial class ADGroupSearchWindow : Window
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ADGroupSearchWindow"/> class.
        /// </summary>
        public ADGroupSearchWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets the view model.
        /// </summary>
        /// <value>
        /// The view model.
        /// </value>
        [Dependency]
        public ADGroupSearchViewModel ViewModel
        {
            get
            {
                // Unity fills this through [Dependency]. The view model is stored only as
                // DataContext, so the cast throws if DataContext holds another type.
                return (ADGroupSearchViewModel)this.DataContext;
            }
            set
            {
                this.DataContext = value;
            }
        }
    }
}
