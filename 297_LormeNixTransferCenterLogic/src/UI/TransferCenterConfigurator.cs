/*
 * Sets up the transfer center inside a Unity container: when the extension is initialized it
 * registers the resource manager, switches internal units to metric, hands the extension context
 * to EnumerableBuildPlanPolicy, and then maps services and view types. Types given a
 * ContainerControlledLifetimeManager are shared, one instance per container. The shell view and
 * the registrations without a lifetime manager give a new instance on every resolve. The
 * controller and the link gateway are built in an explicit way rather than by Unity's default
 * constructor choice.
 */
using Unity.Lifetime;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.TransferCenter.Logic.UISettings;
using LormeNix.TransferCenter.SharedTypes;
using Prism;
using Unity.Extension;
using Unity;
using Unity.Injection;
using LormeNix.Foundation.ResourceManagement;
using LormeNix.TransferCenter.Logic.UI;
using Prism.Events;
using LormeNix.TransferCenter.Logic.Properties;

namespace LormeNix.TransferCenter.Logic.UI
{
    public sealed class TransferCenterConfigurator : UnityContainerExtension
    {
        protected override void Initialize()
        {
            GlobalResources.RegisterResourceManager(Resources.ResourceManager);
            // Set before any type is registered or resolved, so every component built later sees
            // metric internal units.
            UnitsAPI.Instance.SetInternalUnits(InternalUnits.Metric);
            EnumerableBuildPlanPolicy.Register(Context);
            Container.RegisterType<IShellView, StandAloneShell>(new TransientLifetimeManager());
            // Selects the constructor taking (IUnityContainer, EventAggregator, ThreadOption). The
            // first two are resolved from the container, and ThreadOption.UIThread is passed as a
            // fixed value, so every subscription made through the shared controller is delivered
            // on the UI thread.
            Container.RegisterType<TransferCenterController>(new ContainerControlledLifetimeManager(),
                                    new InjectionConstructor(typeof(IUnityContainer), typeof(EventAggregator), ThreadOption.UIThread));
            Container.RegisterType<IConfigurationNavigationNodeFactory, ConfigurationNavigationNodeFactory>(new ContainerControlledLifetimeManager());
            Container.RegisterType<PluginManager>(new ContainerControlledLifetimeManager());

            Container.RegisterType<JobsShell>(new ContainerControlledLifetimeManager());
            Container.RegisterType<ConfigurationShell>(new ContainerControlledLifetimeManager());
            Container.RegisterType<SendJobsViewModel>(new ContainerControlledLifetimeManager());
            Container.RegisterType<IConfigurationService, RegistryService>(new ContainerControlledLifetimeManager());
            Container.RegisterType<Configuration>(new ContainerControlledLifetimeManager());
            // With no lifetime manager, this mapping and the next three create a new instance on
            // each resolve.
            Container.RegisterType<IConfigurationNavigationView, ConfigurationNavigation>();
            Container.RegisterType<IUIService, UIService>();
            Container.RegisterType<ILinkService, LinkService>();
            Container.RegisterType<ILicenseService, LicenseService>();
            Container.RegisterType<UISettingsStorage>(new ContainerControlledLifetimeManager());
            Container.RegisterType<TransferCenterArgs>(new ContainerControlledLifetimeManager());

            // The factory delegate runs on every resolve, since no lifetime manager is given. Each
            // LinkGateway therefore gets its own newly resolved IUIService and ILinkService.
            Container.RegisterType<LinkGateway>(new Unity.Injection.InjectionFactory(c => new LinkGateway(c.Resolve<IUIService>(), c.Resolve<ILinkService>())));

        }
    }
}
