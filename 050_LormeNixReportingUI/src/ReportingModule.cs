using LormeNix.Foundation.UI.Validation;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.UI.ProcessOutput;
using LormeNix.Reporting.UI.SelectionAPI;
using LormeNix.Reporting.View;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Regions;
using Prism.Unity;
using System;
using Unity;
using Unity.Lifetime;
using ResourceKeys = LormeNix.Reporting.View.ResourceKeys;

namespace LormeNix.Reporting.UI
{
    /// <summary>
    /// The initialization module called by the bootstrapper, which allows for the composition to occur via Prism.
    /// </summary>
    public class ReportingModule : IModule
    {
        private readonly IRegionManager _regionManager;
        /// <summary>
        /// Static, so the set-up runs once per process even if the module is created again.
        /// </summary>
        private static bool _integrationInitializatonDone;

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportingModule" /> class.
        /// </summary>
        /// <param name="regionManager">The region manager.</param>
        public ReportingModule(IRegionManager regionManager)
        {
            this._regionManager = regionManager;
        }

        /// <summary>
        /// Notifies the module that it has been initialized.
        /// </summary>
        /// <param name="containerProvider">The container that holds this module.</param>
        public void OnInitialized(IContainerProvider containerProvider)
        {
            // Load validation rules for reporting UI objects
            RuleManager.Instance.Load(this.GetType().Assembly, "LormeNix.Reporting.UI.Configuration.ValidationRules.xml");

            // Runs after the validation rules are loaded from the assembly's embedded resource.
            InitializeFusionIntegration();
        }

        /// <summary>
        /// Fuller set-up than the import path: it also initialises security, the report engine and
        /// help.
        /// </summary>
        private void InitializeFusionIntegration()
        {
            if (!_integrationInitializatonDone)
            {
                FusionIntegrationHelper.InitializeInfrastructure();
                FusionIntegrationHelper.InitializeValidation();
                FusionIntegrationHelper.InitializeCommonResources();
                FusionIntegrationHelper.InitializeSecurity();
                FusionIntegrationHelper.InitializeDataForViewer();
                FusionIntegrationHelper.InitializeReportEngine();

                WindowHelper.FixupTextBoxStyles(ResourceKeys.NewUIRequiredTextBoxStyleKey);

                // The help file path is relative, so it resolves against the process's working
                // directory.
                HelpProvider.Initialize(@"Help\SapphireReports.chm", null);
                _integrationInitializatonDone = true;
            }
        }

        /// <summary>
        /// Registers the types.
        /// </summary>
        /// <param name="containerRegistry">The container registry for all the modules.</param>
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // Prism supplies the registry, so a null one is a caller error reported at once.
            if (containerRegistry == null)
                throw new ArgumentNullException(nameof(containerRegistry));

            // GetContainer only works when the registry is backed by Unity.
            IUnityContainer container = containerRegistry.GetContainer();

            // Register application-wide services
            container.RegisterType<ProcessOutputWindow>(new PerResolveLifetimeManager());

            // PerResolveLifetimeManager shares one instance within a single resolve call and
            // creates a new one for each later resolve.
            container.RegisterType<IReportingSelectionApi, ReportingSelectionApi>(new PerResolveLifetimeManager());
            container.RegisterType<IReportingHeadlessProcessingApi, ReportingHeadlessProcessingApi>(new PerResolveLifetimeManager());
        }
    }
}
