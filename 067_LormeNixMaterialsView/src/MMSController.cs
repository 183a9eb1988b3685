/*
 * Connects the materials views to the shared data handle, the event aggregator and the Unity
 * container. The static constructor makes sure the data handle has an organization selected before
 * any member is used. Each instance starts with the root organization as its context and swaps it
 * through SetContextOrganization when the organization changes. Run wires standalone navigation
 * into the shell's regions and starts change detection. Publish, Subscribe and Unsubscribe are
 * typed wrappers over the aggregator's events, and CommitChanges pushes pending edits through the
 * data handle.
 */
using System;
using System.Collections;
using System.Windows;

using Prism.Events;
using Prism.Regions;
using Unity;
using Unity.Resolution;

using ActiproSoftware.Windows.Controls.Ribbon;

using LormeNix.Foundation.UI.Events;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.Common.UI.Events;
using LormeNix.Common.UI.Navigation;
using LormeNix.Common.UI.Utility;
using LormeNix.Common.UI.View;
using LormeNix.Configuration;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.UI.Shell;
using LormeNix.Materials.ModelAccess;
using LormeNix.Materials.API;
using LormeNix.Materials.View.Navigation;
using LormeNix.Common;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Materials.View
{
    /// <summary>
    /// Class provides singleton access to data handle activities.
    /// </summary>
    public class MMSController
    {
        #region Constants
        
        private const string ConnectStringFormat = "Data Source = {0}; Initial Catalog = {1}; " +
                                                   "Connect Timeout = 45; User Id= <db-user>; Password= <db-password>";

        private static string _connectString;
        #endregion

        #region Properties

        /// <summary>
        /// Reads through to MaterialApi.Instance on every access, so it returns whichever data
        /// handle the API holds at that moment rather than a cached copy.
        /// </summary>
        public static DataHandle DataHandle
        {
            get { return _dataHandle; }
        }

        /// <summary>
        /// Starts as the root organization set in the constructor and changes only through
        /// SetContextOrganization, which keeps the previous value when the lookup fails.
        /// </summary>
        public IOrganization Organization
        {
            get { return _organization; }
        }

        /// <summary>
        /// One table per instance; because MMSModule registers this class as a container singleton,
        /// everything resolving the controller shares the same table.
        /// </summary>
        public Hashtable Session
        {
            get { return _session; }
        }

        #endregion

        #region Constructors and Deconstructors

        /// <summary>
        /// Runs once before the type is first used. When no block is selected yet, it selects the
        /// root organization so later users of DataHandle have a context. A missing root throws,
        /// and because the throw comes from a static constructor, callers see it wrapped in a
        /// TypeInitializationException.
        /// </summary>
        static MMSController()
        {
            _connectString = ConfigLibrary.GetCurrentConfigurationData(Keys.DBDefault);

            if (DataHandle.SelectedBlockHandle == null)
            {
                var handle = DataHandle.GetRootOrganization();
                if (handle == null)
                {
                    throw new NotSupportedException("Cannot locate a Root Orgainization in the database.");
                }

                BusinessHandle selectedBusinessHandle;
                FacilityHandle selectedFacilityHandle;
                BlockHandle selectedBlockHandle;
                // Only the side effect of selecting the organization is wanted here; the returned
                // flag and the business, facility and block handles are discarded.
                DataHandle.SelectOrganization(handle.Id, out selectedBusinessHandle, out selectedFacilityHandle, out selectedBlockHandle);
            }
        }
        
        public MMSController(IUnityContainer container, 
                             IRegionManager regionManager,
                             IEventAggregator eventAggregator)
        {
            _container = container;
            _regionManager = regionManager;
            _eventAggregator = eventAggregator;
            // The context starts at the root organization fetched from the organization manager;
            // it is not read back from the data handle.
            _organization = ManagerBCMapper.Instance.GetManagerBC<OrganizationManagerBC, Organization>().GetRootOrganization();
        }

        #endregion
        #region Public Methods

        public IShellView GetShell(Guid shellId)
        {
            IShellView shell = ShellManager.GetShellById(shellId);
            // Returns the shell only when its name matches the configured MMS shell name; any
            // other shell yields null, which MMSPresentationManager checks before doing
            // shell-specific work.
            if (shell.ShellName.CompareTo(MaterialManagementUIHelpers.Constants["MMSShellName"]) == 0)
            {
                return shell;
            }
            return null;
        }

        public static void CommitChanges()
        {
            var dataHandle = MaterialApi.Instance.DataHandle;
            try
            {
                dataHandle.Commit();
            }
            catch (Exception ex)
            {
                // we don't display any message through this, mainly process the exception.
                ExceptionHelper.Instance.ProcessException(ex);
                // The bare throw rethrows the same exception with its stack trace after it has
                // been processed, so the caller still sees the failed commit.
                throw;
            }
        }

        public void Publish<TEvent, TEventArgs>(TEventArgs args) where TEvent : PubSubEvent<TEventArgs>, new()
                                                                 where TEventArgs : System.EventArgs
        {
            _eventAggregator.GetEvent<TEvent>().Publish(args);
        }


        public SubscriptionToken Subscribe<TEvent, TEventArgs>(Action<TEventArgs> action, Predicate<TEventArgs> filter) where TEvent : PubSubEvent<TEventArgs>, new()
        {
            // Handlers always run on the UI thread, and the aggregator holds them only weakly
            // because keepSubscriberReferenceAlive is false, so the subscriber must stay
            // referenced elsewhere. The filter is evaluated before the action on each publication.
            return _eventAggregator.GetEvent<TEvent>().Subscribe(action, ThreadOption.UIThread, false, filter);
        }

        public void Unsubscribe<TEvent, TEventArgs>(SubscriptionToken token) where TEvent : PubSubEvent<TEventArgs>, new()
        {
            _eventAggregator.GetEvent<TEvent>().Unsubscribe(token);
        }

        #endregion

        #region Public Methods
        
        public void Run(IRegionManager regionManager, Guid shellId)
        {
            IShellView shell = ShellManager.GetShellById(shellId);

            // Standalone navigation is built only for the MMS shell, while the change detection
            // below is set up for every shell passed in.
            if (shell.ShellName.CompareTo(MaterialManagementUIHelpers.Constants["MMSShellName"]) == 0)
            {
                InitStandaloneNavigation(regionManager, shellId);
            }

            // Register the Shell to handle ChangeDetector for Any active ViewModel implementing IChangeable.
            _container.Resolve<ChangeDetector>().Initialize(shell as UIElement, false);
        }
    
        #endregion

        #region Session attribute

        private readonly Hashtable _session = new Hashtable();

        #endregion

        #region Navigation configuration.

        private void InitStandaloneNavigation (IRegionManager regionManager, Guid shellId)
        {
            var region = regionManager.Regions["OrganizationTreeRegion"];
            // The override fills the view's shellId constructor parameter with this shell's id.
            var organizationNavigation = _container.Resolve<OrganizationNavigation>(
                new ParameterOverride("shellId", shellId));
            organizationNavigation.ViewModel.Initialize(Helper.RootOrganization as Organization);
            region.Add(organizationNavigation);
            region.Activate(organizationNavigation);

            // MMSModule.OnInitialized sets HasSingleCostingBlock before it calls Run, so with
            // exactly one costing block the business structure panel is left out.
            if (!MMSPresentationManager.HasSingleCostingBlock)
            {
                var businessLevel = regionManager.Regions["BusinessStructureRegion"];
                var structure = _container.Resolve<BusinessStructure>(
                    new ParameterOverride("shellId", shellId));
                structure.ViewModel.Initialize(Helper.RootOrganization.Id);
                businessLevel.Add(structure);
                businessLevel.Activate(structure);
            }
        }

        internal void SetContextOrganization(IOrganization org)
        {
            if (org == null)
            {
                return;
            }

            // The field is assigned only after the lookup succeeds, so if SelectOrganization fails,
            // Organization keeps pointing to the previous organization.

            // As standalone, Organization drive the BlockHandle.
            BusinessHandle selectedBusinessHandle;
            FacilityHandle selectedFacilityHandle;
            BlockHandle selectedBlockHandle;
            // The out handles are not used; only the success flag decides between throwing and
            // updating the context.
            if (!DataHandle.SelectOrganization(org.Id, out selectedBusinessHandle, out selectedFacilityHandle, out selectedBlockHandle))
            {
                // This string is passed as the message of ArgumentOutOfRangeException.
                throw new ArgumentOutOfRangeException("org", string.Format("Organizataion {0} not found.", org.Name));
            }

            _organization = org;
        }

        #endregion

        #region ModelAccess wrapper

        private static DataHandle _dataHandle
        {
            get
            {
                return MaterialApi.Instance.DataHandle;
            }
        }

        #endregion

        #region Private Field

        private IOrganization _organization;
        private readonly IUnityContainer _container;
        private readonly IRegionManager _regionManager;
        private readonly IEventAggregator _eventAggregator;

        #endregion
    }
}
