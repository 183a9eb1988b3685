/*
 * View model of the dashboard shell: it sets the section name and help keyword, and builds title
 * strings from resources, the suite version and the home facility's name.
 */
using System.Windows;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Fusion.Resources;
using LormeNix.Infrastructure.Core;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.ProductInfo;
using LormeNix.Management.Common.UI.ApplicationMenu;
using LormeNix.Management.Common.UI.Services;

namespace LormeNix.Dashboard.UI
{
	public class DashboardShellViewModel : ShellViewModel
	{
		private readonly FacilityManagerBC _facilityManagerBC = ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>();

		public DashboardShellViewModel(LormeNix.Foundation.UI.Interfaces.IShellView shellView, ShellService shellService)
			: base(shellView, shellService)
		{
			ManagementSectionName = LormeNix.Common.Resources.Resource.Dashboard_Module_OpenCommand_Label;
			// The backslash is escaped, so the keyword holds a single backslash between folder and
			// page.
			GettingStartedHelpKeyword = "Dashboard_Module\\Dashboard_Getting_Started.htm";
		}

		public string ApplicationName
		{
			get { return Resource.Application_Title + " " + LormeNixProductInformation.Instance.SuiteVersion; }
		}

		public string DocumentName
		{
			// The home facility is fetched from the manager on every read; this class does not
			// cache it.
			get { return Resource.DocumentationName_Dashboard + " - " + _facilityManagerBC.GetHomeFacility().Name; }
		}
	}
}
