/*
 * A Unity container extension that registers the dashboard's services when it is added to a
 * container. DashboardShellLauncher adds it to each new child container, so these registrations
 * live in that child scope.
 */
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Dashboard.UI.Ribbons;
using LormeNix.Dashboard.UI.Services;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.Services;
using Unity;
using Unity.Extension;
using Unity.Lifetime;

namespace LormeNix.Dashboard.UI
{
	public class DashboardConfigurator : UnityContainerExtension
	{
		protected override void Initialize()
		{
			RegisterServices();
		}

		private void RegisterServices()
		{
			// The controller is one instance per container and is shared by the shell, the context
			// provider and the launcher. The command classes get one instance per container in the
			// hierarchy, and the other types a new instance per resolve. The two RegisterInstance
			// calls bind objects that already exist, from ManagerBCMapper and
			// RestrictionService.Instance.
			Container.RegisterType<IDashboardController, DashboardController>(new ContainerControlledLifetimeManager())
				.RegisterType<IDashboardDialogService, DashboardDialogService>()
				.RegisterType<ManageConditionsCommands>(new HierarchicalLifetimeManager())
				.RegisterType<UpdateCommands>(new HierarchicalLifetimeManager())
				.RegisterType<IMaterialCostSubstitutor, MaterialCostSubstitutor>()
				.RegisterType<IDeliveryCostCalculationFactory, DeliveryCostCalculationFactory>()
				.RegisterType<IDeliveryCostCalculatorFactory, DeliveryCostCalculatorFactory>()
				.RegisterType<IGadgetToolboxDisplayBuilder, GadgetToolboxDisplayBuilder>()
				.RegisterInstance<IQueryModelManagerBC>(ManagerBCMapper.Instance.GetManagerBC<QueryModelManagerBC, QueryModel>())
				.RegisterInstance<IRestrictionService>(RestrictionService.Instance);
		}
	}
}
