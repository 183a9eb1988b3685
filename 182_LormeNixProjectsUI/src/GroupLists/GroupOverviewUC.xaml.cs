/*
 * Code-behind for the group overview control. Unity injects its view model through the property
 * marked for injection, and that property stores the model as the DataContext, which the control's
 * bindings then use.
 */
using DevExpress.Xpf.Grid;
using LormeNix.Infrastructure.Entity;
using LormeNix.Common.BusinessEntities;
using LormeNix.Infrastructure.BusinessEntities;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using Unity;
using System.Windows;
using System.Windows.Controls;

namespace LormeNix.Projects.UI.GroupLists
{
    /// <summary>
    /// Interaction logic for GroupOverviewUC.xaml
    /// </summary>
    public partial class GroupOverviewUC
    {
        #region Construction

        public GroupOverviewUC()
        {
            InitializeComponent();           
        }

        #endregion

        #region Properties

        [Dependency]
        public GroupOverviewUCViewModel ViewModel
        {
            // The cast returns null while DataContext is unset and throws InvalidCastException if
            // DataContext holds another type.
            get { return (GroupOverviewUCViewModel)this.DataContext; }

            set
            {
                if (value != this.DataContext)
                {
                    this.DataContext = value;
                }
            }
        }

        #endregion        
    }
}
