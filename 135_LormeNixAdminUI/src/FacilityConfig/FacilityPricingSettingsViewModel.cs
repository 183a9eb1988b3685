/*
 * Backs an admin screen for editing a facility's pricing settings: tax, discount and markup rate
 * groups, rounding and wastage schemes, and the labor and material cost schemes linked to the
 * facility. The screen edits a clone of the controller's current organization. OriginalFacility
 * holds the saved state: Refresh reloads it from the entity cache and rebuilds the lookup lists,
 * DiscardChanges deep-copies it back over the working clone, and PostSave takes a new snapshot
 * after a successful save. Labor and material scheme rows live in observable collections wrapped
 * by ListCollectionViews. The add, delete and default-check commands change the facility, then
 * rebuild or trim those collections and set HasChanges.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using LormeNix.Admin.UI.Services;
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.BusinessManagers.OperationsCostsManagement;
using Prism.Commands;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.UI.Interfaces;
using LormeNix.Materials.API;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess;
using LormeNix.Infrastructure.Entity;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Utilities;
using LormeNix.Common.UI.FeatureSuppression;
using LormeNix.Common.BusinessEntities.FeatureSuppression;
using Facility = LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration.Facility;

namespace LormeNix.Admin.UI.FacilityConfig
{
	/// <summary>
	/// Exposes EntityTypes and InclusiveIndication for ISyncOnDemand and LockingInfo for
	/// IAdminLockable. The lock is keyed by the facility-edit locking id together with the working
	/// facility.
	/// </summary>
	public class FacilityPricingSettingsViewModel : SavableBaseViewModel, ISyncOnDemand, IAdminLockable
	{
		private readonly AdminLockingInfo _lockingInfo;
		private readonly IAdminController _controller;
		private readonly MaterialsLaborCostingConfigurationService _materialsLaborCostingConfigService;
		private readonly BusinessOrganizationConfigurationService _businessOrganizationConfigurationService;
		private readonly MaterialService _materialService;

		/// <summary>
		/// The three scheme lists hold Id/name pairs. InitializeRoundingWastageSchemeDefaults fills
		/// them, and the drop-down-opened commands hand them to the material service for
		/// refreshing. The views built over them sort by name.
		/// </summary>
		private readonly ObservableCollection<IdValuePair> _lengthRoundingWastageSchemes = new ObservableCollection<IdValuePair>();
		private readonly ObservableCollection<IdValuePair> _quantityRoundingWastageSchemes = new ObservableCollection<IdValuePair>();
		private readonly ObservableCollection<IdValuePair> _costWastageSchemes = new ObservableCollection<IdValuePair>();
		/// <summary>
		/// Rows are the facility's own LaborCostSchemeFacility objects, so a change made in the
		/// grid, such as to IsDefault, lands on the working facility.
		/// </summary>
		private readonly ObservableCollection<LaborCostSchemeFacility> _laborCostSchemeFacilities = new ObservableCollection<LaborCostSchemeFacility>();
		/// <summary>
		/// Each row wraps one of the facility's MaterialCostCategoryFacility entries together with
		/// the effective dates of its matching cost scheme. Entries with no matching scheme get no
		/// row.
		/// </summary>
		private readonly ObservableCollection<MaterialCostCategoryFacilityModel> _materialCostCategoryFacilities = new ObservableCollection<MaterialCostCategoryFacilityModel>();
		private readonly DelegateCommand _addLaborCostSchemeCommand;
		private readonly DelegateCommand _addMaterialCostSchemeCommand;
		private readonly DelegateCommand<LaborCostSchemeFacility> _checkLaborCostSchemeCommand;
		private readonly DelegateCommand<MaterialCostCategoryFacility> _checkMaterialCostSchemeCommand;
		private readonly DelegateCommand<Guid?> _lengthRoundingWastageDropDownOpenedCommand;
		private readonly DelegateCommand<Guid?> _quantityRoundingWastageDropDownOpenedCommand;
		private readonly DelegateCommand<Guid?> _costWastageDropDownOpenedCommand;
		private readonly DelegateCommand<System.Collections.IList> _deleteLaborCostSchemeCommand;
		private readonly DelegateCommand<System.Collections.IList> _deleteMaterialCostSchemeCommand;
		private readonly ListCollectionView _laborCostSchemeFacilityView;
		private readonly ListCollectionView _materialCostCategoryFacilityView;
		/// <summary>
		/// Working copy, cloned from the controller's current organization in the constructor and
		/// returned by GetModel. It is readonly, so restoring copies into this same object instead
		/// of replacing it.
		/// </summary>
		private readonly Facility _facility;
		private readonly ListCollectionView _quantityRoundingWastageSchemesListView;
		private readonly ListCollectionView _lengthRoundingWastageSchemesListView;
		private readonly ListCollectionView _costWastageSchemesListView;
		/// <summary>
		/// Both flags are computed once in the constructor. Each is true only when its feature is
		/// not suppressed above the OperationsCosts level.
		/// </summary>
		private readonly bool _displayWorkUnitRate;
		private readonly bool _displayMaterialCostSchemeType;

		private LaborCostSchemeFacilityManagerBC _laborCostSchemeFacilityManagerBC;

		/// <summary>
		/// Snapshot that DiscardChanges copies back from. Refresh sets it from the entity cache and
		/// PostSave sets it after a successful save.
		/// </summary>
		private Facility _originalFacility;
		private PricingSetting _pricingSetting;
		private ICollectionView _taxRateGroups;
		private ICollectionView _discountRateGroups;
		private ICollectionView _markUpRateGroups;

		public FacilityPricingSettingsViewModel(
			MaterialsLaborCostingConfigurationService materialsLaborCostingConfigService, IAdminController controller,
			BusinessOrganizationConfigurationService businessOrganizationConfigurationService, MaterialService materialService,
			SavableViewModelDependencies dependencies) : base(dependencies)
		{
			_controller = controller;
			_materialsLaborCostingConfigService = materialsLaborCostingConfigService;
			_businessOrganizationConfigurationService = businessOrganizationConfigurationService;
			_materialService = materialService;
			// Fetched once and used only by DeleteLaborCostScheme to unlink schemes from the
			// facility.
			_laborCostSchemeFacilityManagerBC = ManagerBCMapper.Instance.GetManagerBC<LaborCostSchemeFacilityManagerBC, LaborCostSchemeFacility>();

			_deleteMaterialCostSchemeCommand = new DelegateCommand<System.Collections.IList>(DeleteMaterialCostScheme);
			_deleteLaborCostSchemeCommand = new DelegateCommand<System.Collections.IList>(DeleteLaborCostScheme);

			// Each drop-down command gives the service the selected scheme id (null when nothing
			// is selected), the model as IRoundingAndWastageSchemeAware (null if it is not one),
			// the facility and the list to refresh. Only the list and the SchemeType differ
			// between the three commands.
			_lengthRoundingWastageDropDownOpenedCommand = new DelegateCommand<Guid?>(x => _materialService.RefreshRoundingWastageSchemes(x,
				GetModel() as IRoundingAndWastageSchemeAware, _facility, _lengthRoundingWastageSchemes, SchemeType.LengthWastage));
			_quantityRoundingWastageDropDownOpenedCommand = new DelegateCommand<Guid?>(x => _materialService.RefreshRoundingWastageSchemes(x,
				GetModel() as IRoundingAndWastageSchemeAware, _facility, _quantityRoundingWastageSchemes, SchemeType.QuantityWastage));
			_costWastageDropDownOpenedCommand = new DelegateCommand<Guid?>(x => _materialService.RefreshRoundingWastageSchemes(x,
				GetModel() as IRoundingAndWastageSchemeAware, _facility, _costWastageSchemes, SchemeType.CostWastage));

			_addLaborCostSchemeCommand = new DelegateCommand(AddLaborCostScheme);
			_addMaterialCostSchemeCommand = new DelegateCommand(AddMaterialCostScheme);

			_checkLaborCostSchemeCommand = new DelegateCommand<LaborCostSchemeFacility>(CheckLaborCostScheme);
			_checkMaterialCostSchemeCommand = new DelegateCommand<MaterialCostCategoryFacility>(CheckMaterialCostScheme);

			_laborCostSchemeFacilityView = new ListCollectionView(_laborCostSchemeFacilities);
			_materialCostCategoryFacilityView = new ListCollectionView(_materialCostCategoryFacilities);
			_lengthRoundingWastageSchemesListView = new ListCollectionView(_lengthRoundingWastageSchemes);
			// "Value" is the scheme name, because InitializeRoundingWastageSchemeDefaults builds
			// each pair from scheme.Id and scheme.Name.
			_lengthRoundingWastageSchemesListView.SortDescriptions.Add(new SortDescription("Value", ListSortDirection.Ascending));
			_quantityRoundingWastageSchemesListView = new ListCollectionView(_quantityRoundingWastageSchemes);
			_quantityRoundingWastageSchemesListView.SortDescriptions.Add(new SortDescription("Value", ListSortDirection.Ascending));
			_costWastageSchemesListView = new ListCollectionView(_costWastageSchemes);
			_costWastageSchemesListView.SortDescriptions.Add(new SortDescription("Value", ListSortDirection.Ascending));
			// Uses `as`, so _facility is null if the clone is not a Facility. The lock info on the
			// next line is built around this clone, so the clone must be taken first.
			_facility = _controller.CurrentOrganization.Clone() as Facility;
			_lockingInfo = new AdminLockingInfo(AdminLockingInfo.FacilityEditLockingId, _facility);
			// The helper reports suppression and the result is negated. The material cost scheme
			// flag is also passed to the add-material dialog.
			_displayWorkUnitRate = !new FeatureSuppressionSettingsHelper().GetIsControlSuppressedAboveLevel(null, FeatureSuppressionTypes.WorkUnitRates, FeatureSuppressionLevel.OperationsCosts);
			_displayMaterialCostSchemeType = !new FeatureSuppressionSettingsHelper().GetIsControlSuppressedAboveLevel(null, FeatureSuppressionTypes.MaterialCostSchemes, FeatureSuppressionLevel.OperationsCosts);

		}

		#region Properties

		public AdminLockingInfo LockingInfo => _lockingInfo;
		public ICommand LengthRoundingWastageDropDownOpenedCommand => _lengthRoundingWastageDropDownOpenedCommand;
		public ICommand QuantityRoundingWastageDropDownOpenedCommand => _quantityRoundingWastageDropDownOpenedCommand;
		public ICommand CostWastageDropDownOpenedCommand => _costWastageDropDownOpenedCommand;
		public ICommand AddLaborCostSchemeCommand => _addLaborCostSchemeCommand;
		public ICommand AddMaterialCostSchemeCommand => _addMaterialCostSchemeCommand;
		public ICommand DeleteMaterialCostSchemeCommand => _deleteMaterialCostSchemeCommand;
		public ICommand DeleteLaborCostSchemeCommand => _deleteLaborCostSchemeCommand;
		/// <summary>
		/// The three rate group views are reassigned by Refresh and DiscardChanges. Each comes from
		/// a manager call for this facility that includes a blank item.
		/// </summary>
		public ICollectionView DiscountRateGroups => _discountRateGroups;
		public Facility Facility => _facility;
		public ListCollectionView LaborCostSchemeFacilityView => _laborCostSchemeFacilityView;
		public ICollectionView MarkUpRateGroups => _markUpRateGroups;
		public ListCollectionView MaterialCostCategoryFacilityView => _materialCostCategoryFacilityView;
		public Facility OriginalFacility
		{
			get => _originalFacility;
			set => SetObject(ref _originalFacility, value, nameof(OriginalFacility));
		}
		public PricingSetting PricingSetting
		{
			get => _pricingSetting;
			set => SetObject(ref _pricingSetting, value, nameof(PricingSetting));
		}
		public ICommand CheckLaborCostSchemeCommand => _checkLaborCostSchemeCommand;
		public ICommand CheckMaterialCostSchemeCommand => _checkMaterialCostSchemeCommand;
		public ICollectionView TaxRateGroups => _taxRateGroups;
		public ListCollectionView LengthRoundingWastageSchemesListView => _lengthRoundingWastageSchemesListView;
		public ListCollectionView QuantityRoundingWastageSchemesListView => _quantityRoundingWastageSchemesListView;
		public ListCollectionView CostWastageSchemesListView => _costWastageSchemesListView;
		public bool DisplayWorkUnitRate => _displayWorkUnitRate;
		public bool DisplayMaterialCostSchemeType => _displayMaterialCostSchemeType;

		#endregion

		#region ISyncOnDemand

		/// <summary>
		/// Lists the entity types that concern this screen: configuration blocks, organizations,
		/// workstations and capacities, labor cost links, products, delivery costs, services,
		/// tracking points, contact details and pricing settings. A new array is built on every
		/// get.
		/// </summary>
		public Type[] EntityTypes
		{
			get
			{
				List<Type> types = new List<Type>();

				types.Add(typeof(IConfigurationBlock));
				types.Add(typeof(IOrganization));
				types.Add(typeof(LormeNix.Administration.BusinessEntities.WorkStations.WorkStation));
				types.Add(typeof(LormeNix.Administration.BusinessEntities.WorkStations.WorkStationCapacity));
				types.Add(typeof(LaborCostSchemeFacility));
				types.Add(typeof(FacilityProduct));
				types.Add(typeof(DeliveryCostToArea));
				types.Add(typeof(LormeNix.Administration.BusinessEntities.ProductServices.FacilityService));
				types.Add(typeof(LormeNix.Administration.BusinessEntities.TrackingPoints.TrackingPointFacility));
				types.Add(typeof(LormeNix.Common.BusinessEntities.ContactInformation.EmailAddress));
				types.Add(typeof(LormeNix.Common.BusinessEntities.ContactInformation.PostalAddress));
				types.Add(typeof(LormeNix.Common.BusinessEntities.ContactInformation.PhoneNumber));
				types.Add(typeof(PricingSetting));

				return types.ToArray();
			}
		}

		public bool InclusiveIndication => false;

		#endregion

		/// <summary>
		/// Restores by deep-copying the original into the existing working object. Because of this,
		/// the Facility property and anything bound to it keep pointing at the same instance. The
		/// rate groups and both scheme grids are then reloaded from the restored state.
		/// </summary>
		public override void DiscardChanges()
		{
			ManagerBCHelper.DeepCopy(_originalFacility, _facility, EntityCacheFactory.Instance.GetCache<Facility>());
			_taxRateGroups = ManagerBCMapper.Instance.GetManagerBC<TaxRateGroupManagerBC, LormeNix.Administration.BusinessEntities.OperationsCostsManagement.TaxRateGroup>().GetActiveTaxRateGroupsWithBlankItem(_facility);
			RateGroupManagerBC rateGroupManager = ManagerBCMapper.Instance.GetManagerBC<RateGroupManagerBC, LormeNix.Administration.BusinessEntities.OperationsCostsManagement.RateGroup>();
			_discountRateGroups = rateGroupManager.GetActiveDiscountGroupsWithBlankItem(_facility);
			_markUpRateGroups = rateGroupManager.GetActiveMarkupGroupsWithBlankItem(_facility);
			// Both grids hold objects from the facility's own lists, so they are rebuilt after the
			// copy to show the restored entries.
			RepopulateLaborCostSchemeFacilities();
			RepopulateMaterialCostCategoryFacilities();
			if (_facility != null)
			{
				// Assigned through the property rather than the field, so change notification
				// reaches bindings to the restored pricing setting.
				PricingSetting = _facility.PricingSetting;
			}
		}

		/// <summary>
		/// Reloads the snapshot from the cache by the working facility's id, then rebuilds the rate
		/// groups and the rounding and wastage lists. Next it asks the controller to refresh models
		/// for the facility. The grids are repopulated last, so they reflect the facility as it
		/// stands after that refresh.
		/// </summary>
		public void Refresh()
		{
			_originalFacility = EntityCacheFactory.Instance.GetCache<Facility>().GetValue(_facility.Id);
			if (_facility != null)
			{
				PricingSetting = _facility.PricingSetting;
			}
			_taxRateGroups = ManagerBCMapper.Instance.GetManagerBC<TaxRateGroupManagerBC, LormeNix.Administration.BusinessEntities.OperationsCostsManagement.TaxRateGroup>().GetActiveTaxRateGroupsWithBlankItem(_facility);
			RateGroupManagerBC rateGroupManager = ManagerBCMapper.Instance.GetManagerBC<RateGroupManagerBC, LormeNix.Administration.BusinessEntities.OperationsCostsManagement.RateGroup>();
			_discountRateGroups = rateGroupManager.GetActiveDiscountGroupsWithBlankItem(_facility);
			_markUpRateGroups = rateGroupManager.GetActiveMarkupGroupsWithBlankItem(_facility);
			InitializeRoundingWastageSchemeDefaults();
			List<BaseEntity> entities = new List<BaseEntity> { _facility };
			_controller.RefreshModels(entities, this);
			RepopulateLaborCostSchemeFacilities();
			RepopulateMaterialCostCategoryFacilities();
		}

		/// <summary>
		/// Clears each list before refilling it from the material service, so repeated Refresh
		/// calls do not add duplicate entries. Each scheme handle becomes an Id/Name pair.
		/// </summary>
		private void InitializeRoundingWastageSchemeDefaults()
		{
			_lengthRoundingWastageSchemes.Clear();
			foreach (LengthConsumptionSchemeHandle scheme in _materialService.GetLengthRoundingWastageSchemes(_facility))
			{
				_lengthRoundingWastageSchemes.Add(new IdValuePair(scheme.Id, scheme.Name));
			}

			_quantityRoundingWastageSchemes.Clear();
			foreach (QuantityConsumptionSchemeHandle scheme in _materialService.GetQuantityRoundingWastageSchemes(_facility))
			{
				_quantityRoundingWastageSchemes.Add(new IdValuePair(scheme.Id, scheme.Name));
			}

			_costWastageSchemes.Clear();
			foreach (CostConsumptionSchemeHandle scheme in _materialService.GetCostWastageSchemes(_facility))
			{
				_costWastageSchemes.Add(new IdValuePair(scheme.Id, scheme.Name));
			}
		}

		protected override object GetModel()
		{
			return _facility;
		}

		/// <summary>
		/// Only a successful save replaces the snapshot. After an error the old original stays, so
		/// DiscardChanges still goes back to the state before the save. The base handling runs
		/// after the snapshot is taken.
		/// </summary>
		protected override void PostSave(ResultInfo info)
		{
			if (!info.HasError)
			{
				OriginalFacility = _facility.Clone() as Facility;
			}

			base.PostSave(info);
		}

		/// <summary>
		/// Copies references, not entities, so editing a row edits the facility's own link.
		/// </summary>
		private void RepopulateLaborCostSchemeFacilities()
		{
			_laborCostSchemeFacilities.Clear();
			foreach (LaborCostSchemeFacility scheme in _facility.LaborCostSchemeFacilities)
			{
				_laborCostSchemeFacilities.Add(scheme);
			}
		}

		private void RepopulateMaterialCostCategoryFacilities()
		{
			if (_facility != null)
			{
				// Schemes are fetched once and then searched for each entry. For example, with
				// entries for categories A and B but only scheme A returned, only A gets a row.
				IEnumerable<MaterialCostSchemeHandle> materialCostSchemes = MaterialApi.Costs.GetMaterialCostSchemes(_facility, false);
				_materialCostCategoryFacilities.Clear();
				foreach (MaterialCostCategoryFacility materialCostCategoryFacility in _facility.MaterialCostCategoryFacilities)
				{
					MaterialCostSchemeHandle foundMaterialCostScheme = materialCostSchemes.FirstOrDefault(mcs => mcs.Id == materialCostCategoryFacility.MaterialCostCategoriesId);
					if (foundMaterialCostScheme != null)
					{
						// Effective dates are looked up once per row here and kept on the wrapper.
						MaterialCostCategoryFacilityModel currentMaterialCostCategory = new MaterialCostCategoryFacilityModel(materialCostCategoryFacility, _materialService.GetMaterialCostEffectiveDates(foundMaterialCostScheme));
						_materialCostCategoryFacilities.Add(currentMaterialCostCategory);
					}
				}
			}
		}

		/// <summary>
		/// GetValueOrDefault treats a null dialog result like false, so nothing changes. On true,
		/// the grid is rebuilt from the facility, so anything the dialog added to it shows up.
		/// </summary>
		private void AddLaborCostScheme()
		{
			if (_materialsLaborCostingConfigService.ShowAddLaborCostSchemeDialog(_facility).GetValueOrDefault())
			{
				RepopulateLaborCostSchemeFacilities();
				HasChanges = true;
			}
		}

		private void AddMaterialCostScheme()
		{
			if (_materialsLaborCostingConfigService.ShowAddMaterialCostSchemeDialog(_facility, _displayMaterialCostSchemeType).GetValueOrDefault())
			{
				RepopulateMaterialCostCategoryFacilities();
				HasChanges = true;
			}
		}

		/// <summary>
		/// Keeps at most one default. Every other row that is still default has its flag cleared,
		/// while the toggled row's own flag is left as the grid set it. For example, with A default
		/// and B just checked, A becomes false and B stays default. If the toggled row was
		/// unchecked instead, no row is default. HasChanges is set only when another row was
		/// cleared.
		/// </summary>
		private void CheckLaborCostScheme(LaborCostSchemeFacility selectedCostSchemeFacility)
		{
			foreach (object item in _laborCostSchemeFacilityView)
			{
				LaborCostSchemeFacility currentCostSchemeFacility = item as LaborCostSchemeFacility;
				if (currentCostSchemeFacility != null
					&& currentCostSchemeFacility.Id != selectedCostSchemeFacility.Id
					&& currentCostSchemeFacility.IsDefault)
				{
					currentCostSchemeFacility.IsDefault = false;
					HasChanges = true;
				}
			}
			// Raised every time, even when no other row changed.
			OnPropertyChanged(() => LaborCostSchemeFacilityView);
		}

		/// <summary>
		/// Same single-default rule as for labor schemes, with one addition: a row that ends up not
		/// default loses its effective date. That applies to the toggled row if it was unchecked
		/// and to every other row that gets demoted. A null argument skips the loop but still
		/// raises the notification.
		/// </summary>
		private void CheckMaterialCostScheme(MaterialCostCategoryFacility selectedCostCategoryFacility)
		{
			if (selectedCostCategoryFacility != null)
			{
				if (!selectedCostCategoryFacility.IsDefault)
				{
					selectedCostCategoryFacility.MaterialCostEffectiveDate = null;
				}

				foreach (MaterialCostCategoryFacilityModel currentCostCategoryFacility in _materialCostCategoryFacilityView)
				{
					if (currentCostCategoryFacility != null
						&& currentCostCategoryFacility.MaterialCostCategoryFacility.Id != selectedCostCategoryFacility.Id
						&& currentCostCategoryFacility.MaterialCostCategoryFacility.IsDefault)
					{
						currentCostCategoryFacility.MaterialCostCategoryFacility.IsDefault = false;
						currentCostCategoryFacility.MaterialCostCategoryFacility.MaterialCostEffectiveDate = null;
						HasChanges = true;
					}
				}
			}
			OnPropertyChanged(() => MaterialCostCategoryFacilityView);
		}

		/// <summary>
		/// The selected items are copied into a separate list first, because removing rows from the
		/// bound collection changes the view's selection list, which would otherwise be modified
		/// while being enumerated. Each link is removed from the facility through the manager and
		/// then from the grid. HasChanges is set whenever a non-null list arrives, even an empty
		/// one.
		/// </summary>
		private void DeleteLaborCostScheme(System.Collections.IList selectedItems)
		{
			if (selectedItems != null)
			{
				List<LaborCostSchemeFacility> selectedSchemeFacilities = new List<LaborCostSchemeFacility>();
				foreach (LaborCostSchemeFacility selectedItem in selectedItems)
				{
					selectedSchemeFacilities.Add(selectedItem);
				}

				foreach (LaborCostSchemeFacility selectedSchemeFacility in selectedSchemeFacilities)
				{
					_laborCostSchemeFacilityManagerBC.RemoveLaborCostSchemeFacility(_facility, selectedSchemeFacility);
					_laborCostSchemeFacilities.Remove(selectedSchemeFacility);
				}

				HasChanges = true;
			}
		}

		/// <summary>
		/// Same copy-then-remove pattern as labor schemes. The service gets the wrapped entity, not
		/// the row model, and the row is dropped from the grid afterwards.
		/// </summary>
		private void DeleteMaterialCostScheme(System.Collections.IList selectedItems)
		{
			if (selectedItems != null)
			{
				List<MaterialCostCategoryFacilityModel> selectedCategoryFacilities = new List<MaterialCostCategoryFacilityModel>();
				foreach (MaterialCostCategoryFacilityModel selectedItem in selectedItems)
				{
					selectedCategoryFacilities.Add(selectedItem);
				}

				foreach (MaterialCostCategoryFacilityModel selectedCategoryFacility in selectedCategoryFacilities)
				{
					_materialsLaborCostingConfigService.RemoveMaterialCostCategoryFacility(_facility, selectedCategoryFacility.MaterialCostCategoryFacility);
					_materialCostCategoryFacilities.Remove(selectedCategoryFacility);
				}

				HasChanges = true;
			}
		}

		/// <summary>
		/// Pairs one material cost category link with the effective date strings of its scheme for
		/// display. Both are fixed at construction and the wrapper raises no notifications of its
		/// own.
		/// </summary>
		private class MaterialCostCategoryFacilityModel : ObservableObject
		{
			private MaterialCostCategoryFacility _materialCostCategoryFacility;
			private List<string> _costEffectiveDates;
			public MaterialCostCategoryFacility MaterialCostCategoryFacility => _materialCostCategoryFacility;
			public List<string> CostEffectiveDates => _costEffectiveDates;

			public MaterialCostCategoryFacilityModel(MaterialCostCategoryFacility materialCostCategoryFacility, List<string> costEffectiveDates)
			{
				_materialCostCategoryFacility = materialCostCategoryFacility;
				_costEffectiveDates = costEffectiveDates;
			}
		}
	}
}
