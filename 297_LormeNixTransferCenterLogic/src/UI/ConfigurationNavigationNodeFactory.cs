/*
 * Builds a fixed two-level configuration menu: a root node for the module, four children below it,
 * and two more under the administration node. Each call builds a new tree from the same values.
 * Every node carries the module's full type name. The string keys identify the nodes, and two of
 * them are exposed publicly for other code to use.
 */
namespace LormeNix.TransferCenter.Logic.UI
{
	internal sealed class ConfigurationNavigationNodeFactory: IConfigurationNavigationNodeFactory
	{
		private static readonly string _rootKey = "TransferCenterConfiguration";
		private static readonly string _defaultsKey = "Defaults";
		private static readonly string _addressesKey = "Addresses";
		private static readonly string _userOptionsKey = "UserOptions";
		private static readonly string _adminKey = "Admin";
		private static readonly string _adminUsersKey = "Admin.Users";
		private static readonly string _adminCompaniesKey = "Admin.Companies";
		/// <summary>
		/// Full type name of the module, passed to every node in the tree.
		/// </summary>
		private static readonly string _moduleName = typeof(TransferCenterModule).FullName;

		public static string DefaultsKey => _defaultsKey;

		public static string UserOptionsKey => _userOptionsKey;

		public string DisplayName => SharedTypes.Properties.Resources.TransferCenterDisplayName;

		public NavigationNode CreateRootNode()
		{
			var root = new NavigationNode(
				null,
				_rootKey,
				DisplayName,
				_moduleName
			);

			// The returned node is not stored; it joins the tree only through the parent passed as
			// the first argument.
			new NavigationNode(
				root,
				_defaultsKey,
				Properties.Resources.ConfigurationNavigation_Defaults,
				_moduleName,
				typeof(DefaultsView)
			);

			new NavigationNode(
				root,
				_addressesKey,
				Properties.Resources.ConfigurationNavigation_Addresses,
				_moduleName,
				typeof(AddressesView)
			);

			new NavigationNode(
				root,
				_userOptionsKey,
				Properties.Resources.ConfigurationNavigation_UserOptions,
				_moduleName,
				typeof(UserOptionsView),
				false
			);

			// Unlike the leaf nodes, Admin passes null for the view type, plus the ManageUsers
			// permission. Its children's keys extend its own key with a dot.
			var admin = new NavigationNode(
				root,
				_adminKey,
				Properties.Resources.ConfigurationNavigation_Admin,
				_moduleName,
				null,
				true,
				SharedTypes.SystemPermissions.ManageUsers
			);

			new NavigationNode(
				admin,
				_adminUsersKey,
				Properties.Resources.ConfigurationNavigation_Users,
				_moduleName,
				typeof(AdminUsersView)
			);

			new NavigationNode(
				admin,
				_adminCompaniesKey,
				Properties.Resources.ConfigurationNavigation_Companies,
				_moduleName,
				typeof(AdminCompaniesView),
				true,
				SharedTypes.SystemPermissions.ManageCorps
			);

			return root;
		}
	}
}
