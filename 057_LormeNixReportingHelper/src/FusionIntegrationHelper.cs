/*
 * Hosts the reporting component inside an application through initialization steps, logon and
 * logoff against the logon API, and control of a splash window. Each initialization method has its
 * own static flag, so calls after the first successful one do nothing. The viewer and designer
 * data steps both go through InitializeCommonData, so the shared data loads once, whichever of
 * them runs first. LogOn stores the caller's logoff action and subscribes the session handler; a
 * session ending and an explicit LogOff both finish in ClearLogonData. The splash methods act only
 * while the splash view model field is set.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using LormeNix.Infrastructure.Common;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.InfrastructureAPI;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Infrastructure.LogonComponent.UI;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Foundation.IncidentReportClient;
using LormeNix.Foundation.UI.Themes;
using LormeNix.Foundation.UI.Validation;
using RuleManager = LormeNix.Foundation.UI.Validation.RuleManager;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Resources;
using LormeNix.Infrastructure.SecurityFramework.ManagerBC;
using LormeNix.Infrastructure.UI.Dialogs;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.Printers;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.BusinessLogic.SelectionLists;
using LormeNix.Reporting.BusinessManagers;
using LormeNix.Reporting.BusinessManagers.ImageLibrary;
using LormeNix.Reporting.BusinessManagers.Output;
using LormeNix.Reporting.BusinessManagers.Printers;
using LormeNix.Reporting.BusinessManagers.ReportDefinitions;
using LormeNix.Reporting.BusinessManagers.SecurityLogic;
using LormeNix.Reporting.BusinessManagers.SelectionLists;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.Units;
using Application = System.Windows.Application;
using Environment = System.Environment;

namespace LormeNix.Reporting.Helper
{
    using Action = System.Action;

    public static class FusionIntegrationHelper
    {
        #region Methods

        public static void InitializeBusinessManagers()
        {
            // The flag is set only after the initializer returns, so if it throws, the next call
            // tries again; every guarded method below follows this pattern.
            if (!_initializeBusinessManagersDone)
            {
                SystemInitializer.Initialize<BusinessManagers.Initializer>();
                _initializeBusinessManagersDone = true;
            }
        }

        public static void InitializeInfrastructure()
        {
            if (!_initializeInfrastructureDone)
            {
                SystemInitializer.Initialize<BusinessManagers.Initializer>();
                _initializeInfrastructureDone = true;
            }
        }

        public static void InitializeValidation()
        {
            if (!_initializeValidationDone)
            {
                // The rules file is read as an embedded resource of this helper's own assembly,
                // using its full manifest name.
                Assembly assembly = Assembly.GetExecutingAssembly();
                RuleManager.Instance.Load(assembly, "LormeNix.Reporting.Helper.ValidationRules.xml");
                _initializeValidationDone = true;
            }
        }

        public static void InitializeCommonResources()
        {
            if (!_initializeCommonResourcesDone)
            {
                // The resources assembly is loaded by the name that
                // SIReportingHelper.FixupAssemblyName returns.
                Assembly resourceAssembly = Assembly.Load(SIReportingHelper.FixupAssemblyName("LormeNix.Reporting.Resources"));
                string resourcesName = "LormeNix.Reporting.Resources.Properties.Resources";
                Type resourcesType = resourceAssembly.GetType(resourcesName);
                // Both keys hold separate ResourceManager instances over the same resource set, so
                // a lookup through either key reads the same strings.
                ResourceDictionary reportingResources = new ResourceDictionary
                    {
                        { "AdministrationResources", new System.Resources.ResourceManager(resourcesName, resourcesType.Assembly) },
                        { "ProjectManagementResources", new System.Resources.ResourceManager(resourcesName, resourcesType.Assembly) }
                    };
                // Merging into the application's dictionaries makes both keys reachable from any
                // XAML in the application; Application.Current must exist at this point.
                Application.Current.Resources.MergedDictionaries.Add(reportingResources);

                ActiproResourceLocalization.UpdateActiproStringResources();
                ActiproThemeFixup.InitializeActiproOfficeThemes();

                // If themes haven't been defined, we'll set a default one, if we're on the STA thread.
                if (!ThemeManager.Instance.IsThemeSet() && Thread.CurrentThread.GetApartmentState() == ApartmentState.STA)
                {
                    ThemeManager.Instance.LoadDefault(false);
                }

                // The flag is set last, so if any step above fails, the whole block runs again on
                // the next call, including adding another resource dictionary.
                _initializeCommonResourcesDone = true;
            }
        }

        public static void InitializeReportEngine()
        {
            if (!_initializeReportEngineDone)
            {
                RdlEngineConfig.RdlEngineConfigInit();
                EntityCustomReportItemHelper.InitializeCriManager();
                _initializeReportEngineDone = true;
            }
        }

        public static void InitializeDataForViewer()
        {
            if (!_initializeDataForViewerDone)
            {
                InitializeCommonData();
                _initializeDataForViewerDone = true;
            }
        }

        public static void InitializeDataForDesigner()
        {
            if (!_initializeDataForDesignerDone)
            {
                InitializeCommonData();
                _initializeDataForDesignerDone = true;
            }
        }

        public static void LoadAllReportTemplates()
        {
            if (!_loadAllReportTemplatesDone)
            {
                ReportDefinitionManagerBC.RealiseAllReportTemplates(null);
                _loadAllReportTemplatesDone = true;
            }
        }

        public static void InitializeSecurity()
        {
            if (!_initializeSecurityDone)
            {
                ReportingSecurityManager.EnsureSecurityInitialised();
                _initializeSecurityDone = true;
            }
        }

        /// <summary>
        /// Unlike the Initialize methods, this has no flag: every call refreshes the security state
        /// and the security held by the report definition and output scheme managers.
        /// </summary>
        public static void RefreshSecurity()
        {
            ReportingSecurityManager.RefreshSecurity();
            ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionManagerBC, ReportDefinition>().RefreshSecurity();
            ManagerBCMapper.Instance.GetManagerBC<OutputSchemeManagerBC, OutputScheme>().RefreshSecurity();
        }

        public static bool IsDatabaseVersionOk()
        {
            // The result is true only when the checker returns DBVersionCheckSuccessful, and any
            // other result counts as a failure. The outcome is kept in
            // _databaseVersionCheckFailed, which ClearLogonData reads.
            bool result = DBVersionChecker.CheckDBCompatibility(DataContextBuilder.DefaultContext, true) == DBVersionCheckResult.DBVersionCheckSuccessful;
            _databaseVersionCheckFailed = !result;
            return result;
        }

        public static bool LogOn(string username, string password, Action logoffAction)
        {
            // The action is stored before the logon attempt, so it is replaced even when the logon
            // fails.
            _logoffAction = logoffAction;

            // A null password stays null instead of becoming an empty SecureString.
            SecureString securePassword = password != null ? password.MakeSecureString() : null;
            // ForceCredentials is true exactly when a username is given.
            LogonContext logonContext = new LogonContext
            {
                UserName = username,
                Password = securePassword,
                ForceCredentials = username != null
            };
            // On failure, this returns before the session handler is attached.
            if (!LogonAPI.Instance.LogonToSystem(logonContext)) return false;

            // The session handler is attached only after a successful logon. Any earlier attachment
            // is removed first, so the handler runs once per session event.
            LogonAPI.Instance.LogonSessionEvent -= OnSessionEvent;
            LogonAPI.Instance.LogonSessionEvent += OnSessionEvent;
            return true;
        }

        /// <summary>
        /// Returns an empty string when no username is given. Otherwise it returns the validator's
        /// message, or the generic bad-credentials resource string when the message is null or
        /// empty. The identity id and the expired flag are discarded.
        /// </summary>
        public static string GetLogOnError(string username, string password)
        {
            if (username != null)
            {
                Guid userIdentityId;
                string errorMessage;
                LogonAPI.Instance.ValidateCredentials(username, password, out userIdentityId, out errorMessage, out bool passwordExpired);
                if (string.IsNullOrEmpty(errorMessage)) errorMessage = ReportingResourceHelper.GetResourceString("AppArgument_BadCredentials_NotCustomSecurity");
                return errorMessage;
            }

            return string.Empty;
        }

        /// <summary>
        /// Stops the session before logging out. ClearLogonData logs out only when a user id is
        /// set, and the stored logoff action is not run on this path.
        /// </summary>
        public static void LogOff()
        {
            LogonSession.Instance.Stop();
            ClearLogonData();
        }

        /// <summary>
        /// The splash reuses the logon window view model, built with the publication years and
        /// given the splash image. It is created only when SplashScreenHelper judges it wanted for
        /// these arguments and this splash kind.
        /// </summary>
        public static void ShowSplashScreen(SplashScreenHelper.SplashToDisplay splashToDisplay, string[] commandLineArgs)
        {
            if (SplashScreenHelper.SplashScreenWanted(commandLineArgs, splashToDisplay))
            {
                _splashLogonWindowViewModel = LogonWindowViewModel.Create<LogonWindow>(true, ReportingResourceHelper.YearOfFirstPublication, ReportingResourceHelper.YearOfLastRevision, false);
                _splashLogonWindowViewModel.ProductLogo = SplashScreenHelper.GetSplashScreenImage(splashToDisplay);
                _splashLogonWindowViewModel.ShowView();
            }
        }

        /// <summary>
        /// Closes the splash at once on the calling thread and clears the field; no window is
        /// passed, so nothing is activated.
        /// </summary>
        public static void HideSplashScreen()
        {
            if (_splashLogonWindowViewModel != null) DoHideSplashScreen(null);
        }

        public static void HideSplashScreenOnIdle(Window window)
        {
            if (_splashLogonWindowViewModel != null)
            {
                // Posted at ApplicationIdle, so the splash closes and the window is activated only
                // after the dispatcher has run all pending work of higher priority.
                Application.Current.Dispatcher.BeginInvoke(new HideSplashScreenDelegate(DoHideSplashScreen), DispatcherPriority.ApplicationIdle, window);
            }
        }

        /// <summary>
        /// Hides the splash but keeps its view model, so RestoreSplashScreen can show it again;
        /// HideSplashScreen, by contrast, closes it and clears the field.
        /// </summary>
        public static void SuppressSplashScreen(Window window)
        {
            if (_splashLogonWindowViewModel != null)
            {
                _splashLogonWindowViewModel.HideView();
                ActivateWindow(window);
            }
        }

        public static void SuppressSplashScreenOnIdle(Window window = null)
        {
            if (_splashLogonWindowViewModel != null)
            {
                Application.Current.Dispatcher.BeginInvoke(new HideSplashScreenDelegate(DoSuppressSplashScreen), DispatcherPriority.ApplicationIdle, window);
            }
            else if (window != null && !(Application.Current.MainWindow?.IsLoaded ?? false))
            {
                // With no splash, the window is still activated on idle, but only while the main
                // window is missing or not yet loaded.
                Application.Current.Dispatcher.BeginInvoke(new HideSplashScreenDelegate(ActivateWindow), DispatcherPriority.ApplicationIdle, window);
            }
        }

        /// <summary>
        /// Does nothing after HideSplashScreen, because that clears the field.
        /// </summary>
        public static void RestoreSplashScreen()
        {
            if (_splashLogonWindowViewModel != null)
            {
                _splashLogonWindowViewModel.ShowView();
            }
        }

        public static void LogAndReportException(string applicationName, Exception exception)
        {
            // Logged before anything else, so the fatal entry exists even if the report prompt
            // fails. The cursor is reset so a busy cursor does not stay over the prompt.
            SuiteLogger.Instance.WriteFatal(ExceptionHelper.GetExceptionDescription(exception));

            if (Application.Current.MainWindow != null) Application.Current.MainWindow.Cursor = Cursors.Arrow;

            ExceptionReportGenerator reportGenerator = new SuiteExceptionReportGenerator(applicationName);
            // The prompt is owned by the window handle returned from WindowOwnerHelper.
            reportGenerator.PromptToCreateExceptionReport(WindowOwnerHelper.GetCurrentWindowHandle(), exception);
        }

        public static void EnsureDefaultUnitsAreCurrent()
        {
            UnitScheme systemDefaultUnitScheme = UnitSchemeManagerBC.GetSystemUnitScheme(DataContextBuilder.DefaultContext);
            // The scheme is replaced only when the system scheme exists and is a different object;
            // because of ReferenceEquals, an equal but separate instance still replaces it.
            if (systemDefaultUnitScheme != null && !ReferenceEquals(systemDefaultUnitScheme, UnitsAPI.Instance.CurrentUnitScheme)) UnitsAPI.Instance.CurrentUnitScheme = systemDefaultUnitScheme;
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Loads the data that both the viewer and the designer need. Some child managers get a
        /// parent-id cache before the loads that follow, and all of those caches are cleared at the
        /// end, so they exist only for the length of this bulk load.
        /// </summary>
        private static void InitializeCommonData()
        {
            if (!_initializeCommonDataDone)
            {
                List<ICacheByParentManagerBC> cachingEntityManagers = new List<ICacheByParentManagerBC>();

                ManagerBCMapper.Instance.GetManagerBC<SharedImageCategoryManagerBC, BusinessEntities.ImageLibrary.SharedImageCategory>().LoadSharedImageCategoryHierarchy();
                LoadData<BusinessEntities.ImageLibrary.SharedImage, SharedImageManagerBC>();

                LoadData<ReportingLanguage, ReportingLanguageManagerBC>();
                LoadData<ReportingUnitSet, ReportingUnitSetManagerBC>();
                LoadData<ReportingRequiredPageSize, ReportingRequiredPageSizeManagerBC>();
                LoadData<OutputLogicalPrinter, OutputLogicalPrinterManagerBC>();
                LoadData<OutputPrinterMapping, OutputPrinterMappingManagerBC>();
                LoadData<OutputLogicalProgram, OutputLogicalProgramManagerBC>();
                LoadData<OutputProgramMapping, OutputProgramMappingManagerBC>();
                CreateChildCache<DeliveryDefinition, DeliveryDefinitionManagerBC>(cachingEntityManagers);

                LoadData<ReportDefinition, ReportDefinitionManagerBC>();
                CreateChildCache<ReportDefinitionCategoryRelation, ReportDefinitionCategoryRelationManagerBC>(cachingEntityManagers);
                LoadData<ReportDefinitionCategory, ReportDefinitionCategoryManagerBC>();

                CreateChildCache<OutputReport, OutputReportManagerBC>(cachingEntityManagers);
                LoadData<OutputScheme, OutputSchemeManagerBC>();
                CreateChildCache<SchemeCategoryRelation, SchemeCategoryRelationManagerBC>(cachingEntityManagers);
                LoadData<SchemeCategory, SchemeCategoryManagerBC>();
                CreateChildCache<OutputTask, OutputTaskManagerBC>(cachingEntityManagers);

                LoadData<ReportingOutputTaskGallery, ReportingOutputTaskGalleryManagerBC>();

                CheckUnitsSets();

                // Clears only the caches that CreateChildCache built above.
                foreach (ICacheByParentManagerBC cachingEntityManager in cachingEntityManagers) cachingEntityManager.ClearParentIdToEntityCache();

                _initializeCommonDataDone = true;
            }
        }

        /// <summary>
        /// Calls GetAllItems on the mapped manager and discards the result, so the call is made
        /// only for its effect on that manager.
        /// </summary>
        private static void LoadData<TEntity,TManagerBC>() where TEntity : BaseEntity where TManagerBC : RootEntityManagerBC<TEntity,TManagerBC>, new()
        {
            ManagerBCMapper.Instance.GetManagerBC<TManagerBC, TEntity>().GetAllItems();
        }

        /// <summary>
        /// Builds the manager's parent-id cache and adds the manager to the list, so
        /// InitializeCommonData can clear that cache after loading.
        /// </summary>
        private static void CreateChildCache<TEntity,TManagerBC>(List<ICacheByParentManagerBC> cachingEntityManagers) where TEntity : BaseEntity where TManagerBC : BaseManagerBC<TEntity,TManagerBC>,ICacheByParentManagerBC, new()
        {
            TManagerBC cachingEntityManager = ManagerBCMapper.Instance.GetManagerBC<TManagerBC, TEntity>();
            cachingEntityManager.CreateParentIdToEntityCache();
            cachingEntityManagers.Add(cachingEntityManager);
        }

        /// <summary>
        /// Makes sure a units-set record exists, with the expected resource keys, for the three
        /// fixed ids and for every converter that UnitsManager reports.
        /// </summary>
        private static void CheckUnitsSets()
        {
            CheckUnitsSet(ReportingUnitSetBC.DefaultId, "SelectionLists_Default", "SelectionListsDescription_UnitsConverter_Default");
            CheckUnitsSet(ReportingUnitSetBC.InheritId, "SelectionLists_Inherit", "SelectionListsDescription_UnitsConverter_Inherit");
            CheckUnitsSet(ReportingUnitSetBC.ContextSpecificId, "SelectionLists_Context", "SelectionListsDescription_UnitsConverter_Context");
            foreach (IUnitsConverter unitsConverter in UnitsManager.GetImplementedUnitsConverters())
            {
                CheckUnitsSet(unitsConverter.UnitsSetId, unitsConverter.UnitsSetDisplayNameKey, unitsConverter.UnitsSetDescriptionKey);
            }
        }

        /// <summary>
        /// For example, a stored Default set whose DisplayNameKey differs from
        /// "SelectionLists_Default" is cloned, given both expected keys and updated. A missing id
        /// is inserted as a new set. A set whose keys already match by ordinal comparison is left
        /// unchanged.
        /// </summary>
        private static void CheckUnitsSet(Guid unitsSetId, string displayNameKey, string descriptionKey)
        {
            ReportingUnitSetManagerBC reportingUnitSetManagerBC =
                ManagerBCMapper.Instance.GetManagerBC<ReportingUnitSetManagerBC, ReportingUnitSet>();
            ReportingUnitSet unitsSet = reportingUnitSetManagerBC.Get(unitsSetId);

            if (unitsSet != null)
            {
                if (string.CompareOrdinal(unitsSet.DescriptionKey, descriptionKey) != 0 || string.CompareOrdinal(unitsSet.DisplayNameKey, displayNameKey) != 0)
                {
                    // The stored set is cloned rather than edited in place, and Update receives
                    // the clone.
                    ReportingUnitSet updatedSet = unitsSet.Clone() as ReportingUnitSet;
                    updatedSet.DisplayNameKey = displayNameKey;
                    updatedSet.DescriptionKey = descriptionKey;
                    reportingUnitSetManagerBC.Update(updatedSet);
                }
            }
            else
            {
                ReportingUnitSet reportingUnitSet = new ReportingUnitSet(unitsSetId, displayNameKey,
                    descriptionKey, null, true, true);
                reportingUnitSetManagerBC.Insert(reportingUnitSet);
            }
        }

        /// <summary>
        /// Loads the view assembly by file name from the folder of the calling assembly, then
        /// merges its legacy theme into the given application's resources.
        /// </summary>
        public static void InitializeObsoleteFusionInfrastructureResources(Application app)
        {
            string dirPath = Path.GetDirectoryName(Assembly.GetCallingAssembly().Location);
            string assemblyName = string.Format("{0}.dll", SIReportingHelper.FixupAssemblyName("LormeNix.Reporting.View"));
            Assembly coreAssembly = Assembly.LoadFrom(Path.Combine(dirPath, assemblyName));
            MergeResourceDictionary(app, coreAssembly, "Themes/LegacyInfrastructure.xaml");
        }

        private static void MergeResourceDictionary(Application app, Assembly assembly, string dictionaryPath)
        {
            // The pack URI takes the short assembly name, in the form
            // "/Name;component/Themes/LegacyInfrastructure.xaml".
            ResourceDictionary rd = (ResourceDictionary)Application.LoadComponent(new Uri(string.Format("/{0};component/{1}", assembly.GetName().Name, dictionaryPath), UriKind.Relative));
            app.Resources.MergedDictionaries.Add(rd);
        }


        #region Session Event

        /// <summary>
        /// Idle notifications are ignored. Any other event stops the session, shows a message if
        /// the session was killed, and runs the stored logoff action before logging out, so the
        /// action runs while the user is still logged in.
        /// </summary>
        private static void OnSessionEvent(object sender, SessionEventArgs args)
        {
            if (args.IsIdle) return;

            LogonSession.Instance.Stop();
            if (args.IsKilled) MessageBox.Show(Resource.Security_LogonSession_Killed);

            if (_logoffAction != null) _logoffAction();
            ClearLogonData();
        }

        /// <summary>
        /// Logs out only when a user is logged in, so a second call does nothing. The user identity
        /// is kept when the last database check failed.
        /// </summary>
        private static void ClearLogonData()
        {
            if (LogonAPI.Instance.CurrentlyLoggedInUserId != Guid.Empty)
            {
                LogonAPI.Instance.Logout();
                if (!_databaseVersionCheckFailed) SecurityAPI.Instance.RemoveUserIdentity();
            }
        }

        #endregion

        #region Implementation - Splash Screen

        /// <summary>
        /// DoHideSplashScreen, DoSuppressSplashScreen and ActivateWindow all match this signature,
        /// so each can be posted through Dispatcher.BeginInvoke with a window argument.
        /// </summary>
        private delegate void HideSplashScreenDelegate(Window window);

        private static void DoHideSplashScreen(Window window)
        {
            if (_splashLogonWindowViewModel != null)
            {
                _splashLogonWindowViewModel.CloseView();
                _splashLogonWindowViewModel = null;
                ActivateWindow(window);
            }
        }

        private static void DoSuppressSplashScreen(Window window)
        {
            if (_splashLogonWindowViewModel != null)
            {
                _splashLogonWindowViewModel.HideView();
                ActivateWindow(window);
            }
        }

        private static void ActivateWindow(Window window)
        {
            if (window != null)
            {
                // Posted at Input priority on the window's own dispatcher. Any exception from
                // Activate is swallowed, so a window that cannot be activated does not stop the
                // caller.
                window.Dispatcher.BeginInvoke(DispatcherPriority.Input, new Action(() =>
                                            {
                                                try
                                                {
                                                    window.Activate();
                                                }
                                                catch
                                                {
                                                    // ignored
                                                }
                                            }));
            }
        }

        #endregion

        #endregion

        #region Implementation Fields

        /// <summary>
        /// Set by LogOn and run only by OnSessionEvent.
        /// </summary>
        private static Action _logoffAction;

        /// <summary>
        /// Stays false until IsDatabaseVersionOk reports a failure; after that, ClearLogonData
        /// keeps the user identity.
        /// </summary>
        private static bool _databaseVersionCheckFailed;

        /// <summary>
        /// One flag per guarded step; each is set only after its step completes and is never reset.
        /// </summary>
        private static bool _initializeBusinessManagersDone;
        private static bool _initializeInfrastructureDone;
        private static bool _initializeValidationDone;
        private static bool _initializeCommonResourcesDone;
        private static bool _initializeReportEngineDone;
        private static bool _initializeDataForViewerDone;
        private static bool _initializeDataForDesignerDone;
        private static bool _loadAllReportTemplatesDone;
        private static bool _initializeSecurityDone;
        private static bool _initializeCommonDataDone;

        /// <summary>
        /// Non-null while a splash exists, whether shown or hidden; only DoHideSplashScreen clears
        /// it.
        /// </summary>
        private static LogonWindowViewModel _splashLogonWindowViewModel;
        #endregion
    }
}
