using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessManagers.SystemConfiguration;
using LormeNix.Administration.BusinessManagers.UserManagement;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.UI.Services;
using LormeNix.Integration.Production;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Management.ProductionSortAdapter.Properties;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Groups;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.SapphireConnector;
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Infrastructure.LogonComponent;

namespace LormeNix.Management.ProductionSortAdapter
{
	public partial class ProductionSortAdapter : DialogService, IProductionSortAdapter
	{
		#region Private Methods
		private void GetProductionFileDeliveryDateFromInvoiceGroup(InvoiceGroup invoiceGroup, IEnumerable<ProductionScheduleTrackingPoint> facilityProductionScheduleTrackingPoints)
		{
			// Only the first production schedule tracking point defined for invoice groups is
			// used. The invoice group's own tracking point wins; the order transaction's tracking
			// point is the fallback. If neither exists, the previous delivery date is left as it
			// was.
			var productionScheduleTP = facilityProductionScheduleTrackingPoints.FirstOrDefault(pstp => pstp.BusinessObjectType == BusinessObjectType.InvoiceGroup);
			if (productionScheduleTP == null)
				return;

			var trackingPoint = invoiceGroup.TrackingPoints.FirstOrDefault(tp => tp.TrackingPointDefinitionId == productionScheduleTP.TrackingPointDefinitionId);
			if (trackingPoint == null)
				trackingPoint = _currentOrderTransaction.TrackingPoints.FirstOrDefault(tp => tp.TrackingPointDefinitionId == productionScheduleTP.TrackingPointDefinitionId);

			if (trackingPoint != null)
				_productionFileDeliveryDate = trackingPoint.TrackingPointDate;
		}

		/// <summary>
		/// Builds one "type reference" line per selected context part, ordered by context type.
		/// Parts whose record cannot be found, and library or frame item parts, give no line. An
		/// empty or null selection returns an empty list.
		/// </summary>
		private IEnumerable<string> GetDataContextInfo(IEnumerable<DataContextPart> currentDataSelection)
		{
			var result = new List<string>();

			if (currentDataSelection == null || !currentDataSelection.Any())
				return result;

			foreach (var dc in currentDataSelection.OrderBy(dc => dc.ContextType))
			{
				var typeName = GetDataContextTypeName(dc.ContextType);
				string refName = null;

				switch (dc.ContextType)
				{
					case DataContextType.Batch:
						var productionGroup = GetProductionGroupFromDataContextPart(dc);
						if (productionGroup != null)
							refName = productionGroup.Reference;
						break;
					case DataContextType.CallOff:
						var deliveryGroup = GetDeliveryGroupFromDataContextPart(dc);
						if (deliveryGroup != null)
							refName = deliveryGroup.Reference;
						break;
					case DataContextType.Bundle:
						var bandingPack = GetBandingPackFromDataContextPart(dc);
						if (bandingPack != null)
							refName = bandingPack.Reference;
						break;
					case DataContextType.Structure:
						var structure = GetStructureFromDataContextPart(dc);
						if (structure != null)
							refName = structure?.Reference;
						break;
					case DataContextType.Set:
						var set = GetSetFromDataContextPart(dc);
						if (set != null)
							refName = set?.Name;
						break;
					case DataContextType.Item:
						var item = GetItemFromDataContextPart(dc);
						if (item != null)
							refName = item.Name;
						break;
					case DataContextType.Invoice:
						var invoiceGroup = GetInvoiceGroupFromDataContextPart(dc);
						if (invoiceGroup != null)
							refName = invoiceGroup.Reference;
						break;
					case DataContextType.Transaction:
						var orderTransaction = GetOrderTransactionFromDataContextPart(dc);
						if (orderTransaction != null)
							refName = orderTransaction.Reference;
						break;
					case DataContextType.FrameItem:
						break;
					case DataContextType.ItemLibrary:
						break;
					case DataContextType.StructureLibrary:
						break;
					case DataContextType.SetLibrary:
						break;
				}

				// A part is skipped when its reference or name is blank, so the list can be
				// shorter than the selection.
				if (!string.IsNullOrWhiteSpace(refName))
					result.Add(typeName + " " + refName);
			}

			return result;
		}
		/// <summary>
		/// Library context types and unknown values map to an empty string; they never produce a
		/// line above because they never get a reference.
		/// </summary>
		private string GetDataContextTypeName(DataContextType dcType)
		{
			string result;

			switch (dcType)
			{
				case DataContextType.Batch:
					result = Resources.DataContextType_Batch;
					break;
				case DataContextType.Bundle:
					result = Resources.DataContextType_Bundle;
					break;
				case DataContextType.CallOff:
					result = Resources.DataContextType_CallOff;
					break;
				case DataContextType.FrameItem:
					result = Resources.DataContextType_FrameItem;
					break;
				case DataContextType.Invoice:
					result = Resources.DataContextType_Invoice;
					break;
				case DataContextType.Item:
					result = Resources.DataContextType_Item;
					break;
				case DataContextType.Set:
					result = Resources.DataContextType_Set;
					break;
				case DataContextType.Structure:
					result = Resources.DataContextType_Structure;
					break;
				case DataContextType.Transaction:
					result = Resources.DataContextType_Transaction;
					break;
				case DataContextType.ItemLibrary:
					result = string.Empty;
					break;
				case DataContextType.StructureLibrary:
					result = string.Empty;
					break;
				case DataContextType.SetLibrary:
					result = string.Empty;
					break;
				default:
					result = string.Empty;
					break;
			}

			return result;
		}

