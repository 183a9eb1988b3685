// Stand-in for Prism.Unity's UnityBootstrapper: makes the container and registers Prism's services in
// it (event aggregator, region manager, region behavior factory) and the program's own, sets up the region adapters, makes
// the shell and attaches the region manager to it, then registers and initializes each module of
// the catalog.
using System;
using System.Windows;
using Prism.Events;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Regions;
using Unity;
using Unity.Lifetime;

namespace Prism.Unity
{
    public abstract class UnityBootstrapper
    {
        public IUnityContainer Container { get; protected set; }

        protected IModuleCatalog ModuleCatalog { get; set; }

        protected DependencyObject Shell { get; set; }

        public void Run() => Run(true);

        /// <summary>With the default configuration, Prism's services are registered where the container lacks them.</summary>
        public virtual void Run(bool runWithDefaultConfiguration)
        {
            ModuleCatalog = CreateModuleCatalog();
            Container = CreateContainer() ?? throw new InvalidOperationException("CreateContainer returned no container.");
            Container.RegisterInstance(ModuleCatalog);
            if (runWithDefaultConfiguration)
            {
                RegisterSingletonIfMissing<IEventAggregator, EventAggregator>();
                RegisterSingletonIfMissing<IRegionManager, RegionManager>();
                RegisterSingletonIfMissing<IRegionBehaviorFactory, RegionBehaviorFactory>();
            }
            ConfigureContainer();
            RegionManager.AdapterMappings = ConfigureRegionAdapterMappings();
            Shell = CreateShell();
            if (Shell != null)
            {
                RegionManager.SetRegionManager(Shell, Container.Resolve<IRegionManager>());
            }
            InitializeModules();
        }

        protected virtual IUnityContainer CreateContainer() => new UnityContainer();

        /// <summary>The program's own registrations, made after Prism's services and before the modules.</summary>
        protected virtual void ConfigureContainer()
        {
        }

        protected virtual IModuleCatalog CreateModuleCatalog() => new ModuleCatalog();

        protected abstract DependencyObject CreateShell();

        protected virtual RegionAdapterMappings ConfigureRegionAdapterMappings() => RegionManager.DefaultMappings();

        protected virtual void InitializeModules()
        {
            var containerAccess = new ContainerAccess(Container);
            foreach (var moduleType in ModuleCatalog.Modules)
            {
                var module = (IModule)Container.Resolve(moduleType);
                module.RegisterTypes(containerAccess);
                module.OnInitialized(containerAccess);
            }
        }

        private void RegisterSingletonIfMissing<TFrom, TTo>() where TTo : TFrom
        {
            if (!Container.IsRegistered<TFrom>())
            {
                Container.RegisterType<TFrom, TTo>(new ContainerControlledLifetimeManager());
            }
        }

        private sealed class ContainerAccess : IContainerProvider, IContainerRegistry, IContainerExtension<IUnityContainer>
        {
            private readonly IUnityContainer _container;

            public ContainerAccess(IUnityContainer container) => _container = container;

            public object Resolve(Type type) => _container.Resolve(type);

            public IUnityContainer Instance => _container;
        }
    }
}
