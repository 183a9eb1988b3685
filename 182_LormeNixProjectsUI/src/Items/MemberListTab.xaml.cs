using System.Runtime.ConstrainedExecution;

using LormeNix.Projects.UI.ViewModels;

using Unity;

namespace LormeNix.Projects.UI.Items
{
    using LormeNix.ProjectManagement.BusinessEntities.Interfaces;

    /// <summary>
    /// Interaction logic for MemberListTab.xaml
    /// </summary>
    public partial class MemberListTab
    {
        public MemberListTab()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the view model.
        /// </summary>
        /// <value>The view model.</value>
        [Dependency]
        public MemberListTabViewModel ViewModel
        {
            // Unity fills this by property injection after the constructor, so DataContext is null
            // until then; the cast throws if DataContext holds another type.
            get=>(MemberListTabViewModel)this.DataContext;
            set
            {
                if (value != this.DataContext)
                {
                    this.DataContext = value;
                }
            }
        }
    }
}
