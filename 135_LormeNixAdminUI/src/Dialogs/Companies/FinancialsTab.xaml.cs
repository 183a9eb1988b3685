namespace LormeNix.Admin.UI.Dialogs.Companies {

    #region using...

    using System.Windows.Controls;

    #endregion

    /// <summary>
    /// Interaction logic for FinancialsTab.xaml.
    /// </summary>
    public partial class FinancialsTab :
        UserControl {
        #region ViewModel

        /// <summary>
        /// The current <see cref="FinancialsViewModel" /> object.
        /// </summary>
        public FinancialsViewModel ViewModel {
            get {
                // Throws InvalidCastException when DataContext holds another type, and returns
                // null while no data context is set.
                return (FinancialsViewModel)this.DataContext;
            }
            set {
                if (value != this.DataContext) {
                    this.DataContext = value;
                }
            }
        }

        #endregion

        #region FinancialsTab

        /// <summary>
        /// Initializes a new instance of the <see cref="FinancialsTab" /> class.
        /// </summary>
        public FinancialsTab() {
            // Loads the XAML; the named controls stay null until this runs.
            InitializeComponent();
        }

        #endregion
    }
}
