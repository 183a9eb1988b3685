/*
 * Backs the facility markup and discount rate types tab by editing a clone of the controller's
 * current organization, cast to Facility. ConstructDataCollections builds one row per cost product
 * category, material category and material, reusing rows already saved on the facility and adding
 * placeholder rows for the rest. Changing the selected material category narrows the materials to
 * that category. DoSave copies the rows back into the facility's three rate type collections
 * before the base save. Refresh and DiscardChanges rebuild every row from the facility, so any
 * unsaved row edits are replaced.
 */
namespace LormeNix.Admin.UI.FacilityConfig
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Input;
    using Prism.Commands;

    using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
    using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
    using LormeNix.Administration.BusinessEntities.SecurityLogic;
    using LormeNix.Admin.UI.Services;
    using LormeNix.Common;
    using LormeNix.Common.BusinessEntities.FeatureSuppression;
    using LormeNix.Common.BusinessEntities.OperationsCostsManagement;
    using LormeNix.Common.ConfigurationBlockComponent.Logic;
    using LormeNix.Common.ConfigurationBlocks.Elements;
    using LormeNix.Common.SecurityLogic;
    using LormeNix.Common.Sync;
    using RefreshHelper = LormeNix.Common.Sync.RefreshHelper;
    using LormeNix.Common.SyncService;
    using LormeNix.Common.UI.FeatureSuppression;
    using LormeNix.Common.UI.ViewModel;
    using LormeNix.Foundation.UI.Helpers;
    using LormeNix.Foundation.UI.ViewModel;
    using LormeNix.Foundation.Validation;
    using LormeNix.Fusion.Model;
    using LormeNix.Infrastructure.BC;
    using LormeNix.Infrastructure.Entity;
    using LormeNix.Infrastructure.ManagerBC;
    using LormeNix.Infrastructure.UI.Interfaces;
    using LormeNix.Materials.API;
    using LormeNix.Materials.ModelAccess;

    /// <summary>
    /// The view model for adding costs
    /// </summary>
    public class MarkupDiscountRateTypesViewModel : SavableBaseViewModel, ISyncOnDemand, ISecurityLogicModel, IAdminLockable
    {
        #region Fields

        private readonly AdminLockingInfo _lockingInfo;
        private readonly IAdminController _controller;
        private Facility _facility;
        /// <summary>
        /// Holds the markup choices, including a blank option; rebuilt by ConstructDataCollections
        /// on every rebuild.
        /// </summary>
        private IList<RateType> _markupRateTypes;
        private IList<RateType> _discountRateTypes;
        /// <summary>
        /// Loaded once in the constructor and never reassigned, so category rows, material lookups
        /// and the Refresh default selection all come from the same set.
        /// </summary>
        private readonly IEnumerable<MaterialCategoryHandle> _materialCategories;
        private IList<ProductCategoryType> _facilityProductCategoryTypes;
        private IList<FacilityMaterialCategory> _facilityMaterialCategories;
        /// <summary>
        /// Holds every material row across all categories. SubFacilityMaterials is a filtered,
        /// sorted list built from these same row objects, and DoSave reads this full list.
        /// </summary>
        private IList<FacilityMaterial> _facilityMaterials;
        private IList<FacilityMaterial> _subFacilityMaterials;
        private MaterialCategoryHandle _selectedMaterialCategory;
        private FacilityMaterialCategory _selectedFacilityMaterialCategory;

        private readonly DelegateCommand<object> _rateTypeChangedCommand;
        private readonly DelegateCommand<object> _markupCalculationMethodChangedCommand;

        private readonly bool _displayMarkupCalculationMethod;
        private readonly IList _markupCalculationMethodsView;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the MarkupDiscountRateTypesViewModel class.
        /// </summary>
        public MarkupDiscountRateTypesViewModel(IAdminController controller, SavableViewModelDependencies dependencies)
            : base(dependencies)
        {
            this._controller = controller;

            // Both commands only raise HasChanges, marshalled through the dispatcher. The
            // parameter is ignored, so the edited row itself is not tracked.
            this._rateTypeChangedCommand = new DelegateCommand<object>(para =>
            {
                DispatcherHelper.RunMethodAsync(()=>{ HasChanges = true;});
            });

            this._markupCalculationMethodChangedCommand = new DelegateCommand<object>(para =>
            {
                DispatcherHelper.RunMethodAsync(() => { HasChanges = true; });
            });

            this._materialCategories = MaterialApi.Definitions.GetMaterialCategories();
            // The as cast yields null when the current organization is not a Facility. The null
            // guards in DiscardChanges and ConstructDataCollections then leave every collection
            // unbuilt.
            this._facility = controller.CurrentOrganization.Clone() as Facility;
            this._lockingInfo = new AdminLockingInfo(AdminLockingInfo.MarkupDiscountRateTypesLockingId);
            // Lists every MarkupCalculationMethod value, including None, which the placeholder
            // product category rows start with.
            this._markupCalculationMethodsView = Enum.GetValues(typeof(MarkupCalculationMethod));
            // The suppression check takes null as its first argument and the Organization level. A
            // control that is suppressed gives false here.
            this._displayMarkupCalculationMethod = !new FeatureSuppressionSettingsHelper().GetIsControlSuppressedAboveLevel(null, FeatureSuppressionTypes.OperationsCostsSettings_InputMarkupCalculationMethod, FeatureSuppressionLevel.Organization);    
        }

        #endregion

        #region Commands

        public ICommand RateTypeChangedCommand
        {
            get
            {
                return this._rateTypeChangedCommand;
            }
        }

        public ICommand MarkupCalculationMethodChangedCommand
        {
            get
            {
                return this._markupCalculationMethodChangedCommand;
            }
        }

        #endregion

        #region Locking Support

		/// <summary>
		/// Returns correct locking info for this view
		/// </summary>
        public AdminLockingInfo LockingInfo
        {
            get { return this._lockingInfo; }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the facility.
        /// </summary>
        /// <value>The facility.</value>
        public Facility Facility
        {
            get { return this._facility; }
        }

        /// <summary>
        /// Gets the display rate types
        /// </summary>
        public IList<RateType> MarkupRateTypes
        {
            get { return this._markupRateTypes; }
            set { this.SetObject(ref this._markupRateTypes, value, "MarkupRateTypes"); }
        }

        public IList<RateType> DiscountRateTypes
        {
			get { return this._discountRateTypes; }
			set { this.SetObject(ref this._discountRateTypes, value, "DiscountRateTypes"); }
        }

        public IList MarkupCalculationMethodsView
        {
            get { return this._markupCalculationMethodsView; }
        }

        /// <summary>
        /// Gets the material categories.
        /// </summary>
        /// <value>The material categories.</value>
        public IEnumerable<MaterialCategoryHandle> MaterialCategories
        {
            get { return this._materialCategories; }
        }

        /// <summary>
        /// Gets the facility materials.
        /// </summary>
        /// <value>The facility materials.</value>
        public IList<FacilityMaterial> FacilityMaterials
        {
            get { return this._facilityMaterials; }
        }

        /// <summary>
        /// Gets or sets the selected material category.
        /// </summary>
        /// <value>The selected material category.</value>
        public MaterialCategoryHandle SelectedMaterialCategory
        {
            get { return this._selectedMaterialCategory; }

            set
            {
                // OnSelectedMaterialCategoryChanged runs only when Set reports a change, so
                // selecting the category that is already selected does not refilter the materials.
                if (this.Set(ref this._selectedMaterialCategory, value, "SelectedMaterialCategory"))
                {
                    this.OnSelectedMaterialCategoryChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the selected facility material category.
        /// </summary>
        /// <value>The selected facility material category.</value>
        public FacilityMaterialCategory SelectedFacilityMaterialCategory
        {
            get { return this._selectedFacilityMaterialCategory; }

            set { this.Set(ref this._selectedFacilityMaterialCategory, value, "SelectedFacilityMaterialCategory"); }
        }

        /// <summary>
        /// Gets or sets the facility product category types.
        /// </summary>
        /// <value>The facility product category types.</value>
        public IList<ProductCategoryType> FacilityProductCategoryTypes
        {
            get { return this._facilityProductCategoryTypes; }
            set
            {
                this.SetObject(ref this._facilityProductCategoryTypes, value, "FacilityProductCategoryTypes");
            }
        }

        /// <summary>
        /// Gets or sets the facility material category.
        /// </summary>
        /// <value>The facility material category.</value>
        public IList<FacilityMaterialCategory> FacilityMaterialCategories
        {
            get { return this._facilityMaterialCategories; }

            set { this.SetObject(ref this._facilityMaterialCategories, value, "FacilityMaterialCategories"); }
        }

        /// <summary>
        /// Gets or sets the sub facility materials.
        /// </summary>
        /// <value>The sub facility materials.</value>
        public IList<FacilityMaterial> SubFacilityMaterials
        {
            get { return this._subFacilityMaterials; }

            set { this.SetObject(ref this._subFacilityMaterials, value, "SubFacilityMaterials"); }
        }

		/// <summary>
		/// Gets the display markup calc method.
		/// </summary>
        public bool DisplayMarkupCalculationMethod
        {
            get { return this._displayMarkupCalculationMethod; }
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Get the business entity for save/delete operations
        /// </summary>
        protected override object GetModel()
        {
            return this._facility;
        }

        /// <summary>
        /// Discards the changes made in the current user control.
        /// </summary>
        public override void DiscardChanges()
        {
            // Without a facility there is no id to look up in the entity cache.
            if (this._facility == null)
            {
                return;
            }

            EntityCache<Facility> cache = EntityCacheFactory.Instance.GetCache<Facility>();

            // Overwrites the working clone in place with the cached facility, keeping the same
            // reference that GetModel returns, then rebuilds the displayed collections from it.
            ManagerBCHelper.DeepCopy(cache.GetValue(this._facility.Id), this._facility, cache);
            this.ConstructDataCollections(this._facility);
        }

        /// <summary>
        /// Called when is entity updated.
        /// </summary>
        public void Refresh()
        {
            ////Refresh the select material category.
            this.SelectedMaterialCategory = this._materialCategories.FirstOrDefault();

            ConstructDataCollections(this._facility);

            ConfigurationBlockManagerBC cbManager = new ConfigurationBlockManagerBC(AppModel.Instance, AppModel.Instance);
            // The rate type block for this facility is refreshed by the block's id. The markup and
            // discount rate types therefore reflect the latest stored rate types.
            IConfigurationBlock cbRateTypes = cbManager.GetBlock<RateTypeConfigurationBlockElement>(this._facility);

            RefreshHelper.RefreshCollectionNotInParentEntity<RateType>(ApplicationModel.RateTypes[cbRateTypes], cbRateTypes.Id, typeof(LormeNix.Common.ConfigurationBlockComponent.ConfigurationBlock), null, false);

            var entities = new List<BaseEntity> { this._facility };
            // The controller refreshes the facility using this view model as the requester. The
            // collections are rebuilt again after the call, so the rows match the facility as it
            // stands after the refresh.
            this._controller.RefreshModels(entities, this);

            ConstructDataCollections(this._facility);
        }

		/// <summary>
		/// Returns types monitored.
		/// </summary>
        public Type[] EntityTypes
        {
            get
            {
                // Builds a new five-element array on every read. The order of the types has no
                // meaning.
                List<Type> entityTypes = new List<Type>();

                entityTypes.Add(typeof(Facility));
				entityTypes.Add(typeof(ProductCategoryType));
				entityTypes.Add(typeof(FacilityMaterial));
                entityTypes.Add(typeof(FacilityMaterialCategory));
				entityTypes.Add(typeof(RateType));
                return entityTypes.ToArray();
            }
        }

		/// <summary>
		/// No implicit sharing of rate types, display if available.
		/// </summary>
		public bool InclusiveIndication
		{
			get
			{
				// Always true, whatever the data.
				return true;
			}
		}

		/// <summary>
		/// Returns the security model for this particular instance of data.
		/// </summary>
		public object GetSecurityModel(Object dataModel)
		{
			// The argument is ignored, so every data model maps to the CustomerCosts permission.
			return AdministrationPermission.CustomerCosts;
		}

		/// <summary>
		/// Implements the save logic.
		/// </summary>
		protected override ResultInfo DoSave()
		{
            // Product category rows are copied with no filter, so placeholder rows for every
            // CostProductCategoryEnum value are saved as well.
            this.Facility.FacilityProductCategoryRateTypes.Clear();
            this.Facility.FacilityProductCategoryRateTypes.AddRange(FacilityProductCategoryTypes);

            this.Facility.FacilityMaterialCategoryRateTypes.Clear();
            // Placeholder rows are given Guid.Empty, which the rate type setters keep as null, so
            // they do not pass this filter.
            this.Facility.FacilityMaterialCategoryRateTypes.AddRange(FacilityMaterialCategories.Where(item => item.DiscountRateTypesId != null || item.MarkupRateTypesId != null).ToList());

            this.Facility.FacilityMaterialRateTypes.Clear();
            // Uses the full FacilityMaterials list, not SubFacilityMaterials. Edits made under any
            // material category are saved, not only those under the category currently selected.
            this.Facility.FacilityMaterialRateTypes.AddRange(FacilityMaterials.Where(item => item.DiscountRateTypesId != null || item.MarkupRateTypesId != null).ToList());

            return base.DoSave();
        }

        #endregion

        /// <summary>
        /// Constructs the facility product category types.
        /// </summary>
        private void ConstructFacilityProductCategoryTypes()
        {
            if (this.Facility == null)
            {
                return;
            }

            // Builds one row per CostProductCategoryEnum value, in enum order. A value that has no
            // saved row gets a placeholder that keeps the facility id and the None calculation
            // method. For example, with three enum values and one saved row, the list holds the
            // saved row in its enum position and two placeholders.
            List<ProductCategoryType> productCategoryTypes = new List<ProductCategoryType>();

            foreach (CostProductCategoryEnum enumValue in Enum.GetValues(typeof(CostProductCategoryEnum)))
            {
                ProductCategoryType productCategoryType =
                    this._facility.FacilityProductCategoryRateTypes.FirstOrDefault(item => item.ProductType == enumValue);

                if (productCategoryType != null)
                {
                    productCategoryTypes.Add(productCategoryType);
                }
                else
                {
                    // Guid.Empty marks the row as unassigned. Such a row is not excluded when
                    // saved.
                    productCategoryTypes.Add(new ProductCategoryType(
                       enumValue,
                        this.Facility.Id, MarkupCalculationMethod.None) { MarkupRateTypesId = Guid.Empty, DiscountRateTypesId = Guid.Empty });
                }
            }

            // This goes through the property setter, so a change notification is raised. The other
            // two Construct methods assign their fields directly.
            this.FacilityProductCategoryTypes = productCategoryTypes;
        }

        /// <summary>
        /// Constructs the facility material category.
        /// </summary>
		private void ConstructFacilityMaterialCategory()
        {
			// Only the category list is checked. The facility is dereferenced below without a
			// check, because ConstructDataCollections has already returned when the facility is
			// null.
			if (this._materialCategories == null)
            {
                return;
            }

            List<FacilityMaterialCategory> facilityMaterialCategories = new List<FacilityMaterialCategory>();

            foreach (MaterialCategoryHandle mCate in this._materialCategories)
            {
                // Matching is on MaterialCategoriesId. Saved rows whose category is no longer
                // returned by MaterialApi are left out of the list, and DoSave then drops them
                // from the facility.
                FacilityMaterialCategory obj = this._facility.FacilityMaterialCategoryRateTypes.FirstOrDefault(
                    item => item.MaterialCategoriesId.Equals(mCate.Id));

                if (obj != null)
                {
                    facilityMaterialCategories.Add(obj);
                }
                else
                {
                    facilityMaterialCategories.Add(new FacilityMaterialCategory(
                        mCate.Id,
                        this.Facility.Id) { MarkupRateTypesId = Guid.Empty, DiscountRateTypesId = Guid.Empty });
                }
            }

            // Assigned to the field directly, so no change is raised for
            // FacilityMaterialCategories. The view gets the new row objects through
            // SelectedFacilityMaterialCategory when RefreshScreen runs.
            this._facilityMaterialCategories = facilityMaterialCategories;
        }

        /// <summary>
        /// Constructs the facility materials.
        /// </summary>
		private void ConstructFacilityMaterials()
        {
            if (this._facility == null)
            {
                return;
            }

            List<FacilityMaterial> facilityMaterials = new List<FacilityMaterial>();
			// Rows follow the order of the materials returned by MaterialApi for all loaded
			// categories. Saved material rows whose key is not returned are discarded in the same
			// way as category rows.
			foreach (MaterialHandle m in MaterialApi.Definitions.GetMaterials(this._materialCategories, this._facility, true))
			{
				FacilityMaterial obj = this._facility.FacilityMaterialRateTypes.FirstOrDefault(
					item => item.MaterialKey.Equals(m.Key));

				if (obj != null)
				{
					facilityMaterials.Add(obj);
				}
				else
				{
					facilityMaterials.Add(new FacilityMaterial(
						m.Key,
						this.Facility.Id) { MarkupRateTypesId = Guid.Empty, DiscountRateTypesId = Guid.Empty });
				}
			}

            this._facilityMaterials = facilityMaterials;
        }

        /// <summary>
        /// Gets the facility materials.
        /// </summary>
        private IList<FacilityMaterial> GetFacilityMaterials()
        {
            // Returns null rather than an empty list. SubFacilityMaterials can therefore become
            // null, for example after Refresh when no material category exists.
            if (this._facilityMaterials == null || this._selectedMaterialCategory == null)
            {
                return null;
            }

            // Keeps only the rows whose material key the selected category can find, so a material
            // outside that category never appears.
            List<FacilityMaterial> facilityMaterials =
                this._facilityMaterials.Where(item => this._selectedMaterialCategory.Find(item.MaterialKey) != null).ToList();

            // Orders rows by material name through repeated Find calls. For example, rows with
            // names "Steel" and "Brass" sort as Brass, Steel. The Find in the filter above ensures
            // every compared key resolves to a material here.
            facilityMaterials.Sort((obj1, obj2) => this._selectedMaterialCategory.Find(obj1.MaterialKey).Name.CompareTo(this._selectedMaterialCategory.Find(obj2.MaterialKey).Name));

            return facilityMaterials;
        }

        /// <summary>
        /// Called when [selected material category changed].
        /// </summary>
        private void OnSelectedMaterialCategoryChanged()
        {
            // Both checks are needed. Refresh sets the selection before any rows exist on the
            // first load, and then this method does nothing.
            if (this._selectedMaterialCategory != null && this._facilityMaterialCategories != null)
            {
                // Category rows are built one per loaded category, so a selected category drawn
                // from MaterialCategories finds its row. A selection from outside that set yields
                // null.
                this.SelectedFacilityMaterialCategory =
                    this._facilityMaterialCategories.FirstOrDefault(
                        item => item.MaterialCategoriesId.Equals(this._selectedMaterialCategory.Id));

                this.SubFacilityMaterials = this.GetFacilityMaterials();
            }
        }

        /// <summary>
        /// Refreshes the screen.
        /// </summary>
        private void RefreshScreen()
        {
            this.OnSelectedMaterialCategoryChanged();
        }

        /// <summary>
        /// Constructs the data collections.
        /// </summary>
        private void ConstructDataCollections(Facility facility)
        {
            if (facility == null)
            {
                return;
            }

            // The second argument separates the lists: false gives the markup list and true gives
            // the discount list. Both lists include a blank option.
            this.MarkupRateTypes = OperationsCostsManagementService.GetRateTypesWithBlankOptionByOrganization(facility, false);
            this.DiscountRateTypes = OperationsCostsManagementService.GetRateTypesWithBlankOptionByOrganization(facility, true);

            // The product category rows come first. The material category and material rows must
            // exist before RefreshScreen filters them for the current selection.
            this.ConstructFacilityProductCategoryTypes();
            this.ConstructFacilityMaterialCategory();
            this.ConstructFacilityMaterials();

            this.RefreshScreen();
        }
    }
}
