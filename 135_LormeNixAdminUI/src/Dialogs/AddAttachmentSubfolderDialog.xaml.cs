using Unity;

using LormeNix.Admin.UI.ViewModels;

using System.Windows;

namespace LormeNix.Admin.UI.Dialogs
{
    /// <summary>
    /// Dialog to Add or Edit the name of an ExtNodeFile Subfolder
    /// </summary>
    public partial class AddAttachmentSubfolderDialog : Window
    {
        #region Properties

        /// <summary>
        /// The View Model.
        /// </summary>
        [Dependency]
        public AddAttachmentSubfolderDialogViewModel ViewModel
        {
            // Null until the view model is injected; a DataContext of another type makes this cast
            // throw.
            get { return (AddAttachmentSubfolderDialogViewModel)DataContext; }
            set { DataContext = value; }
        }

        #endregion Properties

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public AddAttachmentSubfolderDialog()
            : base()
        {
            // Unity injects ViewModel after this constructor, so bindings start without a data
            // context.
            InitializeComponent();
        }

        #endregion Constructor
    }
}
