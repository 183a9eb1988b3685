/*
 * Builds or updates project items from an imported framing model, filling either a package or a
 * general item container. For each model entity item, the populate methods look for an existing
 * item with the same category, shortened name and shape through SimilarItems. When none matches
 * they create a truss, wall or ancillary item. Otherwise they update the existing item once per
 * import, using the idToItem map as the record of what was handled, and then add the model item's
 * quantities into it. Failures are collected as BrokenRule entries instead of being thrown.
 * Instance fields carry state between calls: the hanger/holddown/fastener parent-set candidate
 * list with its clear flag, the failed-item import option, and the invalid truss library
 * references.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm.Native;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.Integration;
using LormeNix.FabricatedItems;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Validation;
using LormeNix.Geometry.Utilities;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Integration.FramingModel;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.Resources;
using LormeNix.TrussBase;

namespace LormeNix.Projects.UI.Services.ImportSync
{
	public sealed partial class ItemContainerPopulator : IItemContainerPopulator
	{
		private readonly IModelFileReader _modelFileReader;
		private readonly IModelCategories _modelCategories;
		private readonly IComponentItemCreatorUpdater _componentItemCreatorUpdater;
		private readonly ItemCreatorUpdater _itemCreatorUpdater;
		private readonly IProjectsDialogService _projectsDialogService;
		private readonly Dictionary<Guid, ITruss> _trussIdToReadTruss = new Dictionary<Guid, ITruss>();
		/// <summary>
		/// Fetched once from the shared ManagerBC mapper when the populator is constructed.
		/// </summary>
		private readonly FacilityManagerBC _facilityManagerBC = ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>();
		#region Connection Matching related

		// ReSharper disable once InconsistentNaming
		private bool? _isImportAllFailedOrUndesignedItems;

		// ReSharper disable once InconsistentNaming
		private bool _clearHangerHolddownFastenerCandidateItemsList;

		/// <summary>
		/// All truss file references from the model.
		/// Used to search for the invalid truss file reference errors.
		/// </summary>
		private HashSet<string> _invalidTrussLibraryTrusses = new HashSet<string>();
		private readonly IComponentItemFieldSetter _componentItemFieldSetter;
		public ItemContainerPopulator(IModelFileReader modelFileReader, IModelCategories modelCategories,
		  IComponentItemCreatorUpdater componentItemCreatorUpdater, ItemCreatorUpdater itemCreatorUpdater, IProjectsDialogService projectDialogService, IComponentItemFieldSetter componentItemFieldSetter)
		{
			_modelFileReader = modelFileReader;
			_modelCategories = modelCategories;
			_componentItemCreatorUpdater = componentItemCreatorUpdater;
			_itemCreatorUpdater = itemCreatorUpdater;
			_projectsDialogService = projectDialogService;
			_componentItemFieldSetter = componentItemFieldSetter;
		}

		/// <summary>
		/// Puts the three-state option back to its unset (null) value.
		/// </summary>
		public void ResetImportAllFailedOrUndesignedItemsOption() => _isImportAllFailedOrUndesignedItems = null;
		private List<Item> _candidateItemsForHangerHolddownFastenerParentSetSearch = new List<Item>();

		/// <summary>
		/// Empties the parent-set candidate list and lowers the flag that asks for it to be
		/// emptied. PopulateContainerWithItems calls this itself when the flag is set and an
		/// attachable-supplying category is processed.
		/// </summary>
		public void ResetHangerHolddownFastenerParentSetCandidateItemsList()
		{
			_clearHangerHolddownFastenerCandidateItemsList = false;
			_candidateItemsForHangerHolddownFastenerParentSetSearch.Clear();
		}

		#endregion

		#region IItemContainerPopulator Members

		/// <summary>
		/// Returns false only when there are model trusses with this item's name and none of them
		/// is Designed or NotDesigned. If no truss shares the name, including when the item is not
		/// a truss, the result is true. For example, two trusses named "T1" in some other state
		/// give false.
		/// </summary>
		public bool UseModelQuantity(IModelEntityItem modelItem, IEnumerable<IModelEntityItem> allModelItems)
		{
			var filterProjectItems = allModelItems.Where(x => x.Name == modelItem.Name).OfType<IModelTruss>();

			if (filterProjectItems.Any())
			{
			return filterProjectItems.Any(x =>
			  x.ConnectionState == DesignConnectionState.Designed ||
			  x.ConnectionState == DesignConnectionState.NotDesigned
			);
		}

		return true;
		}

		/// <summary>
		/// Items exposing IItemDataProvider and component items keep their quantities on different
		/// members, so each kind is handled in its own branch. Any other item is left unchanged.
		/// </summary>
		public void SetItemQuantity(Item item, bool useModelQuantity)
		{
			var itemDataProvider = item as IItemDataProvider;
			if (null != itemDataProvider)
			{
				//Modify CalculatedQuantity if necessary (Only use size full models that have a model connection state that requires it)
				if (useModelQuantity)
					itemDataProvider.CalculatedQuantity = (float)GetItemQuantity(item);
				// Wastage is recalculated even when the model quantity is not used, so it follows
				// the current calculated quantity.
				itemDataProvider.WastageQuantity = ItemManagerBC.GetWastageQuantityForItem(item);
			}
			else if (item is ComponentItem componentItem)
			{
				//Modify CalculatedQuantity if necessary (Only use size full models that have a model connection state that requires it)
				if (useModelQuantity)
					componentItem.CalculatedQuantity = (float)GetItemQuantity(item);
				// When setup is linked to quantity, it copies the total seen through the Item base
				// type. That total is read after any new calculated quantity has been set.
				if (componentItem.LinkSetupQuantityToQuantity)
					componentItem.SetupQuantity = ((Item)componentItem).TotalQuantity;
			}
		}

		/// <summary>
		/// Sets the quantity from the consolidation group and, for BOM items, copies cost and price
		/// from the group and spreads the cost over the pieces.
		/// </summary>
		public void SetBOMItemQuantityAndPrice(Item item, IConsolidationGroup consolidationGroupItem)
		{
			var itemDataProvider = item as IItemDataProvider;
			if (null != itemDataProvider)
			{
				// Fractional group quantities are rounded up, so 2.3 becomes 3.
				itemDataProvider.CalculatedQuantity = (float)Math.Ceiling(consolidationGroupItem.Quantity);
				itemDataProvider.WastageQuantity = ItemManagerBC.GetWastageQuantityForItem(item);
			}

			if (item.ItemType == ItemAndPieceType.BOMItem && item.IsBOMItem)
			{
				item.Pricing.MaterialCost = (decimal)consolidationGroupItem.TotalCost;
				// A total price of 0.001 or less leaves the existing selling price and markup
				// untouched. Only the material cost is replaced.
				if (consolidationGroupItem.TotalPrice > 0.001f)
				{
					item.Pricing.UnitSellingPrice = (decimal)consolidationGroupItem.TotalPrice;
					// Markup percent is stored as a fraction of cost. A cost of 80 and a price of
					// 100 give (100 - 80) / 80 = 0.25. A zero cost gives 0 instead of dividing by
					// zero.
					item.Pricing.MarkupPercent = item.Pricing.MaterialCost == 0.0m
						? 0.0m
						: (item.Pricing.UnitSellingPrice - item.Pricing.MaterialCost) / item.Pricing.MaterialCost;

					item.Pricing.Markup = item.Pricing.UnitSellingPrice - item.Pricing.MaterialCost;
				}

				// With no pieces the loop does not run, so the division by a zero count never
				// happens.
				int piecesCount = item.Pieces.Count;
				foreach (var piece in item.Pieces)
				{
					// Cost is split evenly per piece and not weighted by quantity. A cost of 90
					// over 3 pieces gives a unit cost of 30, and a piece with quantity 2 then
					// totals 60.
					piece.UnitCost = item.Pricing.MaterialCost / piecesCount;
					piece.TotalCost = piece.UnitCost * (decimal)piece.Quantity;
				}
			}
		}

		/// <summary>
		/// A reference matches when it points at the model item's ID and the item is similar. If
		/// the model item has member pieces, the first piece must also agree with the reference on
		/// plies and length.
		/// </summary>
		public bool ReferenceCorrespondToModelItem(FramingModelReference reference,
		  IModelEntityItem modelItem, Item item, StructureModel structureModel, bool? itemIsInCategories = null)
		{
			bool referenceCorrepondsToItem = false;

			if (reference.ModelEntitiesId == modelItem.ID && SimilarItems(item, modelItem, structureModel, itemIsInCategories))
			{
				referenceCorrepondsToItem = true;

				if (modelItem.MemberPieces != null)
				{
					if (modelItem.MemberPieces.FirstOrDefault() is IEntityPiece firstMemberPiece)
					{
						double length = 0.0;

						// A reference without a length is compared as length 0.
						if (reference.ModelEntitiesLength != null)
							length = (double)reference.ModelEntitiesLength;

						// Plies must be equal, and the length may differ by at most
						// Tolerance.HundredthInch.
						if (firstMemberPiece.Plies != reference.ModelEntitiesPlies ||
						  Math.Abs(firstMemberPiece.Length - length) > Tolerance.HundredthInch)
						{
							referenceCorrepondsToItem = false;
						}
					}
				}
			}

			return referenceCorrepondsToItem;
		}

		/// <summary>
		/// Processes model items in groups, each represented by its first member. It fills the
		/// package, registers touched items in idToItem and returns the errors collected.
		/// </summary>
		public IList<BrokenRule> PopulatePackageWithItems(Package package, IEnumerable<IEntityItem> modelPackageItems,
		  StructureModel structureModel, Structure structure,
		  IDictionary<Guid, Item> idToItem, string path, IPricingEngine pricingEngine,
		  IList<Guid> excludedCustomHangerFastenerIds, IList<Guid> includedNailedHangerFastenerIds)
		{
			var errors = new List<BrokenRule>();

			var items = package.GetItems();

			var modelItems = modelPackageItems.OfType<IModelEntityItem>().ToList();
			// Each group is treated as one item. Its first entry drives matching and creation, and
			// the whole group is added to quantities.
			var allUniqueModelItems = GetModelEntityItems(modelItems, structureModel.SimplifiedFramingModel);
			// When there are more groups than items already carrying framing references, every
			// group creates a new item, even one that matches. For example, 5 groups against 3
			// referenced items gives true.
			bool createNewItems = allUniqueModelItems.Count() > items.Count(i => i.FramingModelReferences.Any());

			foreach (var uniqueModelItems in allUniqueModelItems)
			{
				var modelItem = uniqueModelItems.First();
				try
				{
					var item = GetExistingItem(items, modelItem, structureModel);
					// The structure component is found by the shortened model name, ignoring case.
					var existingComponent =
					structure.Components.FirstOrDefault(co => String.Equals(co.Name,
					ShortDBName(modelItem.Name), StringComparison.CurrentCultureIgnoreCase));

					if (createNewItems || item == null)
					{
						if (modelItem is IModelTruss)
						{
							CreateTruss(structure, package, uniqueModelItems, idToItem, path, modelItems, existingComponent,
							  errors, structureModel, pricingEngine);
						}
						else if (modelItem is IWall wall)
						{
							CreateWall(structure, package, wall, idToItem, structureModel, pricingEngine, items,
							  modelItems);
						}
						else
						{
							CreateAncillaryItem(structure, package, modelItem, idToItem, items,
							  new AncillaryItemSettings(), structureModel, modelItems, pricingEngine, null, path, null,
							  excludedCustomHangerFastenerIds, includedNailedHangerFastenerIds);
						}
					}
					else
					{
						var compItem = item as ComponentItem;

						// Presence in idToItem means the item was already updated in this import,
						// so later matches only add quantities.
						if (!idToItem.ContainsKey(item.Id))
						{
							//Item exists and needs to be updated
							if (compItem != null)
							{
								var createdNewItem = false;
								if (modelItem.ApplicationCategoryId == _modelCategories.TrussApplicationCategoriesID)
								{
									UpdateTruss(structure, modelItem, idToItem, path, existingComponent, compItem, errors,
									  modelItems);
								}
								else if (modelItem.ApplicationCategoryId == _modelCategories.WallApplicationCategoriesID)
								{
									UpdateWall(structure, package, modelItem, compItem, structureModel, pricingEngine,
									  idToItem,
									  items, modelItems, out createdNewItem);
								}

								// The item is registered only while no error has been recorded in
								// this call and the wall update did not replace it with a new
								// item. The error check covers errors from earlier groups too.
								if (!errors.Any() && !createdNewItem)
								{
									if (!structure.Components.Contains(compItem.Component))
										structure.Components.Add(compItem.Component);
									idToItem.Add(compItem.Id, compItem);
								}
							}
							else
							{
								// Ancillary items are updated and registered whether or not errors
								// exist.
								UpdateAncillaryItem(modelItem, item);
								idToItem.Add(item.Id, item);
							}
						}

						// Quantities are added, and every ID in the group is marked processed,
						// only for component items or for ancillary items that pass the import
						// checks.
						if (compItem != null || CanImportAsAncillaryItem(modelItem, items, new AncillaryItemSettings(),
						  idToItem.Values, modelItems, structureModel, path, excludedCustomHangerFastenerIds,
						  includedNailedHangerFastenerIds))
						{
							AccumulateModelItemInToExistingItem(uniqueModelItems, item, modelItems, structureModel);

							structureModel.ProcessedModelItemIds.AddRange(uniqueModelItems.Select(m => m.ID));
						}
					}
				}
				catch (Exception ex)
				{
					// The exception is handed to the shared handler and recorded as an error
					// naming the model item. The loop then goes on with the next group.
					ExceptionHelper.Instance.ProcessException(ex);
					errors.Add(new BrokenRule(Resource.ImportTruss_CreateItem, new[] { modelItem.Name, ex.Message }));
				}
			}

			// Every item in the package is flagged, including ones that existed before this call.
			foreach (var item in package.GetItems())
				item.IsPackageItem = true;
			return errors;
		}

		/// <summary>
		/// Walks the group's model items one by one, handling only items that belong to the given
		/// category node and are not processed yet. Matching items are created or updated as in the
		/// package path, and invalid truss library references are reported at the end.
		/// </summary>
		public IList<BrokenRule> PopulateContainerWithItems(IGroup group, ApplicationCategoryNode appCatNode,
		  Structure structure, IItemContainer itemContainer, string path, IDictionary<Guid, Item> idToItem,
		  StructureModel structureModel, IPricingEngine pricingEngine, IList<Guid> excludedCustomHangerFastenerIds,
		  IList<Guid> includedNailedHangerFastenerIds)
		{
			var errors = new List<BrokenRule>();

			var items = itemContainer.GetItems();

			var trackingIdsTableBusinessObjectType = new Dictionary<BusinessObjectType, List<TrackingPointDefinitionGroup>>();

			var ancillaryItemSettings = GetAncillaryItemSettings(appCatNode);

			// Cleared here so that the errors added at the end report only entries collected
			// during this call.
			_invalidTrussLibraryTrusses.Clear();

			var entityPieceItems = group.EntityItems.OfType<IModelEntityItem>().ToList();
			// Name lookup for existing components, ignoring case. The first component with a name
			// wins, and unnamed components are skipped.
			var existingTrussNameToComponentMap = new Dictionary<string, Component>(StringComparer.CurrentCultureIgnoreCase);
			foreach (var component in structure.Components)
				if ((component.Name != null) && (!existingTrussNameToComponentMap.ContainsKey(component.Name)))
					existingTrussNameToComponentMap[component.Name] = component;

			bool itemsAreTrusses = false;
			// Categories that supply attachables mark the items as trusses for parent-set
			// processing. A clear requested by an earlier parent-set category empties the
			// candidate list first.
			if (MgmtSchemeManagerBC.ApplicationCategoryIdsSupplyingAttachables.Contains(appCatNode.NodeTypeId))
			{
				if (_clearHangerHolddownFastenerCandidateItemsList == true)
				{
					ResetHangerHolddownFastenerParentSetCandidateItemsList();
				}
				itemsAreTrusses = true;
			}
			if (MgmtSchemeManagerBC.ApplicationCategoryIdsForParentSetProcessing.Contains(appCatNode.NodeTypeId))
			{
				// Raised so that the next attachable-supplying category starts a fresh candidate
				// list.
				_clearHangerHolddownFastenerCandidateItemsList = true;
			}
			bool itemIsInModelCategories;
			foreach (var modelItem in entityPieceItems)
			{
				//We only want to create an item if the model item is in the current item type category.
				//For example, if we're creating trusses (i.e. singles) in the current user call and model item is really a wall, skip it, because we will end up
				//with an incorrectly typed item in the Package.
				if ((!structureModel.ProcessedModelItemIds.Contains(modelItem.ID)) &&
				  _modelCategories.IsItemInCategory(modelItem, appCatNode))
				{
					try
					{
						// Worked out once per model item and passed to SimilarItems, so it is not
						// recomputed for each candidate.
						itemIsInModelCategories =
						_modelCategories.IsItemInCategories(modelItem, structureModel.ImportPatternSelectedApplicationCategories);
						var item =
						items.FirstOrDefault(candidate => SimilarItems(candidate, modelItem, structureModel, itemIsInModelCategories)); //Existing item

						if (item == null) //Needs to be created since existing related items were not found
						{
							if (modelItem is IModelTruss)
							{
								// Looks up the component through the dictionary-safe form of the
								// shortened name, matching how the map keys are compared.
								var existingComponent = existingTrussNameToComponentMap
								  .TryGetValue(ShortDBName(modelItem.Name, dictionarySafe: true), out var comp) ? comp : null;

								CreateTruss(structure, itemContainer, new IModelEntityItem[] { modelItem }, idToItem, path, entityPieceItems,
								  existingComponent, errors, structureModel, pricingEngine, trackingIdsTableBusinessObjectType, appCatNode,
								  itemsAreTrusses);
							}
							else if (modelItem is IWall wall)
							{
								CreateWall(structure, itemContainer, wall, idToItem, structureModel, pricingEngine, items,
								  entityPieceItems, appCatNode, itemsAreTrusses);
							}
							else
							{
								CreateAncillaryItem(structure, itemContainer, modelItem, idToItem, items, ancillaryItemSettings,
								  structureModel,
								  entityPieceItems, pricingEngine, null, path, appCatNode, excludedCustomHangerFastenerIds,
								  includedNailedHangerFastenerIds, itemsAreTrusses);
							}
						}
						else
						{
							var compItem = item as ComponentItem;
							if (!idToItem.ContainsKey(item.Id)) //Item exists and needs to be updated
							{
								if (compItem != null)
								{
									var createdNewItem = false;
									if (modelItem.ApplicationCategoryId == _modelCategories.TrussApplicationCategoriesID)
									{
										var existingComponent = existingTrussNameToComponentMap
										  .TryGetValue(ShortDBName(modelItem.Name, dictionarySafe: true), out var comp) ? comp : null;
										UpdateTruss(structure, modelItem, idToItem, path, existingComponent, compItem, errors,
										  entityPieceItems, appCatNode);
									}
									else if (modelItem.ApplicationCategoryId == _modelCategories.WallApplicationCategoriesID)
									{
										UpdateWall(structure, itemContainer, modelItem, compItem, structureModel, pricingEngine,
										  idToItem, items, entityPieceItems, out createdNewItem, appCatNode);
									}

									if (!errors.Any() && !createdNewItem)
									{
										if (!structure.Components.Contains(compItem.Component))
											structure.Components.Add(compItem.Component);
										// Registered only while no error has been recorded in this
										// call and the wall update did not create a replacement
										// item.
										idToItem.Add(compItem.Id, compItem);
									}
								}
								else
								{
									UpdateAncillaryItem(modelItem, item, appCatNode);
									idToItem.Add(item.Id, item);
								}
							}

							if (compItem != null || CanImportAsAncillaryItem(modelItem, items, ancillaryItemSettings, idToItem.Values,
							  entityPieceItems, structureModel, path, excludedCustomHangerFastenerIds,
							  includedNailedHangerFastenerIds))
							{
								AccumulateModelItemInToExistingItem(new[] { modelItem }, item, entityPieceItems, structureModel);
								// Only this single model item's ID is marked processed, so later
								// calls with other category nodes skip it.
								structureModel.ProcessedModelItemIds.Add(modelItem.ID);
							}

							// Only matched existing items are added to the candidate list here,
							// whether or not they were updated in this call.
							if (itemsAreTrusses == true)
							{
								_candidateItemsForHangerHolddownFastenerParentSetSearch.Add(item);
							}
						}
					}
					catch (Exception ex)
					{
						ExceptionHelper.Instance.ProcessException(ex);
						errors.Add(new BrokenRule(Resource.ImportTruss_CreateItem, new[] { modelItem.Name, ex.Message }));
					}
				}
			}

			// Each collected invalid library reference becomes one error, with the reference as
			// the message argument.
			_invalidTrussLibraryTrusses.ForEach(x =>
			  errors.Add(new BrokenRule(null, x, String.Format(Resource.ImportTruss_InvalidLibraryTrussId, x))));

			return errors;
		}

		/// <summary>
		/// An item matches when its category agrees, the model item is in the selected import
		/// categories and the names agree ignoring case. A type-specific shape comparison then
		/// decides the result.
		/// </summary>
		public bool SimilarItems(Item item, IModelEntityItem modelItem, StructureModel structureModel, bool? itemIsInCategories = null)
		{
			bool similarCategory;
			// A model item without a category matches items that have no category or have the wall
			// category.
			if (modelItem.ApplicationCategoryId != Guid.Empty)
			{
				similarCategory = item.ApplicationCategoryId == modelItem.ApplicationCategoryId;
			}
			else similarCategory = item.ApplicationCategoryId == null ||
			  item.ApplicationCategoryId == _modelCategories.WallApplicationCategoriesID;

			// Resolved from the import pattern only when the caller did not supply it.
			if (!itemIsInCategories.HasValue)
				itemIsInCategories = _modelCategories.IsItemInCategories(modelItem, structureModel.ImportPatternSelectedApplicationCategories);

			if (itemIsInCategories.Value &&
			  similarCategory && String.Equals(item.Name, ShortDBName(modelItem.Name), StringComparison.CurrentCultureIgnoreCase))
			{
				// The item type chooses the comparison. A size-full item that is not a
				// CompositeItem, or a simple item that is not an IndividualItem, returns false.
				if (item.ItemType == ItemAndPieceType.ComponentItem)
				{
					return AreSimilarComponentAndModelItems((ComponentItem)item, modelItem);
				}
				if (item.ItemType == ItemAndPieceType.SizeFullItem || item.ItemType == ItemAndPieceType.SizeFullItemKit)
				{
					if (item is CompositeItem)
					{
						return AreSimilarCompositeAndModelItems((CompositeItem)item, modelItem);
					}
				}

				if (item.ItemType == ItemAndPieceType.SimpleItem || item.ItemType == ItemAndPieceType.SimpleItemKit)
				{
					if (item is IndividualItem individualItem)
					{
						return AreSimilarIndividualAndModelItems(individualItem, modelItem);
					}
				}
			}

			return false;
		}

		#endregion


	}
}
