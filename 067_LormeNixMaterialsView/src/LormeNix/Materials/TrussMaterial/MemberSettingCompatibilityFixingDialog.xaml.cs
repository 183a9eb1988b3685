using System.Windows;

namespace LormeNix.Materials.TrussMaterial
{
    /// <summary>
    /// Interaction logic for MemberSettingCompatibilityFixingDialog.xaml
    /// </summary>
    public partial class MemberSettingCompatibilityFixingDialog : Window
    {
        public MemberSettingCompatibilityFixingDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the view model associated with the window or control. 
        /// </summary>
        public MemberSettingCompatibilityFixingViewModel ViewModel
        {
            get
            {
                // Throws an invalid cast if the DataContext was set to anything other than this
                // view model type.
                return (MemberSettingCompatibilityFixingViewModel)this.DataContext;
            }
            set
            {
                // Skips the reassignment when the same object is passed, so bindings are not
                // re-evaluated for an unchanged view model.
                if (value != this.DataContext)
                {
                    this.DataContext = value;
                }
            }
        }
    }
}
