/*
 * A Prism module that registers the materials controller, the presentation manager and the
 * navigation node factory as container singletons, then starts the materials UI. OnInitialized
 * loads the validation rules first. It then resolves the controller, which triggers the
 * controller's static organization selection, and records whether exactly one costing block
 * exists. Inside the MMS shell it registers the model and runs the controller against the shell's
 * regions. Outside it, the presentation manager is resolved up front, and MMS event publishing and
 * context are set up instead.
 */
using System;
using System.Reflection;
using System.Windows;

using Prism.Events;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Regions;
using Prism.Unity;
using Unity;
using Unity.Lifetime;

using LormeNix.Common;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.ConfigurationBlockComponent;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.Common.UI;
using LormeNix.Common.UI.Navigation;
using LormeNix.Common.UI.Utility;
using LormeNix.EntityType.BusinessEntities;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.Shell;
using LormeNix.Foundation.UI.Validation;
using LormeNix.Foundation.Utilities;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess;
using LormeNix.Materials.API;
using LormeNix.Materials.View.Navigation;
using LormeNix.Materials.Substitution;
using LormeNix.Materials.Common;
using LormeNix.Common.TeklaStructures;
using LormeNix.Materials.Common.TeklaStructures;
using LormeNix.EntityType.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.EntityType.BusinessManagers;
using LormeNix.Materials.Substitution.ViewModel;
using LormeNix.EntityType.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Common.ConfigurationBlockComponent;
using LormeNix.Common.Resources;
using LormeNix.EntityType.BusinessManagers.TeklaStructures;
using LormeNix.Infrastructure.ManagerBC.Enums;
using LormeNix.MaterialManagement.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Foundation.Utilities.Threading;
using LormeNix.EntityType.BusinessEntities.TeklaStructures;
using LormeNix.MaterialManagement.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Materials.Security.ViewModel;
using LormeNix.Common.Entity;

namespace LormeNix.Materials.View
{
    public class MMSModule : IModule
    {
        #region Members

        private IShellView _mmsShell = null;

        #endregion

        #region Properties

        /// <summary>
        /// True once OnInitialized has found the MMS shell; before that call it is always false.
        /// </summary>
        public bool IsInMMSShell
        {
            get { return _mmsShell != null; }
        }
        
        #endregion

        #region IModule Members

        public void OnInitialized(IContainerProvider containerProvider)
        {
            if (containerProvider == null)
            {
                throw new ArgumentNullException("containerProvider");
            }

            PresentationManager.RegisterModule(this);
            _mmsShell = ShellManager.GetShell(ShellNames.MMSShell);

            InitializeValidation();

            if (IsInMMSShell == false)
            {
                // Resolving the singleton here runs its constructor, which subscribes it to item
                // and organization change events, even though the result is discarded.
                containerProvider.Resolve<MMSPresentationManager>();
            }

            // resolve MMSController instance
            var controller = containerProvider.Resolve<MMSController>();

            var configBlocks = ConfigurationBlockManagerBC.Instance.GetListOfConfigurationBlocksInLowerLevel(ConfigurationBlockTypeIds.Costing, MaterialApi.Instance.RootOrganization);
            // A null result or any count other than one leaves the flag as it was; the flag is
            // never set back to false here.
            if (configBlocks != null && configBlocks.Length==1)
            {
                MMSPresentationManager.HasSingleCostingBlock = true;
            }

            if (IsInMMSShell)
            {
                MaterialApi.Instance.RegisterModel();
                // The flag must be set before Run, because the presentation manager ignores
                // item-selection events while it is false.
                MMSPresentationManager.IsRunningInMMSShell = true;
                controller.Run(RegionManager.GetRegionManager(_mmsShell as DependencyObject), _mmsShell.ShellId);
                return;
            }

            // Reached only outside the MMS shell, because the shell branch returns early.
            MaterialManagementUIHelpers.RegisterEventPublisher(containerProvider.Resolve<IEventAggregator>());
            MaterialManagementUIHelpers.InitializingMMSSpecificContext();
        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            if (containerRegistry == null)
            {
                throw new ArgumentNullException("containerRegistry");
            }

            IUnityContainer unityContainer = containerRegistry.GetContainer();

            // ContainerControlledLifetimeManager keeps one instance per container, so the
            // presentation manager's constructor receives the same controller that OnInitialized
            // resolves.
            unityContainer.RegisterType<MMSController>(new ContainerControlledLifetimeManager());
            unityContainer.RegisterType<MMSPresentationManager>(new ContainerControlledLifetimeManager());

            // Navigation.
            unityContainer.RegisterType<INavigationNodeFactory, MaterialsNavigationNodeFactory>(new ContainerControlledLifetimeManager());
        }

        public static void InitializeValidation()
        {
            if (_validationHasBeenInitialized)
            {
                return;
            }
            // The flag is set before the rule files load, so if a Load call throws, later calls
            // return without retrying.
            _validationHasBeenInitialized = true;

            RuleManager.Instance.Load(Assembly.Load("LormeNix.Common.UI"), "LormeNix.Common.UI.Conf.ValidationRules.xml");
            RuleManager.Instance.Load(typeof(MMSModule).Assembly, "LormeNix.Materials.View.Conf.ValidationRules.xml");
        }
        
        #endregion

        private static bool _validationHasBeenInitialized = false;
    }
}
