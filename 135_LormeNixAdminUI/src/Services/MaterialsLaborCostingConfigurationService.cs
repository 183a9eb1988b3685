/*
 * Opens the modal dialogs for labor and material cost configuration and supplies the lists they
 * show. Each dialog window is resolved from the Unity container, given its data, owned by the
 * active window and then shown with ShowDialog. The scheme-add dialogs link to the facility only
 * the schemes the user picked that are not linked yet. The query helpers wrap results from manager
 * objects in ListCollectionView instances. The category and scheme managers are fetched once in
 * the constructor and shared by those helpers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using LormeNix.Admin.UI.Dialogs;
using LormeNix.Admin.UI.Dialogs.Costing;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.ConfigurationBlocks.Elements;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.ConfigurationBlockComponent;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.Common.UI.Services;
using LormeNix.Fusion.Model;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Materials.API;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess;
using Unity;
using Unity.Resolution;
using Privilege = LormeNix.Infrastructure.Entity.Privilege;
using Facility = LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration.Facility;

namespace LormeNix.Admin.UI.Services
{
	public sealed class MaterialsLaborCostingConfigurationService : DialogService
	{
		/// <summary>
		/// Resolves every dialog window, so windows get their dependencies from registrations made
		/// elsewhere in the container.
		/// </summary>
		private readonly IUnityContainer _container;
		private readonly LaborCostCategoryManagerBC _laborCostCategoryManagerBC;
		private readonly LaborCostSchemeManagerBC _laborCostSchemeManagerBC;

		public MaterialsLaborCostingConfigurationService(IUnityContainer container)
		{
			_container = container;
			// Fetched once per service instance. GetLaborCostSchemes and GetLaborCostCategories
			// reuse these managers instead of asking the mapper on each call.
			_laborCostCategoryManagerBC = ManagerBCMapper.Instance.GetManagerBC<LaborCostCategoryManagerBC, LaborCostCategory>();
			_laborCostSchemeManagerBC = ManagerBCMapper.Instance.GetManagerBC<LaborCostSchemeManagerBC, LaborCostScheme>();
		}

		public void ShowEditLaborCostCategoryConditionDialog(LaborCostCategory category, ConfigurationBlock parent)
		{
			LaborCostCategoryConditionWindow window = _container.Resolve<LaborCostCategoryConditionWindow>();
			// Initialize runs before ShowDialog so the view model already holds the category and
			// its parent block when the modal window opens. The dialog result is discarded.
			window.ViewModel.Initialize(category, parent);
			window.Owner = FindActiveWindow();
			window.ShowDialog();
		}

		public void ShowEditLaborCostCategoryDialog(LaborCostCategory costCategory)
		{
			// A null category opens nothing. The private helper checks for null again, which also
			// covers the AddNew path.
			if (costCategory != null)
			{
				ShowLaborCostCategoryDialog(costCategory, LormeNix.Foundation.UI.ViewModel.Mode.Edit);
			}
		}

		public void ShowNewLaborCostCategoryDialog(LaborCostCategory newItem)
		{
			ShowLaborCostCategoryDialog(newItem, LormeNix.Foundation.UI.ViewModel.Mode.AddNew);
		}

		public bool? ShowAddLaborCostCategoryDialog(LaborCostScheme laborCostScheme,
			CostProductCategoryEnum productCategory,
			IList<LaborCostSchemeCategory> laborCostScemeCategories,
			Action<LaborCostCategory> removeCategoryFromSchemes)
		{
			bool? result = null;
			// With no scheme, no window is created and the method returns null, the same value a
			// dialog closed without a result gives.
			if (laborCostScheme != null)
			{
				AddRemoveLaborCostCategoryWindow window = _container.Resolve<AddRemoveLaborCostCategoryWindow>();
				window.ViewModel.Initialize(laborCostScheme, productCategory, laborCostScemeCategories, removeCategoryFromSchemes);
				window.Owner = FindActiveWindow();
				result = window.ShowDialog();
			}
			return result;
		}

		public bool? ShowRemoveLaborCostCategoryDialog(IList list, ref bool isRemovedFromLaborCostScheme)
		{
			RemoveLaborCostCategoryWindow window = _container.Resolve<RemoveLaborCostCategoryWindow>();
			window.Owner = FindActiveWindow();
			// The flag is read from the view model after the window closes, whatever the dialog
			// result was, so the caller always gets the window's final state.
			bool? result = window.ShowDialog();
			isRemovedFromLaborCostScheme = window.ViewModel.IsRemovedFromLaborCostScheme;

			return result;
		}

		public void ShowAddMultipleAttributeConditionDialog(LaborCostCategory category, LaborCostCalculation calculation, ComponentDetailMapping materialMapping)
		{
			MultipleAttributeConditions window = _container.Resolve<MultipleAttributeConditions>();
			window.ViewModel.Initialize(calculation, materialMapping, category);
			window.Owner = FindActiveWindow();
			window.ShowDialog();
		}
		
		public bool? ShowInvalidListDialog(string firstMessage, string secondMessage, List<string> items)
		{
			InvalidListWindow window = _container.Resolve<InvalidListWindow>();
			window.ViewModel.Initialize(firstMessage, secondMessage, items);
			window.Owner = FindActiveWindow();
			return window.ShowDialog();
		}

		public bool? ShowAddLaborCostSchemeDialog(Facility facility)
		{
			AddLaborCostSchemeWindow window = _container.Resolve<AddLaborCostSchemeWindow>();
			// The list offered excludes schemes the facility is already linked to, as worked out
			// by GetAvailableLaborCostSchemes.
			window.ViewModel.AvailableLaborCostSchemes = GetAvailableLaborCostSchemes(facility);
			window.Owner = FindActiveWindow();
			bool? result = window.ShowDialog();
			// Only an explicit OK (true) changes the facility. False or null leaves it untouched
			// and is returned as is.
			if (result == true)
			{
				foreach (var laborCostScheme in window.ViewModel.SelectedLaborCostSchemes)
				{
					// Null selections are skipped, and schemes whose Id already appears among the
					// facility's links are not added again.
					if (laborCostScheme != null && !IsLaborCostSchemeSelected(facility.LaborCostSchemeFacilities, laborCostScheme))
					{
						AddLaborCostSchemeFacility(facility, laborCostScheme);
					}
				}
			}
			return result;
		}
		
		public bool? ShowAddMaterialCostSchemeDialog(Facility facility, bool displayCostSchemeType)
		{
			AddMaterialCostSchemeWindow window = _container.Resolve<AddMaterialCostSchemeWindow>();
			window.ViewModel.DisplayCostSchemeType = displayCostSchemeType;
			window.ViewModel.AvailableMaterialCostSchemes = GetAvailableMaterialCostSchemes(facility);
			window.Owner = FindActiveWindow();
			bool? result = window.ShowDialog();
			if (result == true)
			{
				foreach (var costScheme in window.ViewModel.SelectedMaterialCostSchemes)
				{
					if (costScheme != null && !IsMaterialCostSchemeSelected(facility.MaterialCostCategoryFacilities, costScheme))
					{
						// Unlike the labor path, the new link (facility Id, scheme Id) goes
						// straight into the facility's own collection instead of through a
						// manager.
						facility.GetMaterialCostCategoryFacilities().Add(new MaterialCostCategoryFacility(facility.Id, costScheme.Id));
					}
				}
			}
			return result;
		}
		
		public SelectFactorResult ShowSelectFactorDialog(LaborCostCalculation calculation,
			ILaborCostCalculationFactorProvider factorProvider,
			ListCollectionView availableCalculationsView,
			ListCollectionView calculationsConditionsAttributesView)
		{
			SelectFactorWindow window = _container.Resolve<SelectFactorWindow>();
			window.ViewModel.Initialize(calculation, factorProvider, availableCalculationsView, calculationsConditionsAttributesView);
			window.Owner = FindActiveWindow();
			// The selected factor and its type are read after the window closes, even if the
			// dialog was cancelled. Callers should check the dialog result stored in
			// SelectFactorResult first.
			return new SelectFactorResult(window.ShowDialog(), window.ViewModel.SelectedFactor, window.ViewModel.SelectedFactorType);
		}
		
		/// <summary>
		/// Builds the link from the scheme's Id and the facility itself. It is handed to a
		/// LaborCostSchemeFacilityManagerBC that is looked up on every call.
		/// </summary>
		public void AddLaborCostSchemeFacility(Facility facility, LaborCostScheme laborCostScheme)
		{
			LaborCostSchemeFacility data = new LaborCostSchemeFacility(laborCostScheme.Id, facility);
			LaborCostSchemeFacilityManagerBC manager = ManagerBCMapper.Instance.GetManagerBC<LaborCostSchemeFacilityManagerBC, LaborCostSchemeFacility>();
			manager.AddLaborCostSchemeFacility(facility, data);
		}

		/// <summary>
		/// Scans the whole collection with no early exit and returns true if any link carries the
		/// scheme's Id. For example, links with Ids {A, B} and scheme B give true. A null scheme
		/// always gives false.
		/// </summary>
		public bool IsLaborCostSchemeSelected(IEnumerable<LaborCostSchemeFacility> laborCostSchemeFacilities, LaborCostScheme laborCostScheme)
		{
			bool isLaborCostSchemeSelected = false;
			if (laborCostScheme != null)
			{
				foreach (var laborCostSchemeFacility in laborCostSchemeFacilities)
				{
					if (laborCostSchemeFacility.LaborCostSchemeId == laborCostScheme.Id)
					{
						isLaborCostSchemeSelected = true;
					}
				}
			}
			return isLaborCostSchemeSelected;
		}
		
		public List<LaborCostSchemeFacility> GetLaborCostSchemeFacilities(Facility facility)
		{
			// get the associated cost items for the facility regardless of who owns them
			List<LaborCostSchemeFacility> associatedLaborCostSchemeFacilities = new List<LaborCostSchemeFacility>();
			// A null facility gives an empty list. Otherwise every scheme visible to the facility
			// is walked, and only links whose FacilityId equals this facility's Id are kept.
			if (facility != null)
			{
				foreach (LaborCostScheme laborCostScheme in GetLaborCostSchemes(facility))
				{
					foreach (LaborCostSchemeFacility laborCostSchemeFacility in laborCostScheme.LaborCostSchemeFacilities)
					{
						if (laborCostSchemeFacility.FacilityId == facility.Id)
						{
							associatedLaborCostSchemeFacilities.Add(laborCostSchemeFacility);
						}
					}
				}
			}
			return associatedLaborCostSchemeFacilities;
		}
		
		/// <summary>
		/// Gets all predefined and user-defined cost schemes for a facility.  Schemes already
		/// associated to the facility are excluded.
		/// </summary>
		/// <param name="facility">Facility to get available cost schemes for.</param>
		/// <returns>List of available cost schemes.</returns>
		private IEnumerable<LaborCostScheme> GetAvailableLaborCostSchemes(Facility facility)
		{
			// Finds the facility's labor cost scheme configuration block and lists the schemes
			// under it. A scheme is kept only if none of its links has this facility's Id.
			// Example: schemes S1 with links {F1, F2} and S2 with links {F2}; for facility F1 only
			// S2 is returned.
			List<LaborCostScheme> availableCostSchemes = new List<LaborCostScheme>();
			// exclude cost schemes already associated to facility
			ConfigurationBlockManagerBC configBlockManagerBC = new ConfigurationBlockManagerBC(ApplicationModel.Instance, ApplicationModel.Instance);
			IConfigurationBlock facilityCostingConfigBlock = configBlockManagerBC.GetBlock<LaborCostSchemeConfigurationBlockElement>(facility);
			// The block is cast with as and passed to the IConfigurationBlock overload of
			// GetLaborCostSchemes.
			IEnumerable labCostSchemeFacilities = GetLaborCostSchemes(facilityCostingConfigBlock as LormeNix.Common.ConfigurationBlockComponent.ConfigurationBlock);
			foreach (LaborCostScheme labCostSchemeFacility in labCostSchemeFacilities)
			{
				bool found = false;
				foreach (LaborCostSchemeFacility facilityLCS in labCostSchemeFacility.LaborCostSchemeFacilities)
				{
					if (facilityLCS.FacilityId == facility.Id)
					{
						found = true;
						break;
					}
				}
				if (!found)
				{
					availableCostSchemes.Add(labCostSchemeFacility);
				}
			}
			return availableCostSchemes;
		}

		public ListCollectionView GetLaborCostSchemes(Facility facility)
		{
			IList<LaborCostScheme> costSchemes = new List<LaborCostScheme>();
			// A null facility yields an empty view. The default service scheme returned through
			// the out parameter is not used.
			if (facility != null)
			{
				LaborCostScheme defaultServiceCostScheme;
				// Get all predefined cost schemes and all user-defined cost schemes under the Enterprise.
				costSchemes = _laborCostSchemeManagerBC.GetCostSchemesByFacility(facility, out defaultServiceCostScheme);
			}
			return new ListCollectionView(costSchemes.ToList());
		}

		public ListCollectionView GetLaborCostSchemes(List<Facility> facilities)
		{
			var costSchemes = new List<LaborCostScheme>();
			if (facilities != null)
			{
				foreach (var facility in facilities)
				{
					LaborCostScheme defaultServiceCostScheme = null;
					costSchemes.AddRange(_laborCostSchemeManagerBC.GetCostSchemesByFacility(facility, out defaultServiceCostScheme));
				}
			}
			// Schemes shared by several facilities appear once. Distinct uses the default equality
			// comparer of LaborCostScheme.
			return new ListCollectionView(costSchemes.Distinct().ToList());
		}

		public ListCollectionView GetLaborCostSchemes(IConfigurationBlock block)
		{
			_laborCostSchemeManagerBC.GetShallowLoadedCostSchemesByBlock(block.Id);
			// The block must actually be a ConfigurationBlock, or the cast throws
			// InvalidCastException.
			return new ListCollectionView(_laborCostSchemeManagerBC.GetByParent((ConfigurationBlock)block, new List<LaborCostScheme>()).ToList());
		}

		public IEnumerable GetFacilitiesWithoutCostingAndPricingBlock(LaborCostScheme entity)
		{
			// Starts from the facilities that lack a costing and pricing block, then adds the
			// facility of each existing link of the scheme. The result therefore also includes
			// facilities the scheme is already linked to.
			IList<IOrganization> allFacilities = LaborCostSchemeFacilityManagerBC.GetFacilitiesWithoutCostingAndPricingBlock(entity);
			var facilityManagerBC = ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>();
			foreach (var facility in entity.LaborCostSchemeFacilities)
			{
				allFacilities.Add(facilityManagerBC.Get(facility.FacilityId));
			}
			return allFacilities;
		}

		public ListCollectionView GetLaborCostCalculations(LaborCostCategory laborCostCategory, LaborCostCalculation laborCostCalculation)
		{
			// The manager is looked up by entity name and cast with as. If the mapper returns
			// something else, the method returns null and callers must handle that.
			var calculationManagerBC = ManagerBCMapper.Instance.GetManagerBC(nameof(LaborCostCalculation)) as LaborCostCalculationManagerBC;
			if (calculationManagerBC != null)
			{
				return calculationManagerBC.GetCalculationListFromLaborCostCategory(laborCostCategory, laborCostCalculation);
			}
			return null;
		}
		
		public ListCollectionView GetLaborCostCategories(IConfigurationBlock block)
		{
			// The view holds the result of Clone on each category rather than the instances
			// returned by GetByParent.
			return new ListCollectionView(_laborCostCategoryManagerBC.GetByParent((ConfigurationBlock)block, new List<LaborCostCategory>()).Select(laborCostCategory => (LaborCostCategory)laborCostCategory.Clone()).ToList());
		}
		
		public static LaborWorkType CreateNewLaborWorkType(ApplicationSelectionListItem laborType, ApplicationSelectionListItem workType)
		{
			LaborWorkType laborWorkType = new LaborWorkType();
			// Both items are required. If either is null, the returned LaborWorkType has neither
			// LaborType nor WorkType set.
			if (laborType != null && workType != null)
			{
				laborWorkType.LaborType = laborType;
				laborWorkType.WorkType = workType;
			}
			return laborWorkType;
		}

		public void RemoveMaterialCostCategoryFacility(Facility facility, MaterialCostCategoryFacility materialCostCategoryFacility)
		{
			if (facility != null && materialCostCategoryFacility != null)
			{
				// Matched by Id, not by reference, so a different instance with the same Id still
				// removes the facility's own entry. Nulls or no match make the method do nothing.
				var mccf = facility.MaterialCostCategoryFacilities.FirstOrDefault(m => m.Id == materialCostCategoryFacility.Id);
				if (mccf != null)
				{
					facility.GetMaterialCostCategoryFacilities().Remove(mccf);
				}
			}
		}

		private void ShowLaborCostCategoryDialog(LaborCostCategory costCategory, LormeNix.Foundation.UI.ViewModel.Mode mode)
		{
			if (costCategory != null)
			{
				// ParameterOverride feeds the category into the constructor parameter named
				// laborCostCategory. The name must match the window's constructor exactly.
				ILaborCostCategoryWindow window = _container.Resolve<ILaborCostCategoryWindow>(new ParameterOverride("laborCostCategory", costCategory));

				Privilege privilege = new LoginSecurityService().GetCurrentUserPrivilege(costCategory);
				LormeNix.Foundation.UI.ViewModel.Mode windowMode = LormeNix.Foundation.UI.ViewModel.Mode.None;
				// The requested mode is granted only when the matching privilege flag is set,
				// otherwise the window opens in None. Example: Edit requested with Read and Create
				// privileges gives None but still visible; AddNew with the same privileges gives
				// AddNew.
				if (Privilege.Update == (privilege & Privilege.Update) && mode == LormeNix.Foundation.UI.ViewModel.Mode.Edit)
				{
					windowMode = LormeNix.Foundation.UI.ViewModel.Mode.Edit;
				}
				else if (Privilege.Create == (privilege & Privilege.Create) && mode == LormeNix.Foundation.UI.ViewModel.Mode.AddNew)
				{
					windowMode = LormeNix.Foundation.UI.ViewModel.Mode.AddNew;
				}

				window.ViewModel.Mode = windowMode;
				// Visibility depends only on the Read flag, independent of the mode chosen above.
				window.ViewModel.IsVisible = Privilege.Read == (privilege & Privilege.Read);

				window.Owner = FindActiveWindow();
				window.ShowDialog();
			}
		}

		private IEnumerable<MaterialCostSchemeHandle> GetAvailableMaterialCostSchemes(Facility facility)
		{
			List<MaterialCostSchemeHandle> availableCostSchemes = new List<MaterialCostSchemeHandle>();
			// exclude cost schemes already associated to facility
			HashSet<Guid> selectedMaterialCostScheme = new HashSet<Guid>(facility.MaterialCostCategoryFacilities.Select(mccf => mccf.MaterialCostCategoriesId));

			// Candidate schemes come from the Materials API for this facility, and any whose Id is
			// already in the set is dropped.
			IEnumerable<MaterialCostSchemeHandle> allMaterialCostSchemes = MaterialApi.Costs.GetMaterialCostSchemes(facility, false);
			foreach (MaterialCostSchemeHandle materialCostScheme in allMaterialCostSchemes)
			{
				if (!selectedMaterialCostScheme.Contains(materialCostScheme.Id))
				{
					availableCostSchemes.Add(materialCostScheme);
				}
			}

			return availableCostSchemes;
		}

		private bool IsMaterialCostSchemeSelected(IEnumerable<MaterialCostCategoryFacility> materialCostCategoryFacilities, MaterialCostSchemeHandle materialCostScheme)
		{
			bool isMaterialCostSchemeSelected = false;
			// A null collection or null scheme yields false. Otherwise the result is true when any
			// link's MaterialCostCategoriesId equals the scheme's Id.
			if (materialCostCategoryFacilities != null && materialCostScheme != null)
			{
				isMaterialCostSchemeSelected = materialCostCategoryFacilities.Any(mccf => mccf.MaterialCostCategoriesId == materialCostScheme.Id);
			}
			return isMaterialCostSchemeSelected;
		}

	}
}
