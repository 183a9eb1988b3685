using LormeNix.Admin.UI.Validation;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Infrastructure.UI.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using IAdministrationResource = LormeNix.Administration.Resources.Resource;

namespace LormeNix.Admin.UI.FacilityConfig.Scheduling
{
	/// <summary>
	/// Defines the view model for the production sort configuration.
	/// </summary>
	public class ProductionSortConfigurationViewModel : SavableBaseViewModel, ISyncOnDemand, IAdminLockable
	{
		#region Fields

		/// <summary>
		/// Holds a reference to the admin controller.
		/// </summary>
		private readonly IAdminController _controller;

		/// <summary>
		/// Holds a reference to the <see cref="Services.ProductionService"/> object.
		/// </summary>
		private readonly Services.ProductionService _productionService;

		/// <summary>
		/// Holds a reference to the <see cref="IProductionSortProvider"/> object.
		/// </summary>
		private readonly Integration.Production.IProductionSortProvider _sortProvider;

		/// <summary>
		/// Holds a reference to the <seealso cref="System.Windows.Input.ICommand"/> that 
		/// opens the sort configuration dialog.
		/// </summary>
		private readonly System.Windows.Input.ICommand _openSortConfigurationDialogCommand;

		/// <summary>
		/// Holds the sort configuration dialog for <see cref="SortConfigurationDialogs"/>
		/// </summary>
		private List<IdValuePair> _sortConfigurationDialogs;

		/// <summary>
		/// Holds the indication if the production sorting content is available. 
		/// If it is not, the production gades will be disabled.
		/// </summary>
		private readonly bool _isContentAvailable;

		/// <summary>
		/// Holds the locking information for the production sort configuration section.
		/// </summary>
		private readonly AdminLockingInfo _lockingInfo;

		/// <summary>
		/// Holds a reference to the original facility in the admin controller.
		/// </summary>
		private readonly Administration.BusinessEntities.BusinessOrganizationConfiguration.Facility _originalFacility;

		/// <summary>
		/// The local copy with all changes.
		/// </summary>
		private readonly Administration.BusinessEntities.BusinessOrganizationConfiguration.Facility _facility;

        /// <summary>
        /// The special identifier for the production scheduling tracking point configuration
        /// </summary>
        private static readonly Guid _productionFileDeliveryTrackingPointConfigurationId = new Guid("D591CAE3-1640-48BD-9403-EDE083256C03");

        #endregion Fields

        #region Properties

        /// <summary>
        /// Gets the locking information for the admin lockable section.
        /// </summary>
        public AdminLockingInfo LockingInfo
		{
			get { return _lockingInfo; }
		}

		/// <summary>
		/// Gets the model display name
		/// </summary>
		public string ModelDisplayName
		{
			get { return IAdministrationResource.SortConfiguration_ModelDisplayName; }
		}

		/// <summary>
		/// Gets a reference to the <seealso cref="System.Windows.Input.ICommand"/> that that opens
		/// the sort configuration dialog.
		/// </summary>
		public System.Windows.Input.ICommand OpenSortConfigurationDialogCommand
		{
			get { return _openSortConfigurationDialogCommand; }
		}

		/// <summary>
		/// Gets the sort configuration dialogs.
		/// </summary>
		/// <remarks>
		/// The keys are the unique identifiers for the dialogs so they could be passed back to the IProductionSortProvider to open the relevant dialog.
		/// The values are the friendly names for the sort configuration dialogs.
		/// </remarks>
		public IEnumerable<IdValuePair> SortConfigurationDialogs
		{
			get { return _sortConfigurationDialogs; }
		}

		/// <summary>
		/// Gets a value indicating whether this instance is content available.
		/// </summary>
		public bool IsContentAvailable
		{
			get { return _isContentAvailable; }
		}

		/// <summary>
        /// Gets the facility holding all the sorting configurations.
        /// </summary>
        public Administration.BusinessEntities.BusinessOrganizationConfiguration.Facility Facility
        {
            get { return _facility; }
        }