		/// <summary>
		/// Creates the production sort method common data.
		/// </summary>
		/// <param name="selectedSchemeId">The selected scheme identifier.</param>
		/// <param name="entities">The entities.</param>
		/// <returns></returns>
		private ProductionSortMethodCommonData CreateProductionSortMethodCommonData(Guid? selectedSchemeId, IEnumerable<IProductionItem> entities)
		{
			var trussModelReference = string.Empty;
			var orderedByName = string.Empty;
			var customerName = string.Empty;
			var siteName = string.Empty;
			var siteStreet = string.Empty;
			var siteStreet2 = string.Empty;
			var siteCity = string.Empty;
			var siteStateZip = string.Empty;
			var transactionStatus = string.Empty;
			var productionFileDeliveryDateDisplay = string.Empty;
			var productionFileDateDisplay = string.Empty;
			var lengthRoundingWastageSchemeId = 1;
			Guid? lengthRoundingWastageSchemeIdSelected = null;
			var currentOrderTransReference = string.Empty;
			var currentProjectReference = string.Empty;
			var structureModelId = Guid.Empty;
			var currentOrderTransName = string.Empty;
			var currentProjectName = string.Empty;

			// The "ordered by" name is always the logged-in user, not the customer contact on the
			// order.
			var currentUser = ManagerBCMapper.Instance.GetManagerBC<EmployeeManagerBC, Employee>().GetEmployeeByUserId(LogonAPI.Instance.CurrentlyLoggedInUserId);
			if (currentUser != null)
				orderedByName = currentUser.FirstName + " " + currentUser.LastName;

			if (_currentOrderTransaction != null)
			{
				var customer = ManagerBCMapper.Instance.GetManagerBC<CompanyProfileManagerBC, CompanyProfile>().Get(_currentOrderTransaction.CustomerId, null, false);
				if (customer != null)
					customerName = customer.Name;

				var transactionStatusItem = ManagerBCMapper.Instance.GetManagerBC<TransactionStatusManagerBC, TransactionStatus>().Get(_currentOrderTransaction.TransactionStatusesId, null, false);
				if (transactionStatusItem != null)
					transactionStatus = transactionStatusItem.StatusName;

				currentOrderTransReference = _currentOrderTransaction.Reference;
				currentOrderTransName = _currentOrderTransaction.Name;

				if (_currentProject != null)
				{
					currentProjectReference = _currentProject.Reference;
					currentProjectName = _currentProject.Name;
				}
			}

			if (_currentStructure != null)
			{
				trussModelReference = _currentStructure.Reference;

				if (_currentStructure.JobSiteInfo != null)
				{
					siteName = _currentStructure.JobSiteInfo.SiteName;   //We now want to use and display the site name from storage when opening a production file.

					if(_currentStructure.JobSiteInfo.PostalAddress != null)
					{
						siteStreet = _currentStructure.JobSiteInfo.PostalAddress.Street;
						siteStreet2 = _currentStructure.JobSiteInfo.PostalAddress.Street2;
						siteCity = _currentStructure.JobSiteInfo.PostalAddress.City;
						siteStateZip = _currentStructure.JobSiteInfo.PostalAddress.State + " " + _currentStructure.JobSiteInfo.PostalAddress.PostalCode;
					}
				}

				// The pricing multiplier is passed as the length rounding wastage scheme value,
				// while the structure's own scheme id travels separately as the selected scheme.
				lengthRoundingWastageSchemeId = _currentStructure.PricingMultiplier;
				lengthRoundingWastageSchemeIdSelected = _currentStructure.LengthRoundingWastageSchemeId;
				// ModelId is read with .Value, so a current structure must have a model id here,
				// or this throws.
				structureModelId = _currentStructure.ModelId.Value;
			}

			if (_productionFileDeliveryDate.HasValue)
			{
				// The stored delivery date is converted to local time before it is shown, and the
				// same text fills both the delivery date and the production file date.
				productionFileDeliveryDateDisplay = _productionFileDeliveryDate.Value.ToLocalTime().ToShortDateString();
				productionFileDateDisplay = _productionFileDeliveryDate.Value.ToLocalTime().ToShortDateString();
			}

			var productItemIds = new List<long>();
			ItemDetails itemDetails;
			// Distinct database ids are collected so the cost-breakdown query asks for each stored
			// item only once, even when several production items map to it.
			foreach (var productionItem in entities)
			{
				if (_itemIdMap.TryGetValue(productionItem.EntityItemId, out itemDetails))
				{
					if (!productItemIds.Contains(itemDetails.ItemDbId))
					{
						productItemIds.Add(itemDetails.ItemDbId);
					}
				}
			}

			var itemDict = ManagerBCMapper.Instance.GetManagerBC<ItemCostBreakdownManagerBC, ItemCostBreakdown>().GetItemCostBreakdownWorkUnitTotalsByItemsID(productItemIds);

			// The labor type list is read once and split into setup and assembly work type ids, so
			// each item below is checked against these two sets.
			var setupOrAssemblyLabors = ManagerBCMapper.Instance.GetManagerBC<LormeNix.Administration.BusinessManagers.MaterialsLaborCostingConfiguration.LaborWorkTypeManagerBC, LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration.LaborWorkType>().GetAllItems() as IList<LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration.LaborWorkType>;
			var setupLaborWorkTypeIds = setupOrAssemblyLabors.Where(lwt => lwt.LaborTypeId == LormeNix.Common.BusinessEntities.SystemConfiguration.SystemSelectionListItemIds.LaborTypeSetup)
															  .Select(lwt => lwt.Id);
			var productionLaborWorkTypeIds = setupOrAssemblyLabors.Where(lwt => lwt.LaborTypeId == LormeNix.Common.BusinessEntities.SystemConfiguration.SystemSelectionListItemIds.LaborTypeAssembly)
																   .Select(lwt => lwt.Id);

			foreach (var item in entities.OfType<ProductionItem>())
			{
				if (item != null && _itemIdMap.TryGetValue(item.EntityItemId, out itemDetails))
				{
					item.ProjectReference = currentProjectReference;
					item.OrderTransactionReference = currentOrderTransReference;
					item.StructureReference = itemDetails.StructureReference;
					item.ProjectName = currentProjectName;
					item.OrderTransactionName = currentOrderTransName;
					item.StructureName = itemDetails.StructureName;

					// Use the current structure if there is one, otherwise load the item's structure,
					// to get the Delivery and Production Group References.
					var strict = _currentStructure ?? ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>().Get(itemDetails.StructureId, null, false);

                    // Items with no cost-breakdown entry keep whatever setup and production work
                    // units they already had; only items found here get new totals.
                    if (itemDict.TryGetValue(itemDetails.ItemDbId, out var dict))
					{
						decimal setupWorkUnits = 0;
						decimal productionWorkUnits = 0;

						// Work units are summed per labor work type, and null values count as
						// zero. For example, setup types with 1.5 and null plus assembly types
						// with 2 and 3 give SetupWorkUnits 1.5 and ProductionWorkUnits 5.
						foreach (var workUnit in dict.Where(wu => setupLaborWorkTypeIds.Contains(wu.Key)))
							setupWorkUnits += ((decimal?)workUnit.Value).GetValueOrDefault();

						foreach (var workUnit in dict.Where(wu => productionLaborWorkTypeIds.Contains(wu.Key)))
							productionWorkUnits += ((decimal?)workUnit.Value).GetValueOrDefault();

						item.SetupWorkUnits = setupWorkUnits;
						item.ProductionWorkUnits = productionWorkUnits;
					}

					// Batch and call-off scopes already know one group reference from the data
					// context, so only the other group kind is looked up on the structure. Any
					// other scope looks up both. A missing structure yields empty references, not
					// "NONE".
					if (itemDetails.DcPart.ContextType == DataContextType.Batch) // Current item selected is from a Production Batch
					{
						item.ProductionGroupReference = itemDetails.GroupReference;
						item.DeliveryGroupReference = strict == null ? string.Empty : GetProductionItemGroupReference(strict.DeliveryGroups, itemDetails.ItemId);
					}
					else if (itemDetails.DcPart.ContextType == DataContextType.CallOff) // Current item selected is from a Delivery Batch
					{
						item.DeliveryGroupReference = itemDetails.GroupReference;
						item.ProductionGroupReference = strict == null ? string.Empty : GetProductionItemGroupReference(strict.ProductionGroups, itemDetails.ItemId);
					}
					else
					{
						item.DeliveryGroupReference = strict == null ? string.Empty : GetProductionItemGroupReference(strict.DeliveryGroups, itemDetails.ItemId);
						item.ProductionGroupReference = strict == null ? string.Empty : GetProductionItemGroupReference(strict.ProductionGroups, itemDetails.ItemId);
					}
				}
			}

			// selectedSchemeId must have a value; .Value throws when it is null.
			return new ProductionSortMethodCommonData(_currentFacilityId, selectedSchemeId.Value, trussModelReference, _currentFramingModelPath, lengthRoundingWastageSchemeId, entities, _sortedItemsContainsWalls, orderedByName, customerName, siteName, siteStreet, siteStreet2, siteCity, siteStateZip, transactionStatus, productionFileDeliveryDateDisplay, productionFileDateDisplay, lengthRoundingWastageSchemeIdSelected, _currentProductionGroupReference, currentOrderTransReference, currentProjectReference, structureModelId);
		}

