using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Editors;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.Foundation.UI.Attributes;
using Unity;

namespace LormeNix.Admin.UI.Security
{
    /// <summary>
    /// Interaction logic for RoleView.xaml
    /// </summary>
    [FusionInjection("Roles", 0)]
    public partial class RoleView : TabItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RoleView"/> class.
        /// </summary>
        public RoleView()
        {
            InitializeComponent();
        }
        
        /// <summary>
        /// Gets or sets the view model.
        /// </summary>
        /// <value>The view model.</value>
		[Dependency]
        public RoleViewModel ViewModel
        {
            get { return DataContext as RoleViewModel; }
            set
            {
                // Assigning the same instance again leaves DataContext untouched, avoiding a
                // redundant rebind of the view.
                if (value != DataContext)
                {
                    DataContext = value;
                }
            }
        }
    }
}