		#endregion Properties

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="ProductionSortConfigurationViewModel"/> class.
		/// </summary>
		/// <param name="controller">Holds a reference to the admin controller.</param>
		/// <param name="productionService">Holds a reference to the <see cref="Admin.UI.Services.ProductionService"/></param>
		/// <param name="dependencies">Holds a reference to the <see cref="SavableBaseViewModel"/></param>
		public ProductionSortConfigurationViewModel(IAdminController controller, Services.ProductionService productionService, SavableViewModelDependencies dependencies)
			: base(dependencies)
		{
			_controller = controller;
			_productionService = productionService;
			// The command takes a nullable Guid because the bound selection may be empty; a null
			// parameter is ignored by the handler.
			_openSortConfigurationDialogCommand = new Prism.Commands.DelegateCommand<Guid?>(OnOpenSortConfigurationDialog);

            // Get the sort provider
			_sortProvider = Services.ProductionService.GetProductionSortProvider();
			// A missing sort provider leaves the dialog list null rather than empty, so bindings
			// to SortConfigurationDialogs must tolerate null, and IsContentAvailable is false.
			if (_sortProvider != null)
            {
                // Add the provider's configuration dialogs
                _sortConfigurationDialogs = new List<IdValuePair>(_sortProvider.GetSortConfigurationDialogs());

                // Add the production file delivery tracking point configurations
                _sortConfigurationDialogs.Add(new IdValuePair(_productionFileDeliveryTrackingPointConfigurationId, IAdministrationResource.SortConfiguration_ProductionFileDeliveryTrackingPointConfiguration));
            }

            // Content availability depends only on whether a sort provider exists; the tracking
            // point entry is never offered without one.
            _isContentAvailable = _sortProvider != null;

			// The cast yields null when the current organization is not a Facility, and the Clone
			// call below would then throw.
			_originalFacility = _controller.CurrentOrganization as Administration.BusinessEntities.BusinessOrganizationConfiguration.Facility;
			// Edits go to this clone so the controller's facility stays unchanged until the
			// changes are saved.
			_facility = _originalFacility.Clone() as Administration.BusinessEntities.BusinessOrganizationConfiguration.Facility;
			// Locking is keyed on the cloned facility, the same object that Refresh passes to the
			// controller.
			_lockingInfo = new AdminLockingInfo(AdminLockingInfo.ProductionSortConfigurationLockingId, _facility);
		}

		#endregion Constructors

		#region Methods

		/// <summary>
		/// Refreshes the production sort configuration information.
		/// </summary>
		public void Refresh()
		{
			// The facility is wrapped in a list because RefreshModels takes a collection of lazily
			// loaded models.
			List<Infrastructure.Entity.BaseEntity> lazyLoadedFacilityModels = new List<Infrastructure.Entity.BaseEntity>() { Facility };
			_controller.RefreshModels(lazyLoadedFacilityModels, this);
		}

		/// <summary>
		/// Handles the event when the open sort configuration dialog was clicked.
		/// </summary>
		/// <param name="parameter">The parameter.</param>
		private void OnOpenSortConfigurationDialog(Guid? parameter)
		{
			// Without a provider no dialog may open, including the tracking point dialog, which
			// does not itself use the provider.
			if (!parameter.HasValue || _sortProvider == null) 
				return;

			// Handle the production file delivery tracking point configurations, which are stored and managed using a different configuration
            if (parameter.Value == _productionFileDeliveryTrackingPointConfigurationId)
            {
                _productionService.ShowConfigureProductionFileDeliveryTrackingPointsDialog();
            }
            else
            {
                // Any identifier other than the tracking point one is passed on to the provider
                // together with the facility id.
                _sortProvider.DisplaySortConfigurationDialog(parameter.Value, _facility.Id);
            }
		}

		#endregion Methods

		#region ISyncOnDemand

		/// <summary>
		/// Gets the entity types supported for on demand synchronization.
		/// </summary>
		/// <value>The entity types supported for on demand synchronization.</value>
		public Type[] EntityTypes
		{
			get
			{
				// A new array is built on each read, so callers may modify the result without
				// affecting later reads.
				var types = new List<Type>();
				types.Add(typeof(Administration.BusinessEntities.BusinessOrganizationConfiguration.Facility));
				types.Add(typeof(Administration.BusinessEntities.TrackingPoints.ProductionScheduleTrackingPoint));
				return types.ToArray();
			}
		}

		public bool InclusiveIndication
		{
			get
			{
				// Always true for this view model.
				return true;
			}
		}

		#endregion ISyncOnDemand
	}
}
