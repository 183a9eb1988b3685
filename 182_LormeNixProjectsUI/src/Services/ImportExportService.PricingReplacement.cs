/*
 * Turns imported non-model ancillary and service entries into items on a container, and copies
 * pricing and other data from an imported structure onto the model and BOM items already in a
 * structure. Ancillary entries whose material cannot be found are sent through the manual-item
 * path instead. Ancillary items with a positive aggregate set number are queued in
 * _aggregatedItems, and ProcessAggregateSets later swaps those numbers for real set ids through
 * _setIdMap. Pricing replacement walks the structure and its sets recursively, pairing each
 * existing item with an imported entity by model reference or, failing that, by material, length,
 * application category and ply, and it records a broken rule for each item that finds no pair. The
 * truss import completion handler turns a background worker's outcome into
 * _modelOrTrussImportErrors.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Security.Cryptography;
using System.Windows;

using Microsoft.Win32;

using LormeNix.Administration.BusinessEntities.ProductServices;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.EntityTypes;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.Utilities.IO;
using LormeNix.Foundation.Validation;
using LormeNix.Geometry.ImportExport;
using LormeNix.Infrastructure.AuditTracking.Entity;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.UI.SpecialAssemblies;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Projects.UI.Controls.Structures;
using LormeNix.Projects.UI.Dialogs;
using LormeNix.Projects.UI.Validation;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ITSEntities.Enums;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.ImportExport;
using LormeNix.ProjectManagement.BusinessLogic.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;

using Unity;

using AreaCategory = LormeNix.MaterialManagement.BusinessModel.AreaCategory;
using HandleBasedDevelopable = LormeNix.Geometry.HandleBasedDevelopable;
using InformationType = LormeNix.Fusion.Resources.InformationType;
using LocalizationHelper = LormeNix.Common.Resources.LocalizationHelper;
using MaterialProduct = LormeNix.MaterialManagement.BusinessModel.MaterialProduct;
using Tolerance = LormeNix.Geometry.Utilities.Tolerance;
using UnitOfMeasure = LormeNix.ProjectManagement.BusinessEntities.ITSEntities.Enums.UnitOfMeasure;

namespace LormeNix.Projects.UI.Services
{
	public partial class ImportExportService : StructureServiceBase
	{
		/// <summary>
		/// Handles entries in order and stops at the first failure, returning false with brokenRule
		/// set. Items added before the failure stay in the container. Each entry's Item is cast to
		/// ImportExportAncillaryItem, so any other payload throws, and the catch reports that as a
		/// broken rule.
		/// </summary>
		private bool PopulateContainerWithNonModelAncillaryItems(LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Structure structure, LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.OrderTransaction orderTransaction, LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.IItemContainer itemContainer, List<LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.ImportExport.ImportExportEntity> itemsToImport, out LormeNix.Foundation.Validation.BrokenRule brokenRule)
		{
			// Broken rule added below in these calls
			brokenRule = null;
			foreach (ImportExportEntity entity in itemsToImport)
			{
				try
				{
					ImportExportAncillaryItem importedAncillaryItem = (ImportExportAncillaryItem)entity.Item;
					// The material and application category ids are resolved first because the
					// cost-category lookup takes the material category id, and the material search
					// needs all three.
					Guid? matId = FindMatCatId(importedAncillaryItem.MaterialCategoryName);
					Guid? appId = FindAppCatId(importedAncillaryItem.ApplicationCategoryName);
					Guid? matCostId = FindMaterialCostCategoryId(null, importedAncillaryItem.MaterialCostCategoryName, matId, structure);
					IMaterialProduct material = FindMaterial(entity.Name, importedAncillaryItem.LabelSuffix, importedAncillaryItem.Description, importedAncillaryItem.MaterialCategoryName, importedAncillaryItem.ApplicationCategoryName, matCostId, importedAncillaryItem.MaterialName, importedAncillaryItem.UserDefinedMaterial, appId, matId, structure);
					if (material == null)
					{
						// since nonmodel manual items can be sent in, we are just going to create
						// a manual item from the data we have.  A substitute if you will, for the ancillary item.
						ImportExportEntity manualItemSubstitute = CreateSubstituteManualImportExportItem(entity);
						// The substitute goes through the manual-item path as a one-element list,
						// so that path's brokenRule becomes this method's result when it fails.
						if (!PopulateContainerWithNonModelManualItems(structure, orderTransaction, itemContainer, new List<ImportExportEntity> { manualItemSubstitute }, out brokenRule))
						{
							return false;
						}
						// Broken rule added above in these calls
						continue;
					}

					// Converts the material into one individual item with the imported cost and
					// actual lengths. If the converter returns some other type, the as-cast gives
					// null, the next line throws, and the catch reports it.
					IndividualItem item = _itemCreatorUpdater.ConvertMaterial2Item(material, 1, importedAncillaryItem.CostLength, importedAncillaryItem.ActualLength, entity.Name, _facility, _controller.PricingEngine, orderTransaction.Id, structure.Id) as IndividualItem;
					item.ItemType = ItemAndPieceType.AncillaryItem;
					item.ApplicationCategoryId = appId;
					item.ReportGroupId = GetReportGroupIdInTargetSystem(importedAncillaryItem.ReportGroupName);
					item.Piece.PieceType = ItemAndPieceType.AncillaryItem;
					// A ply of 0 leaves the piece's existing ply count untouched.
					if (importedAncillaryItem.Ply != 0)
					{
						item.Piece.PlyCount = (byte)importedAncillaryItem.Ply;
					}

					// Runs after ApplicationCategoryId is assigned above, so the report group data
					// is derived from the imported category.
					SetItemReportGroupData(item, item.ApplicationCategoryId, item.Piece.MaterialCategoriesID);
					// Failure is detected only through brokenRule here; the boolean return is not
					// checked.
					SetItemPricingAndOtherData(item, entity, orderTransaction, out brokenRule);
					if (brokenRule != null)
					{
						return false;
					}

					// The import's set number is not a set id yet. For example, an item with
					// AggregateSetId 3 waits in the list until _setIdMap holds key 3.
					if (importedAncillaryItem.AggregateSetId > 0)
					{
						_aggregatedItems.Add(new Tuple<IndividualItem, int>(item, importedAncillaryItem.AggregateSetId));
					}

					// Tracking points are set after the item is attached to its parent.
					ItemBC.AddItemToParent(item, itemContainer);
					_itemManagerBC.SetTrackingPointsForItem(item, _facility);
				}
				catch (Exception ex)
				{
					// Any exception while building this entry ends the whole import with the
					// exception wrapped as the broken rule.
					brokenRule = new BrokenRule(ex);
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Each entry must name a service in _serviceList, compared case-insensitively. The first
		/// unknown name fails the call, and services added for earlier entries stay in the
		/// container.
		/// </summary>
		private bool PopulateContainerWithNonModelServiceItems(LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Structure structure, LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.OrderTransaction orderTransaction, LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.IItemContainer itemContainer, List<LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.ImportExport.ImportExportEntity> itemsToImport, out LormeNix.Foundation.Validation.BrokenRule brokenRule)
		{
			brokenRule = null;

			foreach (var itemToImport in itemsToImport)
			{
				Service service = _serviceList.FirstOrDefault(s => s.Name.Equals(itemToImport.Name, StringComparison.InvariantCultureIgnoreCase));
				if (service == null)
				{
					brokenRule = new BrokenRule(string.Format(ProjectManagement.Resources.Resource.ImportExport_CannotFindNonModelServiceError, itemToImport.Name));
					return false;
				}

				try
				{
					ImportExportServiceItem serviceItem = (ImportExportServiceItem)itemToImport.Item;

					// If the mapper returns another manager type, the as-cast gives null and this
					// call throws, which the catch below turns into a broken rule.
					var trItem = (LormeNix.Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC("TransactionService") as LormeNix.ProjectManagement.BusinessManagers.ProductServices.TransactionServiceManagerBC).CreateTransactionService(itemContainer as BaseEntity, service, _controller.PricingEngine);

					// When a service-level report group relationship exists, it supplies both the
					// report group and the item settings; otherwise those keep the values from
					// creation.
					var reportGroupRelationship = LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration.ReportGroupRelationshipManagerBC.GetReportGroupRelationship(service.Id, null,
						LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration.ReportGroupRelationshipType.Service);
					if (reportGroupRelationship != null)
					{
						trItem.ReportGroupId = reportGroupRelationship.ReportGroupId;
						trItem.ItemSettingsId = reportGroupRelationship.ItemSettingsId;
					}

					// Imported quantity, hours and tax flag are copied as they are, while unit of
					// measure and rounding factor are translated to the target's values.
					trItem.TotalQuantity = serviceItem.Quantity;
					trItem.UnitOfMeasure = MapUnitOfMeasure(serviceItem.UnitOfMeasure);
					trItem.ActualMeasurement = serviceItem.NumberOfHours;
					trItem.RoundingFactor = MapRoundingFactor(serviceItem.RoundingFactor);
					trItem.CanApplyTax = serviceItem.ApplyTax;

					SetItemPricingAndOtherData(trItem, itemToImport, orderTransaction, out brokenRule);
					if (brokenRule != null)
					{
						return false;
					}

					// The service is added straight to the container's item list, without
					// ItemBC.AddItemToParent and without setting tracking points.
					itemContainer.GetItems().Add(trItem);
				}
				catch (Exception ex)
				{
					brokenRule = new BrokenRule(ex);
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Error takes precedence over Result. An enumerable of broken rules is stored as it is,
		/// any other non-null result is wrapped in a message, and a null result leaves
		/// _modelOrTrussImportErrors unchanged.
		/// </summary>
		private void TrussImportProcessCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			if (e.Error != null)
			{
				_modelOrTrussImportErrors = new[] { new BrokenRule(e.Error) };
			}
			else if (e.Result is IEnumerable<BrokenRule>)
			{
				_modelOrTrussImportErrors = (IEnumerable<BrokenRule>)e.Result;
			}
			else if (e.Result != null)
			{
				string message = string.Format(ProjectManagement.Resources.Resource.ImportExport_UnknownTrussImportError, e.Result.ToString());
				_modelOrTrussImportErrors = new[] { new BrokenRule(message) };
			}
		}

		/// <summary>
		/// Runs the non-model import (passing true) and then builds the set id map. Each queued
		/// item gets the id mapped to its number, and an item whose number has no entry keeps its
		/// current AggregateSetId.
		/// </summary>
		private bool ProcessAggregateSets(LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Structure structure, LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.OrderTransaction orderTransaction, ImportExportStructure importExportStructure, string dataToImportPath, out LormeNix.Foundation.Validation.BrokenRule brokenRule)
		{
			if (!ImportNonModelItems(structure, orderTransaction, importExportStructure, dataToImportPath, true, out brokenRule))
			{
				return false;
			}

			BuildSetIdMap(structure, importExportStructure);
			foreach (Tuple<IndividualItem, int> itemData in _aggregatedItems)
			{
				Guid setId;
				if (_setIdMap.TryGetValue(itemData.Item2, out setId))
				{
					itemData.Item1.AggregateSetId = setId;
				}
			}

			return true;
		}

		/// <summary>
		/// Starts the recursive walk at the structure itself with an empty hierarchy path. The
		/// order transaction is summed one final time only when no item produced a broken rule.
		/// </summary>
		private IEnumerable<BrokenRule> ReplacePricingAndOtherDataForAllModelItems(LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Structure structure, LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.OrderTransaction orderTransaction, ImportExportStructure importExportStructure)
		{
			// note: the importExportItemContainer is NOT null or else we could not have gotten this far.
			IEnumerable<BrokenRule> brokenRules = ReplacePricingAndOtherDataInContainer(orderTransaction, importExportStructure, structure, importExportStructure, "");
			if (!brokenRules.Any())
			{
				// if no broken rules, sum in the new One to One pricing.
				_controller.PricingEngine.SumPricingToOT(orderTransaction);
			}
			return brokenRules;
		}

		private IEnumerable<BrokenRule> ReplacePricingAndOtherDataInContainer(LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.OrderTransaction orderTransaction, ImportExportStructure importExportStructure, IItemContainer itemContainer, IImportExportItemContainer importExportItemContainer, string itemContainerHierarchy)
		{
			List<BrokenRule> brokenRules = new List<BrokenRule>();
			// A set searched against the whole imported structure takes no container-level data
			// from it.
			IImportExportItemContainer matchingImportExportItemContainer = itemContainer is Set && importExportItemContainer == importExportStructure ? null : importExportItemContainer;
			// Only items with a framing model reference or a BOM flag are paired; all other items
			// keep their current pricing.
			foreach (var item in itemContainer.GetItems().Where(i => i.FramingModelReferences.Any() || i.IsBOMItem))
			{
				string itemHierarchy = BuildItemHierarchy(itemContainerHierarchy, item.Name);
				// 290371: Adding Back Preserved Pricing From a Controlling Import
				IImportExportItemContainer actualItemLocation;
				// The search also descends into nested imported sets, and actualItemLocation
				// reports the imported container under which the match was found.
				ImportExportEntity matchingItem = FindImportExportModelItem(item, importExportItemContainer, out actualItemLocation);
				if (matchingItem == null)
				{
					// only brings in no match broken rules
					brokenRules.Add(new BrokenRule(string.Format(ProjectManagement.Resources.Resource.ImportExport_ItemPricingItemNotFoundError, itemHierarchy)));
				}
				else
				{
					// Once any item is matched outside the container being processed,
					// container-level data is no longer copied for it. For example, if a set's
					// item is found in a nested imported set, the variable becomes null and the
					// call after the loop skips notes.
					if (actualItemLocation != matchingImportExportItemContainer)
					{
						// that did not work out as imported pricing for 0 priced items in Sets
						// so we have to do this.
						matchingImportExportItemContainer = null;
					}
					// for simple messages, brings in the rest
					if (!SetItemPricingAndOtherData(item, matchingItem, orderTransaction, out BrokenRule brokenRule))
					{
						// A false return gives a generic message naming the item's hierarchy path.
						// A true return that still carries a brokenRule adds that detailed rule
						// instead.
						brokenRules.Add(new BrokenRule(string.Format(ProjectManagement.Resources.Resource.ImportExport_ItemPricingNotUpdatedError, itemHierarchy)));
					}
					else if (brokenRule != null)
					{
						brokenRules.Add(brokenRule);
					}
				}
			}
			// Sums pricing into the order transaction only if this container holds items, and
			// copies notes only if a matching imported container is still set.
			SetItemContainerPricingAndOtherData(orderTransaction, itemContainer, matchingImportExportItemContainer);

			foreach (Set set in itemContainer.GetSets())
			{
				string setHierarchy = BuildItemHierarchy(itemContainerHierarchy, set.Name);
				// Sets are paired by name, case-insensitively. An unmatched set is searched
				// against the whole imported structure, which under the rule above takes no
				// container-level data.
				ImportExportSet importExportSet = importExportItemContainer.Sets.FirstOrDefault(s => s.Name.Equals(set.Name, StringComparison.InvariantCultureIgnoreCase));
				// The hierarchy path grows with each level, so a message can name an item through
				// its chain of sets.
				brokenRules.AddRange(ReplacePricingAndOtherDataInContainer(orderTransaction, importExportStructure, set, importExportSet ?? (IImportExportItemContainer)importExportStructure, setHierarchy));
				// Runs again with the name-matched imported set, which may be null, so a matched
				// set's notes are applied even when the recursive call cleared its match. A set
				// holding items is summed into the transaction twice.
				SetItemContainerPricingAndOtherData(orderTransaction, set, importExportSet);
			}

			return brokenRules;
		}

		/// <summary>
		/// Depth-first search: the container's own items are checked first, then each nested set in
		/// order, and the first match wins. The location is the searched container itself, or the
		/// direct child set under which the match lies. For example, a match in set C inside set B
		/// inside container A reports B when A is searched. It is null when nothing matches.
		/// </summary>
		private ImportExportEntity FindImportExportModelItem(Item item, IImportExportItemContainer importExportItemContainerToSearch, out IImportExportItemContainer importExportItemLocation)
		{
			importExportItemLocation = null;
			ImportExportEntity matchingItem = importExportItemContainerToSearch.Items.FirstOrDefault(i => ImportExportItemMatchesItem(i, item));
			if (matchingItem == null)
			{
				// see if it is in a Set in the Set
				foreach (IImportExportItemContainer setInSet in importExportItemContainerToSearch.Sets)
				{
					matchingItem = FindImportExportModelItem(item, setInSet, out importExportItemLocation);
					if (matchingItem != null)
					{
						// tell where it was found
						importExportItemLocation = setInSet;
						break;
					}
				}
			}
			else
			{
				importExportItemLocation = importExportItemContainerToSearch;
			}

			return matchingItem;
		}

		/// <summary>
		/// A pair matches only when the names agree case-insensitively, the imported entry is part
		/// of the model or BOM, and the piece data matches.
		/// </summary>
		private bool ImportExportItemMatchesItem(ImportExportEntity importExportItem, Item item)
		{
			// IT does not appear to matter WHERE in the sets the item is, if BOTH Sets reference the same Model.
			bool pieceDataMatch = item.FramingModelReferences.Any(fmr => fmr.ModelEntitiesId == importExportItem.ModelEntityId);

			// if the reference found the match no need to look further.
			// there is a chance that the Set was converted into a manual Item
			// so it does NOT reference a model
			if (!pieceDataMatch &&
				(importExportItem.ItemType == ImportExportItemType.Manual || importExportItem.ItemType == ImportExportItemType.MaterialItem) &&
				item is IndividualItem)
			{
				// we are going to zero in on the piece data and see if it matches exactly
				ImportExportIndividualItem importedItem = (ImportExportIndividualItem)importExportItem.Item;
				// Fallback for imported manual or material items against existing individual
				// items. The existing piece must be manual or ancillary and have a material of the
				// same name, compared case-insensitively.
				IndividualItem foundItem = (IndividualItem)item;
				if ((foundItem.Piece.PieceType == ItemAndPieceType.Manual || foundItem.Piece.PieceType == ItemAndPieceType.AncillaryItem) &&
					foundItem.Piece.Material != null &&
					foundItem.Piece.Material.Name.Equals(importedItem.MaterialName, StringComparison.InvariantCultureIgnoreCase))
				{
					// BOM Manual items don't have an ApplicationCategoryName.
					if (foundItem.IsBOMItem && importExportItem.IsPartOfBOM)
					{
						// BOM pairs match on actual length alone, within a hundredth of an inch.
						// For example, 120.004 against 120.0 matches.
						if (Math.Abs(foundItem.Piece.ActualMeasurement - importedItem.ActualLength) < Tolerance.HundredthInch)
						{
							pieceDataMatch = true;
						}
					}
					else
					{
						Guid? itemAppCategoryID = foundItem.ApplicationCategoryId;
						Guid? importedItemAppCategoryID = FindAppCatId(importedItem.ApplicationCategoryName);						
						// The application categories must either both fail to resolve or both
						// resolve to the same id, and the lengths must agree within a hundredth of
						// an inch.
						if ((itemAppCategoryID == null && importedItemAppCategoryID == null ||
							itemAppCategoryID != null && importedItemAppCategoryID != null && itemAppCategoryID.GetValueOrDefault() == importedItemAppCategoryID.GetValueOrDefault()) &&
							Math.Abs(foundItem.Piece.ActualMeasurement - importedItem.ActualLength) < Tolerance.HundredthInch)
						{
							// A piece with no ply count matches any imported ply. A stored ply
							// count must equal the imported ply, so 2 against 3 rejects the pair.
							if (foundItem.Piece.PlyCount != null && (foundItem.Piece.PlyCount == null ? (int?)null : (int?)foundItem.Piece.PlyCount) != importedItem.Ply)
							{
								// plys do not match keep going
							}
							else
							{
								pieceDataMatch = true;
							}
						}
					}
				}
			}

			// Set match is necessary but not sufficient
			return importExportItem.Name.Equals(item.Name, StringComparison.InvariantCultureIgnoreCase) &&
					(importExportItem.IsPartOfModel || importExportItem.IsPartOfBOM) &&
					pieceDataMatch;
		}

		/// <summary>
		/// Picks the set subclass from the imported set's kind, checking aggregate, BOM shopping
		/// cart, cart group and material group in that order, and falls back to a plain Set.
		/// </summary>
		private Set CreateNewSet(LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Structure structure, IItemContainer parent, ImportExportSet importExportSet)
		{
			Set newSet = null;
			if (IsAggregateSet(importExportSet))
			{
				newSet = new AggregateSet();
			}
			else if (IsBOMShoppingCartSet(importExportSet))
			{
				newSet = new BOMShoppingCart();
			}
			else if (IsBOMShoppingCartGroupSet(importExportSet))
			{
				newSet = new BOMShoppingCartGroup();
			}
			else if (IsBOMMaterialGroupSet(importExportSet))
			{
				newSet = new BOMMaterialGroup();
			}
			else
			{
				newSet = new Set();
			}

			newSet.Name = importExportSet.Name;
			newSet.OrderTransactionId = structure.TransactionsId;
			newSet.StructureId = structure.Id;
			newSet.OrderTransactionDbId = structure.TransactionsDbId;
			// DatabaseId.Value throws if the structure has no database id.
			newSet.StructureDbId = structure.DatabaseId.Value;
			// Only a parent that is a set supplies SetParentId; a set placed directly under the
			// structure leaves it unset.
			if (parent is Set)
			{
				newSet.SetParentId = ((Set)parent).Id;
			}
			newSet.SetType = MapSetType(importExportSet.SetType);

			// The new set gets its own set-level pricing record before it is added to the parent's
			// sets.
			newSet.GetPricings().Add(_controller.PricingEngine.CreatePricing(newSet.Id, PricingOwnerType.SetOTPricing));
			parent.GetSets().Add(newSet);

			// import in the audit tracking tables, if applicable.
			CreateAuditHistoryRecordsToImport(newSet.Id, importExportSet.AuditHistoryRecords);

			return newSet;
		}

		/// <summary>
		/// Pricing is summed only for containers that hold items, and note and other data are
		/// copied only when an imported counterpart is given.
		/// </summary>
		private void SetItemContainerPricingAndOtherData(LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.OrderTransaction orderTransaction, IItemContainer itemContainer, IImportExportItemContainer importExportItemContainer)
		{
			if (itemContainer.GetItems().Any())
			{
				_controller.PricingEngine.SumPricingToOT(orderTransaction);
			}
			if (importExportItemContainer != null)
			{
				SetItemContainerNoteAndOtherData(itemContainer, importExportItemContainer);
			}
		}
	}
}