		/// <summary>
		/// Returns the reference of the only group whose item list contains the item, "NONE" when
		/// no group does, and "MULTIPLE" when two or more do. Every group is visited so the count
		/// is exact; the reference kept is the one from the first match.
		/// </summary>
		private string GetProductionItemGroupReference(IEnumerable<StructureGroup> groups, Guid itemId)
		{
			var founded = 0;
			var name = string.Empty;
			var ma = ManagerBCMapper.Instance.GetManagerBC<GroupManagerBC, Group>();
			foreach (var g in groups)
			{
				if (ma.GetItemIdsInGroup(g).Any(kvp => kvp.Key == itemId))
				{
					founded++;
					if (founded == 1)
						name = g.Reference;
				}
			}

			switch (founded)
			{
				case 1:
					return name;
				case 0:
					return "NONE";
				default:
					return "MULTIPLE";
			}
		}

		/// <summary>
		/// Returns the model entity id used for the map, or null when the item is null or has no
		/// framing model references. An explicit modelEntitiesId takes priority over the item's
		/// first framing model reference.
		/// </summary>
		private Guid? PopulateModelItemAndPieceMap(Item item, Guid? modelEntitiesId, DataContextPart dcPart, Structure structure, string groupReference)
		{
			Guid? modelEntityId = null;
			if (item != null && item.FramingModelReferences.Any())
			{
				if (modelEntitiesId.HasValue)
					modelEntityId = modelEntitiesId.Value;
				else
					modelEntityId = item.FramingModelReferences[0].ModelEntitiesId;

				AddModelAndPieceIDsToMap(
					modelEntityId.Value,
					item.Id,
					item.DatabaseId.GetValueOrDefault(),
					item.GetAllPieces(),
					dcPart,
					structure,
					groupReference);
			}
			return modelEntityId;
		}

