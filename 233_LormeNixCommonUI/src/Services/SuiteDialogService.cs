/*
 * Lets callers open suite dialogs: the formula builder, a new standard note, multi-context
 * selection and query model configuration. A static constructor runs once per AppDomain before
 * first use. It ensures a WPF Application exists, builds one shared Unity container with its
 * registrations and extensions, and runs system initialization, metadata loading and default theme
 * loading. Each instance resolves its ICommonDialogService from that container. The formula and
 * note dialogs are resolved from it directly, bracketed by LockHelper Initialize and Cleanup on
 * the current dispatcher.
 */
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.SyncService;
using LormeNix.Common.UI.ContextSelection;
using LormeNix.Common.UI.Configurators;
using LormeNix.Common.UI.Dialogs;
using LormeNix.Common.UI.Formulas;
using LormeNix.Common.UI.UserControls.Formulas;
using LormeNix.Foundation.UI.Dialogs;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.Themes;
using LormeNix.Infrastructure.InfrastructureAPI;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.AuditTracking;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Threading;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using Unity;
using Unity.Lifetime;
using Unity.Resolution;
using static LormeNix.Common.BusinessEntities.Metadata;

namespace LormeNix.Common.UI.Services
{
    /// <summary>
    /// This class provides UI dialog windows accessible to other projects.
    /// </summary>
    public sealed class SuiteDialogService
    {
        #region Private static fields

        /// <summary>
        /// Shared by every instance; it is set up once in the static constructor and never
        /// replaced.
        /// </summary>
        private static readonly IUnityContainer _container;

        #endregion

        #region Private fields

        private readonly ICommonDialogService _commonDialogService;

        #endregion

        #region Construction

        static SuiteDialogService()
        {
            // Application.Current is null when the host process is not a WPF application;
            // constructing one makes it current, and WPF allows only one per AppDomain.
            if (Application.Current == null)
            {
                // create the singleton application to enable theming 
                new Application();
            }

            _container = new UnityContainer();
      
            // ContainerControlledLifetimeManager gives one instance per container for these two,
            // while the transient progress dialog is created anew on each resolve.
            _container.RegisterType<IAdminSyncManager, AdminSyncManager>(new ContainerControlledLifetimeManager());
            _container.RegisterType<IEventAggregator, EventAggregator>(new ContainerControlledLifetimeManager());
            _container.RegisterType<IProgressDialogWindow, ProgressDialogWindow>(new TransientLifetimeManager());

            _container.AddNewExtension<AuditingConfigurator>();

            _container.AddNewExtension<CommonUnityConfigurator>();

            // Because these calls sit in the static constructor, system initialization, metadata
            // loading and theme loading each happen only once, after the container is built.
            SystemInitializer.Initialize<BusinessManagers.Initializer>();
            MetadataHelper.LoadMetadata();
            ThemeManager.Instance.LoadDefault(false);

        }

        public SuiteDialogService()
        {
            // The static constructor has finished before any instance exists, so the shared
            // container's registrations are in place when this resolve runs.
            _commonDialogService = _container.Resolve<ICommonDialogService>();
        }
        #endregion

        /// <summary>
        /// The actual form builder dialog.
        /// </summary>
        /// <param name="formulaManager">The formula manager for which the dialog should be instantiated</param>
        /// <returns>True if the formula builder dialog returned ok; otherwise false.</returns>
        public bool ShowFormulaBuilderDialog(IFormulaManager formulaManager)
        {
            if(formulaManager == null)
            {
                throw new ArgumentNullException("formulaManager");
            }

            // Set up on the calling thread's dispatcher before the window is built, and released
            // by Cleanup after the modal dialog closes.
            LockHelper.Initialize(Dispatcher.CurrentDispatcher);

            // The view model is resolved first with formulaManager supplied for the parameter of
            // that name, then assigned to the window's ViewModel property while the window itself
            // is resolved.
            FormulaBuilderWindow formulaBuilderWindow = _container.Resolve<FormulaBuilderWindow>(new ResolverOverride[]
                {
                      new PropertyOverride("ViewModel", 
                          _container.Resolve<FormulaBuilderWindowViewModel>(new ParameterOverride("formulaManager", formulaManager)))
                });
            bool? result = formulaBuilderWindow.ShowDialog();

            LockHelper.Cleanup();

            // ShowDialog returns null if no dialog result was set; that case counts as false, the
            // same as a cancelled dialog.
            return result.HasValue ? result.Value : false;
        }

        public void ShowNewStandardNoteDialog(ICollectionView categories, ICollectionView levels, string selectedCategory = null, string selecetdLevel = null)
        {
            if (categories == null)
            {
                // A null categories view makes this a silent no-op rather than an error, unlike
                // the formula builder's null check; levels and the selected values may still be
                // null.
                return;
            }

            LockHelper.Initialize(Dispatcher.CurrentDispatcher);
            NewStandardNote newStandardNoteDialog = _container.Resolve<NewStandardNote>();
            newStandardNoteDialog.ViewModel.Initialize(categories, levels, selectedCategory, selecetdLevel);
            newStandardNoteDialog.ShowDialog();

            LockHelper.Cleanup();
        }

        /// <summary>
        /// Shows the multi context selection dialog.
        /// </summary>
        /// <param name="userSettings"> The instance of the user settings</param>
        /// <param name="businessObjectMetadataId">The business object metadata identifier; the business object structure when not given</param>
        /// <param name="bOTypeContextIds"> Key Pair values, where Key is Business Object Type and Value the relevant Contexts</param>
        public IMultiContextSelectionDialogResult ShowMultiContextSelectionDialog(ApplicationUserSettings userSettings, 
            Guid? businessObjectMetadataId = null, 
            ContextSelectionBehaviour contextSelectionBehaviour = ContextSelectionBehaviour.SuiteDialogService, 
            IEnumerable<long> secondaryContextIds = null, 
            List<KeyValuePair<CommonBusinessObjectType?, string>> bOTypeContextIds = null)
        {
            // Without an explicit metadata id the BusinessObjectStructure id is used; the
            // remaining arguments pass through in the order the common service takes them.
            return _commonDialogService.ShowMultiContextSelectionDialog(
                businessObjectMetadataId ?? BusinessObjectStructure,
                userSettings,
                contextSelectionBehaviour,
                true,
                secondaryContextIds,
                bOTypeContextIds);
        }

        public IMultiContextSelectionDialogResult ShowMultiContextSelectionDialog(Guid? lastSearchId = null)
        {
            return _commonDialogService.ShowMultiContextSelectionDialog(BusinessObjectStructure, lastSearchId);
        }

        public QueryModel ConfigureQueryModels(Guid queryModelId, FilterType filterType)
        {
            // The argument order is swapped relative to this method's own parameters.
            return _commonDialogService.ConfigureQueryModels(filterType, queryModelId);
        }
    }
}
