/*
 * Registers the logon component's factories and its security message handler with the shared
 * infrastructure singletons. The constructor declares the InfrastructureAPI initializer as a
 * prerequisite, and the component initialization step registers the factories before the message
 * handler.
 */
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.LogonComponent.BusinessLogic;
using LormeNix.Infrastructure.LogonComponent.BusinessManagers;
using LormeNix.Infrastructure.LogonComponent.DataAccess;
using LormeNix.Foundation.Utilities.Messaging;
using LormeNix.Infrastructure.InfrastructureAPI;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SecurityFramework.BC;
using LormeNix.Infrastructure.SecurityFramework.DAC;

namespace LormeNix.Infrastructure.LogonComponent
{
	public sealed class Initializer : InitializerBase
	{
		public Initializer()
		{
			// Declares the InfrastructureAPI initializer as a dependency of this one.
			AddInitializer<Infrastructure.InfrastructureAPI.Initializer>();
		}

		protected override void DoComponentInitialization()
		{
			RegisterFactories();
			MessageRouter.DefaultInstance.RegisterHandler(new SecurityMessageHandler());
		}

		private static void RegisterFactories()
		{
			// Each registry gets the security framework's factory alongside this component's own,
			// except the manager registry, which gets only this component's.
			DACFactory.Instance.AddFactories(new SecurityDACFactory(), new LogonComponentDACFactory());
			BCFactory.Instance.AddFactories(new SecurityBCFactory(), new LogonComponentBCFactory());
			ManagerBCFactory.Instance.AddFactories(new LogonComponentManagerBCFactory());
NonEntityBCCompositeFactory.Instance.AddFactories(new LogonComponentNonEntityBCFactory(), new SecurityNonEntityBCFactory());
        }
	}
}