		/// <summary>
		/// Adds the model id to item id and model piece ids to item piece ids to the lookup maps.
		/// </summary>
		/// <param name="modelItemId">The model item id.</param>
		/// <param name="itemId">The item id.</param>
		/// <param name="allPieces">All pieces.</param>
		/// <param name="dcPart">The data context part for this item</param>
		private void AddModelAndPieceIDsToMap(Guid modelItemId, Guid itemId, long itemDbId, IEnumerable<Piece> allPieces, DataContextPart dcPart, Structure structure, string groupReference)
		{
			// The first registration of a model item wins; later calls with the same model id
			// leave the item map and its pieces unchanged.
			if (allPieces == null)
				return;

			if (_itemIdMap.ContainsKey(modelItemId))
				return;

			_itemIdMap.Add(modelItemId, new ItemDetails(itemId, itemDbId, dcPart, structure, groupReference));

			//For each piece in these pieces, if they refer back to a model entity then lets track them.
			foreach (var piece in allPieces)
			{
				// Pieces without a model piece id are not tracked, and a model piece id already
				// mapped keeps its first item piece id.
				if (piece.ModelEntityPieceId != null && !_pieceIdMap.ContainsKey(piece.ModelEntityPieceId.Value))
					_pieceIdMap.Add(piece.ModelEntityPieceId.Value, piece.Id);
			}
		}

