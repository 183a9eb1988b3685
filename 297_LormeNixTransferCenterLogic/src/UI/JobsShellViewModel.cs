using LormeNix.Foundation.UI;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.UI.Transitions;
using LormeNix.TransferCenter.SharedTypes;
using Prism.Commands;
using Prism.Events;
using Prism.Regions;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Input;
using System.Linq;
using Unity;
using Unity;
using Unity.Resolution;
using LormeNix.TransferCenter.Logic;

namespace LormeNix.TransferCenter.Logic.UI {
	/// <summary>
	/// The view model for the TransferCenterJobsShell Control
	/// </summary>
	internal sealed class JobsShellViewModel : EmptyViewModel {
		#region Fields
		#region Static Fields
		/// <summary>
		/// The constant set of views that back this shell.
		/// </summary>
		private static readonly IEnumerable<Type> _subViews = new[] { typeof(SendJobsView), typeof(SearchJobsView) };
		#endregion
		private readonly LinkGateway _linkGateway;
		private readonly TransferCenterController _controller;
		private readonly Guid _shellId;
		private readonly ICommand _showConfigurationSettingsCommand;
		private readonly IRegion _mainRegion;
		/// <summary>
		/// This is set through Set, so binding sees the change and the tab control selects the
		/// view.
		/// </summary>
		private object _currentTab;
		#endregion
		#region Constructors
		/// <summary>
		/// Creates and initializes a <see cref="JobsShellViewModel"/>.
		/// </summary>
		/// <param name="container"><see cref="IUnityContainer"/> instance.</param>
		/// <param name="linkGateway"><see cref="LinkGateway"/> instance.</param>
		/// <param name="regionManager"><see cref="IRegionManager"/> instance.</param>
		/// <param name="controller"><see cref="TransferCenterController"/> instance.</param>
		/// <param name="shellId">GUID that identifies the parent shell that this view is attached to.</param>
		/// <exception cref="ArgumentNullException"><paramref name="container"/> or <paramref name="regionManager"/> is null.</exception>
		public JobsShellViewModel(IUnityContainer container, LinkGateway linkGateway, IRegionManager regionManager, TransferCenterController controller, Guid shellId) {
	var config = container.Resolve<Configuration>();
            if (container == null) {
                throw new ArgumentNullException("container");
            }

            if (regionManager == null) {
                throw new ArgumentNullException("regionManager");
            }

			// The gateway and controller must not be null. The shell id is stored as given and
			// passed to every sub view.
			_linkGateway = linkGateway ?? throw new ArgumentNullException("linkGateway");
	        _controller = controller ?? throw new ArgumentNullException("controller");
            _shellId = shellId;

            /* Add main content */
            _mainRegion = regionManager.Regions[MainWorkingRegion];

            /* Add sub views */
            foreach (Type subViewType in _subViews) {
                // The send view is left out when the display name of the first configured product
                // contains "SearchOnly", so such a product shows only the search tab. The search
                // view is always added.
                if (!(subViewType.Name == "SendJobsView" && config.GetProducts().FirstOrDefault()?.DisplayName.Contains("SearchOnly") == true)) {
                    // Each sub view gets this shell's id through the constructor parameter named
                    // "shellId", so the name must match that parameter in both views.
                    FrameworkElement view = container.Resolve(subViewType, new ParameterOverride("shellId", _shellId)) as FrameworkElement;
                    _mainRegion.Add(view);
                }
            }

            /* Commands */
            _showConfigurationSettingsCommand = new DelegateCommand(OnOpenConfigurationSettings);

            /* Subscriptions */
            _controller.Subscribe<PubSubEvent<SearchJobEventArgs>, SearchJobEventArgs>(
                (SearchJobEventArgs e) => {
                    // A search published through the controller switches this shell to the search
                    // tab and runs the query there. If the search view is not in the region, the
                    // event does nothing. If it has no view model, the tab still switches but no
                    // search runs.
                    SearchJobsView searchJob = _mainRegion.Views.OfType<SearchJobsView>().FirstOrDefault();
                    if (searchJob != null) {
                        CurrentTab = searchJob;
                        if (searchJob.ViewModel != null) {
                            searchJob.ViewModel.CustomSearch(e.Query);
                        }
                    }
                });

        }
        #endregion
        #region Properties
        #region Public
        /// <summary>
        /// Gets the user name to display on the shell.
        /// </summary>
        public string UserName { get { return TransferCenterUI.Instance.UserOptions.Name; } }
        /// <summary>
        /// Gets the maintenance message to display on the shell.
        /// </summary>
        public string SystemMaintenanceMessage { get { return TransferCenterUI.Instance.SystemMaintenanceMessage; } }
        /// <summary>
        /// Gets the region name for the sub views.
        /// </summary>
        public static string MainWorkingRegion { get { return "TransferCenterJobsShellMainWorkingRegion"; } }
        /// <summary>
        /// Gets a command to open the configuration settings.
        /// </summary>
        public ICommand ShowConfigurationSettingsCommand { get { return _showConfigurationSettingsCommand; } }
        /// <summary>
        /// Gets the current view.
        /// </summary>
        public object CurrentTab { get => _currentTab; set => Set(ref _currentTab, value); }
        #endregion
        #endregion
        #region "Methods"
        /// <summary>
        /// Implementation that handles opening the configuration settings.
        /// </summary>
        private void OnOpenConfigurationSettings() {
            // Settings are not opened here. A view switch to ConfigurationShell is published for
            // this shell id with a rightward flip, and whatever handles SwitchViewEventArgs
            // performs it.
            _controller.Publish<PubSubEvent<SwitchViewEventArgs>, SwitchViewEventArgs>(new SwitchViewEventArgs(typeof(ConfigurationShell), _shellId, new FlipTransition() { Direction = SlideDirection.LeftToRight }));
        }
        #endregion
    }
}
