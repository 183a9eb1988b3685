/*
 * Code-behind for the gadget toolbox tree, whose CollectionViewSource filter hides display entries
 * the current user may not see.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessEntities.SecurityLogic;
using LormeNix.Common.SecurityLogic;
using LormeNix.Infrastructure.BusinessEntities;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.SecurityFramework.ManagerBC;

namespace LormeNix.Dashboard.UI.Docking
{
    /// <summary>
    /// Interaction logic for GadgetsToolboxView.xaml
    /// </summary>
    public partial class GadgetsToolboxView : UserControl
    {
        public GadgetsToolboxView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// An entry passes when its filter type includes Private or Public, or includes System
        /// while the user holds Read on the common permission. In every case the query model itself
        /// must also grant the user Read. Items of other types keep the default Accepted value.
        /// </summary>
        private void CollectionViewSource_Filter(object sender, FilterEventArgs e)
        {
            GadgetToolboxDisplayModel item = e.Item as GadgetToolboxDisplayModel;

            if (item != null)
            {
                e.Accepted = (item.TreeViewFilterType.HasFlag(FilterType.Private) ||
                              item.TreeViewFilterType.HasFlag(FilterType.Public) ||
                              (item.TreeViewFilterType.HasFlag(FilterType.System) &&
                              SecurityLogicAPI.GetCurrentUserPrivilege(CommonPermission.CommonPermission_Common,null).HasFlag(Privilege.Read))) &&
                              QueryModelHasPermission(item.QueryModel);
            }
        }

        private bool QueryModelHasPermission(QueryModel queryModel)
        {
            Privilege privilege;
            // Asks for the privileges of a one-id sequence under the entity name QueryModel; an id
            // missing from the result leaves privilege at its default value.
            SecurityAPI.Instance.GetCurrentUserPrivilegesForEntities(new List<QueryModel> {queryModel}.Select(g => g.Id), "QueryModel").
                TryGetValue(queryModel.Id, out privilege);
            return privilege.HasFlag(Privilege.Read);
        }
    }
}