		/// <summary>
		/// Update the ModelEntities in the production entity groups with the DL ids instead since the model only goes to level 1.
		/// This looks at each entity items and its model provider id, then checks to see if its a model entity
		/// in the _itemIdMap, if it is then it changes the model provider id to the dl item guid and the
		/// model entity item id to the actual model item guid.
		/// </summary>
		/// <param name="productionEntityGroups">The entity groups.</param>
		/// <param name="resetEntityQuantities">Should entity quantities be reset</param>
		private void FixupComponentItemDataInSortedEntityGroups(IEnumerable<IProductionEntityGroup> productionEntityGroups, bool resetEntityQuantities)
		{
			if (productionEntityGroups == null)
				return;

			//For each entitygroup
			foreach (var entityGroup in productionEntityGroups)
			{
				//For each memberEntity
				foreach (var entity in entityGroup.Entities)
				{
					//Attempt to find the DL item from the map.
					ItemDetails itemData;
					// Entities with no mapped model item, or that are not ProductionEntity, keep
					// their model ids untouched.
					if (!_itemIdMap.TryGetValue(entity.EntityId, out itemData))
						continue;

					var productionEntity = entity as ProductionEntity;
					if (productionEntity == null)
						continue;

					productionEntity.EntityId = itemData.ItemId;
					productionEntity.EntityDbId = itemData.ItemDbId;

					//Reset quantity based on multiplier - known exception
					if (!resetEntityQuantities) continue;

					//Since we need to allow 1 line per entity, we must reset the entity quantities to what they should be.
					//Since they were manipulated by the Ert engine for multiplier valid bins, etc. and those things result in an incorrect screen display.
					//A user would accidentally save, and that would corrupt the data!
					if (_currentStructure != null)
						productionEntity.Quantity = productionEntity.Quantity / _currentStructure.PricingMultiplier;
				}
			}
		}

		/// <summary>
		/// Updates the sorted members with the DL ItemId and DL PieceId instead of the model item and piece ids
		/// This does a lookup in the _itemIdMap to translate model item id to dl item id and in the 
		/// _pieceIdMap to translate model piece id to dl piece id.
		/// </summary>
		/// <param name="sortedMembers">The sorted members.</param>
		private void FixupComponentItemDataInSortedMembers(IEnumerable<IProductionSortedMemberGroup> sortedMembers)
		{
			if (sortedMembers == null)
				return;

			//For each memberGroup
			foreach (var memberGroup in sortedMembers)
			{
				//For each member
				foreach (var member in memberGroup.Members)
				{
					ItemDetails itemData;
					Guid pieceId;

					// Parent ids are only rewritten for ProductionSortedMember instances; other
					// member types are read but not changed.
					var pm = member as ProductionSortedMember;

					//Reset the model item id to the dl items id.
					if (_itemIdMap.TryGetValue(member.ParentId, out itemData))
					{
						if (pm != null)
						{
							pm.ParentId = itemData.ItemId;
							pm.ParentDbId = itemData.ItemDbId;
						}
					}

					//Reset the model piece id to the item's piece id.
					if (_pieceIdMap.TryGetValue(member.PieceId, out pieceId))
					{
						// The item is looked up by itemData from the parent lookup above. If the
						// parent was not in the map, itemData is null here, so the parent lookup
						// must succeed before the piece mapping can be applied.
						var item = _sortedItems.FirstOrDefault(c => c.Id == itemData.ItemId);
						if (item != null)
						{
							//NOTE: We fix piece id here since this is used as a key in Hasii and Wait&Cut screens and it should prevent 
							//the problem of DL Extension inserting pieces and the resulting effect.
							var piece = item.GetAllPieces().FirstOrDefault(p => p.Id == pieceId);
							if (piece != null && pm != null)
							{
								pm.PieceId = piece.Id;
								pm.PieceDbId = piece.DatabaseId.GetValueOrDefault();

								pm.ActualMemberVolume = piece.ActualVolume;
								pm.NominalMemberVolume = piece.NominalVolume;
							}
						}
					}
				}
			}
		}
		#endregion
	}
}
