namespace LormeNix.Admin.UI.Shared
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for AssignedRolesUserControl.xaml
    /// </summary>
    public partial class AssignedRolesUserControl : UserControl
    {
        public AssignedRolesUserControl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the view model.
        /// </summary>
        public AssignedRolesViewModel ViewModel
        {
            get
            {
                // Hard cast: any other DataContext type throws, and a null DataContext returns
                // null.
                return (AssignedRolesViewModel)this.DataContext;
            }
            set
            {
                // Child elements inherit this DataContext unless they set their own.
                this.DataContext = value;
            }
        }
    }
}
