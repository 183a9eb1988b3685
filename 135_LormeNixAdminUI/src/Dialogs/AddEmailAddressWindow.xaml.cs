using Unity;

using LormeNix.Admin.UI.ViewModels;

using System.Windows;

namespace LormeNix.Admin.UI.Dialogs
{
    /// <summary>
    /// Dialog to enter an email Address
    /// </summary>
    public partial class AddEmailAddressWindow : Window
    {
        #region Properties

        /// <summary>
        /// The View Model
        /// </summary>
        [Dependency]
        public AddEmailAddressViewModel ViewModel
        {
            // This cast throws if DataContext holds another type, and returns null before
            // injection.
            get { return (AddEmailAddressViewModel)DataContext; }
            set { DataContext = value; }
        }

        #endregion Properties

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public AddEmailAddressWindow()
            : base()
        {
            // Unity sets ViewModel only after construction.
            InitializeComponent();
        }

        #endregion Constructor
    }
}
