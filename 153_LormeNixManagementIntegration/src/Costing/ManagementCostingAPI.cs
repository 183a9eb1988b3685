/*
 * Serves costing lookups for a structure: lists the labor cost schemes of a facility, reads the
 * scheme ids stored on a structure, builds costing factors for a structure or for a named item in
 * it, and works out the labor cost of one truss or wood wall. Structure Guids are first turned
 * into nullable database ids through a custom transaction function, and those ids then drive the
 * StructureManagerBC and ItemManagerBC queries. Both public GetLaborCost overloads funnel into one
 * private method. It builds a throwaway ComponentItem, fills it through the
 * IComponentItemCreatorUpdater resolved in the constructor, prices it with the engine taken from a
 * facility-based data provider, and maps the resulting cost breakdowns into detail records.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.BusinessManagers.MaterialsLaborCostingConfiguration;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;
using LormeNix.Defaults;
using LormeNix.FabricatedItems;
using LormeNix.Fusion.Model;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Integration.FramingModel;
using LormeNix.ManagementApp.Interfaces.Costing;
using LormeNix.Materials.API;
using LormeNix.Materials.BusinessEntities;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessLogic.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.TrussBase;
using LormeNix.TrussBase.Interfaces;
using Unity;

namespace LormeNix.Management.Integration.Costing
{
	/// <summary>
	/// Exposes the costing queries and the labor cost calculation for trusses and wood walls to the
	/// management application.
	/// </summary>
	[Serializable]
	public sealed class ManagementCostingAPI : BaseManagementAPI, IManagementCostingAPI
	{
		private readonly IComponentItemCreatorUpdater _componentItemCreatorUpdater;

		/// <summary>
		/// Initializes a new instance of the ManagementCostingAPI class.
		/// </summary>
		public ManagementCostingAPI()
            : base(false)
		{
			// Resolved once per instance from the application's Unity container, and reused by
			// every labor cost calculation on this instance.
			_componentItemCreatorUpdater =
				ApplicationModel.UnityContainer.Resolve<ProjectManagement.BusinessManagers.ProductItemStructures.IComponentItemCreatorUpdater>();
		}

		/// <summary>
		/// Schemes whose flag (Item3) is true come first, and each group is then sorted by name;
		/// the flag is dropped from the result. For example, (a,"B",false), (b,"Z",true) and
		/// (c,"A",false) come back as Z, A, B. The manager is queried at once, but the sort runs
		/// only when the result is enumerated.
		/// </summary>
		public IEnumerable<Tuple<Guid, string>> GetLaborCostSchemes(Guid facilityId)
		{
			var manager = ManagerBCMapper.Instance.GetManagerBC<LaborCostSchemeManagerBC, LaborCostScheme>();
			var laborCostSchemes = manager.GetAvailableLaborCostSchemes(facilityId).OrderByDescending(
				delegate(Tuple<Guid, string, bool> x) { return x.Item3; }).ThenBy(delegate(Tuple<Guid, string, bool> x) { return x.Item2; })
				.Select(delegate(Tuple<Guid, string, bool> x) { return new Tuple<Guid, string>(x.Item1, x.Item2); });

			return laborCostSchemes;
		}

		/// <summary>
		/// Passes a null wall, so the private overload takes the truss branch.
		/// </summary>
		public decimal GetLaborCost(ITruss truss, Guid facilityId, out IEnumerable<ILaborCostCalculationDetail> laborCostCalculationDetails, Guid laborCostSchemeId, Guid structureId)
		{
			return GetLaborCost(facilityId, out laborCostCalculationDetails, laborCostSchemeId, structureId, truss, null);
		}

		/// <summary>
		/// Passes a null truss, so the private overload takes the wall branch.
		/// </summary>
		public decimal GetLaborCost(IWoodWall woodWall, Guid facilityId, out IEnumerable<ILaborCostCalculationDetail> laborCostCalculationDetails, Guid laborCostSchemeId, Guid structureId)
		{
			return GetLaborCost(facilityId, out laborCostCalculationDetails, laborCostSchemeId, structureId, null, woodWall);
		}

		/// <summary>
		/// A structure with no material cost scheme yields Guid.Empty rather than null.
		/// </summary>
		public Guid GetMaterialCostSchemeId(Guid structureId)
		{
			var structureDbId = (long?)TransactionManager.DefaultInstance.ExecuteCustomFunction(StructureBC.CustomFunction.GetStructureDbId, typeof(Structure), structureId);
			var materialCostSchemeId = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>().GetMaterialCostSchemeId(structureDbId);

			return materialCostSchemeId.HasValue ? materialCostSchemeId.Value : Guid.Empty;
		}

		/// <summary>
		/// Unlike GetMaterialCostSchemeId, this returns the nullable value as is, so null means no
		/// scheme is set.
		/// </summary>
		public Guid? GetLengthRoundingWastageSchemeId(Guid structureId)
		{
			var structureDbId = (long?)TransactionManager.DefaultInstance.ExecuteCustomFunction(StructureBC.CustomFunction.GetStructureDbId, typeof(Structure), structureId);
			var lengthRoundingSchemeId = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>().GetLengthRoundingWastageSchemeId(structureDbId);

			return lengthRoundingSchemeId;
		}

		/// <summary>
		/// Uses structure-level factors: the structure id is the entity, there is no material cost
		/// category, and the empty item name makes the labor scheme come from the structure.
		/// GetStructureDbId throws on Guid.Empty.
		/// </summary>
		public ICostingFactor GetCostingFactorsForStructure(Guid structureId)
		{
			return GetCostingFactors(structureId, null, false, GetStructureDbId(structureId), string.Empty);
		}

		public ICostingFactor GetCostingFactorsForItem(String itemName, Guid structureId)
		{
			if (structureId == Guid.Empty)
			{
				throw new ArgumentException("A valid structure Id must be provided.");
			}

			var structureDbId = GetStructureDbId(structureId);
			// Item1 is the item's id and Item2 its material cost category id, and either may be
			// null.
			var itemData =
				ManagerBCMapper.Instance.GetManagerBC<ItemManagerBC, Item>()
							   .GetItemsIdAndMatCostCatIdByNameAndStructureId(itemName, structureDbId);

			// Return costing factors for item ID and Material Cost Category ID.
			var itemId = itemData.Item1.HasValue ? itemData.Item1.Value : Guid.Empty;

			// An unknown item still yields factors, with Guid.Empty as its entity id and the
			// structure's other scheme ids.
			return GetCostingFactors(itemId, itemData.Item2, true, structureDbId, itemName);
		}

		/// <summary>
		/// Returns the pairs produced by the custom structure function for the given model path.
		/// </summary>
		public IEnumerable<ValueTuple<Guid, long>> GetStructureIdsFromModelPath(string fullModelPath)
		{
			return TransactionManager.DefaultInstance.ExecuteCustomFunction<IEnumerable<ValueTuple<Guid, long>>, Structure>(
				StructureBC.CustomFunction.GetStructureIdsByModelPath, fullModelPath);
		}

		#region helper methods

		/// <summary>
		/// Returns 0 with an empty detail list when it has neither element, or when the data
		/// provider cannot resolve a facility or labor cost scheme. Otherwise it returns the
		/// engine's cost and the per-breakdown details.
		/// </summary>
		private decimal GetLaborCost(Guid facilityId, out IEnumerable<ILaborCostCalculationDetail> laborCostCalculationDetails, Guid laborCostSchemeId, Guid structureId, ITruss truss, IWoodWall woodWall)
		{
			// Assigned first so that every early return still hands the caller a non-null, empty
			// sequence.
			laborCostCalculationDetails = new List<ILaborCostCalculationDetail>(); 

			if (truss == null && woodWall == null)
				return 0m;

			// When no database id is found, the component item is given 0.
			var structureDbId = (long?)TransactionManager.DefaultInstance.ExecuteCustomFunction(StructureBC.CustomFunction.GetStructureDbId, typeof(Structure), structureId);
			var structureDbIdLong = structureDbId ?? 0;

			// *** 1. Create the ComponentItem.
			var componentItem = new ComponentItem
			{
				StructureId = structureId,
				StructureDbId = structureDbIdLong
			};

			// Built before the component is filled, because each StockLengthProvider below needs
			// the provider's MaterialCostCategory handle.
			var calculationDataProvider = GetCalculationDataProvider(componentItem, facilityId, laborCostSchemeId,
				out IPricingEngine pricingEngine);

			// Floor application trusses become ComponentFloor items, and every other truss type is
			// treated as a roof truss.
			if (truss != null)
			{
				// A) Truss
				if (truss.Defaults.TrussApplicationType == TrussApplicationType.Floor)
				{
					componentItem.Component = new ComponentFloor();
					componentItem.Component.ProductType = ProductCategoryEnum.FloorTruss;
				}
				else
				{
					componentItem.Component = new ComponentRoof();
					componentItem.Component.ProductType = ProductCategoryEnum.RoofTruss;
				}
				// FillComponent fills this map, and UpdateComponentItem then receives the same
				// map, so both calls must share this instance.
				var productStructureReferenceIdMap = new Dictionary<Guid, Guid>();
				_componentItemCreatorUpdater.FillComponent(componentItem.Component, truss, null, true, productStructureReferenceIdMap);

				var stockLengthProvider = new StockLengthProvider(calculationDataProvider.MaterialCostCategory.Handle);

				_componentItemCreatorUpdater.UpdateComponentItem(componentItem, truss, null,
					stockLengthProvider, false,
					productStructureReferenceIdMap, Guid.Empty, Guid.Empty);
			}
			else
			{
				// B) Wall and wall components

				componentItem.Component = new ComponentWall();
				componentItem.Component.ProductType = ProductCategoryEnum.WallPanels;

				var stockLengthProvider = new StockLengthProvider(calculationDataProvider.MaterialCostCategory.Handle);
				_componentItemCreatorUpdater.FillWallPanel(componentItem, woodWall, true, stockLengthProvider, Guid.Empty, Guid.Empty);

				// Each wall part becomes a child ComponentItem of the same structure, with its own
				// stock length provider. Its volumes and weight are calculated before it is added
				// to the parent.
				foreach (var wallComponent in woodWall.Parts)
				{
					var childItem = new ComponentItem
					{
						StructureId = structureId,
						StructureDbId = structureDbIdLong
					};
					childItem.Component = new ComponentWallComponent();
					childItem.Component.ProductType = ProductCategoryEnum.WallPanels;

					_componentItemCreatorUpdater.FillWallPanel(childItem, wallComponent, false, new StockLengthProvider(calculationDataProvider.MaterialCostCategory.Handle), Guid.Empty, Guid.Empty);

					ItemManagerBC.CalculateVolumesAndWeight(childItem);
					componentItem.ComponentItemsCollection.Add(childItem);
				}
			}

			// *** 2. Calculate the labor cost.

			if (calculationDataProvider.Facility == null || calculationDataProvider.LaborCostScheme == null)
			{
				 // *** cannot calculate price -> we return a cost of 0.
				return 0m;
			}

			// Runs after the children are attached, so the parent's volumes and weight are worked
			// out from a complete item tree.
			ItemManagerBC.CalculateVolumesAndWeight(componentItem);
			var costResult = pricingEngine.GetLaborCostForComponentItem(componentItem, calculationDataProvider);
			// The details are read from the item's cost breakdowns after the engine call, one
			// detail for each breakdown.
			laborCostCalculationDetails = CreateLaborCostCalculationDetails(componentItem.ItemCostBreakDowns);
			return costResult.Cost;
		}

		/// <summary>
		/// Copies each breakdown into a LaborCostCalculationDetail in enumeration order, and turns
		/// its calculation type into a string through CalculationTypeHelper.
		/// </summary>
		private IEnumerable<ILaborCostCalculationDetail> CreateLaborCostCalculationDetails(
			IEnumerable<ItemCostBreakdown> itemCostBreakdowns)
		{
			var laborCostCalculationDetails = new List<ILaborCostCalculationDetail>();
			foreach (var itemCostBreakdown in itemCostBreakdowns)
			{
				laborCostCalculationDetails.Add(new LaborCostCalculationDetail(
					itemCostBreakdown.LaborCostCategoryName,
					itemCostBreakdown.Description,
					itemCostBreakdown.CostDefinition,
					itemCostBreakdown.LaborType,
					itemCostBreakdown.WorkType,
					itemCostBreakdown.UnitCost,
					itemCostBreakdown.WorkUnits,
					CalculationTypeHelper.ConvertCalculationTypeToString(itemCostBreakdown.CalculationType)
					));
			}

			return laborCostCalculationDetails;
		}

		/// <summary>
		/// The pricing engine is taken from the same provider, so the engine and the data it prices
		/// with stay paired.
		/// </summary>
		private ICostCalculationDataProvider GetCalculationDataProvider(ComponentItem item, Guid facilityId, Guid laborCostSchemeId,
			out IPricingEngine pricingEngine)
		{
			var calculationDataProvider = new FacilityIdCostCalculationDataProvider(item, facilityId, laborCostSchemeId);
			pricingEngine = calculationDataProvider.PricingEngine;
			return calculationDataProvider;
		}

		/// <summary>
		/// A database id of 0 returns null without a lookup, as does a structure with no order
		/// transaction index. Otherwise the key and value of the index are used to load the
		/// transaction.
		/// </summary>
		private OrderTransaction GetOrderTransaction(long structureDbId)
		{
			if (structureDbId != 0)
			{
				var orderTransactionIndex = OrderTransactionManagerBC.GetOrderTransactionIdByEntity(structureDbId, typeof(Structure).Name);

				if (orderTransactionIndex != null)
				{
					return ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>().Get(orderTransactionIndex.Value.Key, orderTransactionIndex.Value.Value, false);
				}
			}

			return null;
		}

		/// <summary>
		/// For an item, the material cost category comes from the item and the material cost scheme
		/// stays empty. For a structure it is the other way round. The effective date, wastage and
		/// rounding scheme ids always come from the structure, and any missing id becomes
		/// Guid.Empty.
		/// </summary>
		private ICostingFactor GetCostingFactors(Guid entityId, Guid? entityMaterialCostCategoryId, bool entityIsItem, long? structureDbId, string itemName)
		{
			Guid materialCostSchemeId = Guid.Empty, materialCostCategoryId = Guid.Empty;
			var structureManager = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>();

			if (entityIsItem)
			{
				if (entityMaterialCostCategoryId != null)
					materialCostCategoryId = entityMaterialCostCategoryId.Value;
			}
			else
			{
				var matSchemeId = structureManager.GetMaterialCostSchemeId(structureDbId);
				materialCostSchemeId = matSchemeId.HasValue ? matSchemeId.Value : Guid.Empty;
			}

			// Get material cost effective date id and it's date.
			var matEffectiveDateId = structureManager.GetMaterialCostEffectiveDateId(structureDbId);
			var materialCostEffectiveDateId = !matEffectiveDateId.HasValue ? Guid.Empty : matEffectiveDateId.Value;
			// Called even when no effective date id exists, in which case Guid.Empty is passed.
			var materialEffectiveDate = MaterialApi.Costs.GetEffectiveDate(materialCostEffectiveDateId);

			Guid? laborSchemeId;
			// A non-blank item name takes the labor scheme set on that item in the structure; a
			// blank or whitespace name falls back to the structure's scheme.
			if (!String.IsNullOrWhiteSpace(itemName))
			{
				laborSchemeId =
					ManagerBCMapper.Instance.GetManagerBC<ItemManagerBC, Item>().GetLaborCostSchemeId(itemName, structureDbId);
			}
			else
			{
				laborSchemeId = structureManager.GetLaborCostSchemeId(structureDbId);
			}
			var laborCostSchemeId = !laborSchemeId.HasValue ? Guid.Empty : laborSchemeId.Value;

			var lengthWastageSchemeId = structureManager.GetLengthRoundingWastageSchemeId(structureDbId);
			var lengthRoundingWastageSchemeId = !lengthWastageSchemeId.HasValue ? Guid.Empty : lengthWastageSchemeId.Value;

			var quantityRoundingSchemeId = structureManager.GetQuantityRoundingWastageSchemeId(structureDbId);
			var quantityRoundingWastageSchemeId = !quantityRoundingSchemeId.HasValue ? Guid.Empty : quantityRoundingSchemeId.Value;

			var costWastageId = structureManager.GetCostWastageSchemeId(structureDbId);
			var costWastageSchemeId = !costWastageId.HasValue ? Guid.Empty : costWastageId.Value;

			return new CostingFactor(entityId, materialCostCategoryId, materialCostSchemeId, materialCostEffectiveDateId, materialEffectiveDate,
				laborCostSchemeId, lengthRoundingWastageSchemeId, quantityRoundingWastageSchemeId, costWastageSchemeId);
		}

		/// <summary>
		/// Rejects Guid.Empty with an ArgumentException. Any other id goes through the custom
		/// function, and the result may be null when no structure matches.
		/// </summary>
		private long? GetStructureDbId(Guid structureId)
		{
			if (structureId == Guid.Empty)
				throw new ArgumentException("A valid structure Id must be provided.");

			return (long?)TransactionManager.DefaultInstance
				.ExecuteCustomFunction(StructureBC.CustomFunction.GetStructureDbId, typeof(Structure), structureId);
		}

		#endregion helper methods
	}
}
