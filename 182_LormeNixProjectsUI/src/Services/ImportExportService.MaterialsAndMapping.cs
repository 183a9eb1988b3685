/*
 * Finds and caches the materials that are valid for an application or material category, and
 * decides which import/export sets belong to the aggregate or the non-aggregate pass. It converts
 * imported items of several kinds into manual items, resolves labor and material cost ids from
 * names, and maps imported set ids onto existing sets. It also translates product category and
 * item type enums between the project model and the import/export format. The methods share
 * service state: the per-category cache _validMaterialsPerCategory, the set id map _setIdMap, and
 * the lookup lists _laborCostSchemes, _materialCostCategoryList, _applicationCategories and
 * _materialCategories, which must already be filled before these helpers run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Materials.API;
using LormeNix.Materials.ModelAccess;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.ModelApp.InvocationServices;
using LormeNix.Projects.UI.DesignEntry.Structures;
using LormeNix.Projects.UI.Services.Settings;
using LormeNix.Projects.UI.UserControls.Dialogs;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.Infrastructure.Entity;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Extensions;
using LormeNix.Common.BusinessEntities.PricingProfile;
using LormeNix.Materials.ModelAccess.State;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.ImportExport;
using LormeNix.Foundation.UI.MessageBox;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Enums;
using LormeNix.ManagementApp.Interfaces.Tabs;
using LormeNix.ModelApp.Interfaces;
using LormeNix.Foundation.Utilities.Validation;
using LormeNix.SortEngine.API;
using LormeNix.ProjectManagement.BusinessEntities.Enums;
using LormeNix.MaterialManagement.BusinessInterfaces.Materials;
using LormeNix.Common.ConfigurationBlockComponent;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.Fusion.Resources;
using LormeNix.SortEngine.API.Helper.Parse;
using LormeNix.Foundation.Units;
using LormeNix.ProjectManagement.BusinessEntities.Fusion;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.BusinessModel;
using LormeNix.ProjectManagement.BusinessEntities;
using LormeNix.Foundation.UI.Enums;
using LormeNix.Foundation.Utilities.Reflection;
using LormeNix.Materials.ModelAccess.Enums;
using LormeNix.Projects.UI.Services.Components;
using LormeNix.ProjectManagement.BusinessEntities.AdvancedOptions;
using LormeNix.ProjectManagement.BusinessEntities.OuterRibbonItems;
using LormeNix.ProjectManagement.BusinessEntities.OuterRibbonItems.Enums;

namespace LormeNix.Projects.UI.Services
{
	public partial class ImportExportService : StructureServiceBase
	{
		/// <summary>
		/// Returns the cached list of valid materials for a category, querying the material API
		/// only when that cached list is empty. When both ids are given, the application category
		/// id is used both as the cache key and for the query. The method reads and appends to the
		/// list that _validMaterialsPerCategory returns for the id, but never creates that entry.
		/// It returns null only when both ids are null.
		/// </summary>
		private List<LormeNix.MaterialManagement.BusinessInterfaces.IMaterialProduct> GetMaterialList(Guid? applicationCategoryId, Guid? materialCategoryId)
		{
			// Same result as applicationCategoryId ?? materialCategoryId; for example, (A, M)
			// gives A, (null, M) gives M and (null, null) gives null.
			Guid? categoryId = applicationCategoryId.HasValue ? applicationCategoryId : (materialCategoryId.HasValue ? materialCategoryId : (Guid?)null);
			if (categoryId == null)
			{
				return null;
			}

			// An empty list counts as not yet loaded, so a category that has no valid materials is
			// queried again on every call.
			if (_validMaterialsPerCategory[categoryId.Value].Any())
			{
				return _validMaterialsPerCategory[categoryId.Value];
			}

			// need to query materials here instead of in IsMaterialValid() because in IsMaterialValid() we do not know if if the incoming
			// materialName value belongs in the appCat or matCat
			if (applicationCategoryId.HasValue)
			{
				List<LormeNix.MaterialManagement.BusinessInterfaces.IMaterialProduct> validMaterials = new List<LormeNix.MaterialManagement.BusinessInterfaces.IMaterialProduct>();
				ApplicationCategoryModel appCat = _applicationCategories.FirstOrDefault(ac => ac.Id == applicationCategoryId);
				if (appCat != null)
				{
					// User-defined application categories take their materials straight from the
					// application material list, with no inventory check. Other categories collect
					// the materials of each of their material categories and keep only those in
					// the config block's inventory.
					if (appCat.IsUserDefined)
					{
						validMaterials.AddRange(MaterialApi.MaterialLists.GetApplicationMaterials(appCat, _materialsConfigBlock.Organization, true).Select(mm => mm.Entity));
					}
					else
					{
						foreach (MaterialCategoryModel materialCat in appCat.MaterialCategories)
						{
							validMaterials.AddRange(materialCat.Materials.Where(mat => IncludeMaterial(mat, _materialsConfigBlock.Id)).Select(mm => mm.Entity));
						}
					}
				}
				// This point is reached only when the cached list was empty, so after the append
				// the list holds exactly this query's result. If the category was not found, the
				// list stays empty.
				_validMaterialsPerCategory[categoryId.Value].AddRange(validMaterials);
			}
			else if (materialCategoryId.HasValue)
			{
				List<LormeNix.MaterialManagement.BusinessInterfaces.IMaterialProduct> validMaterials = new List<LormeNix.MaterialManagement.BusinessInterfaces.IMaterialProduct>();
				// An unknown material category adds nothing, so the caller gets an empty list back
				// rather than null.
				MaterialCategoryModel matCat = _materialCategories.FirstOrDefault(mc => mc.Id == materialCategoryId);
				if (matCat != null)
				{
					// Regular materials are filtered by inventory, while aggregate materials from
					// GetAggregateMaterials are added unfiltered after them.
					validMaterials.AddRange(MaterialApi.Definitions.GetMaterials(matCat, _materialsConfigBlock.Organization, false).Where(mat => IncludeMaterial(mat, _materialsConfigBlock.Id)).Select(mm => mm.Entity));
					validMaterials.AddRange(MaterialApi.Instance.GetAggregateMaterials(matCat, _materialsConfigBlock.Organization, true).Select(mm => mm.Entity));
				}
				_validMaterialsPerCategory[categoryId.Value].AddRange(validMaterials);
			}

			return _validMaterialsPerCategory[categoryId.Value];
		}

		/// <summary>
		/// True when the material is in the inventory of the given config block id; the list
		/// queries pass _materialsConfigBlock.Id here.
		/// </summary>
		private bool IncludeMaterial(MaterialModel material, Guid blockId)
		{
            return MaterialApi.Instance.IsMaterialInInventory(blockId, material);
        }

        /// <summary>
        /// Equivalent to processAggregateSets == IsAggregateSet(set), so every set passes in
        /// exactly one of the two passes: aggregate sets when the flag is true, and all other set
        /// types when it is false.
        /// </summary>
        private bool SetSatisfiesSetTypeCondition(ImportExportSet importExportSet, bool processAggregateSets)
		{
			if (!processAggregateSets)
			{
				return !IsAggregateSet(importExportSet);
			}
			else // true == processAggregateSets
			{
				return IsAggregateSet(importExportSet);
			}
		}

		private bool IsAggregateSet(ImportExportSet importExportSet)
		{
			return importExportSet.SetType == ImportExportSetType.Aggregate;
		}

		/// <summary>
		/// Each of these predicates compares only SetType, so a set matches exactly one of them or
		/// none.
		/// </summary>
		private bool IsBOMShoppingCartSet(ImportExportSet importExportSet)
		{
			return importExportSet.SetType == ImportExportSetType.BOMShoppingCart;
		}

		private bool IsBOMShoppingCartGroupSet(ImportExportSet importExportSet)
		{
			return importExportSet.SetType == ImportExportSetType.BOMShoppingCartGroup;
		}

		private bool IsBOMMaterialGroupSet(ImportExportSet importExportSet)
		{
			return importExportSet.SetType == ImportExportSetType.BOMMaterialGroup;
		}

		#region IE Entity Creation Methods

		/// <summary>
		/// Builds a new Manual entity that carries over the description, quantities, names, pricing
		/// and user-defined values of an Aggregate, Ancillary, Composite, SharedComponent,
		/// Individual or GroupedIndividual item. Any other ItemType, including Component, Manual
		/// and Unspecified, throws InvalidOperationException. The input entity is not modified.
		/// </summary>
		private static ImportExportEntity CreateSubstituteManualImportExportItem(ImportExportEntity itemToImport)
		{
			string description;
			string labelSuffix;
			string note;
			string quantityFormulaName;
			float calculatedQty;
			float userQty;
			float totalQty;
			float wastageQty;
			string materialName;
			string materialCategoryName;
			string applicationCategoryName;
			string materialCostCategoryName;
			ImportExportPricingDetails pricingDetails;
			ImportExportUserDefinedValue[] userDefinedValues;

			// The cast depends on ItemType. SharedComponent uses the composite payload class and
			// GroupedIndividual uses the individual one, so Item must hold that class or the cast
			// throws.
			switch (itemToImport.ItemType)
			{
				case ImportExportItemType.Aggregate:
					var aggItemToConvert = (ImportExportAggregateItem)itemToImport.Item;
					description = aggItemToConvert.Description;
					labelSuffix = aggItemToConvert.LabelSuffix;
					note = aggItemToConvert.Note;
					quantityFormulaName = aggItemToConvert.QuantityFormulaName;
					calculatedQty = aggItemToConvert.CalculatedQty;
					userQty = aggItemToConvert.UserQty;
					totalQty = aggItemToConvert.TotalQty;
					wastageQty = aggItemToConvert.WastageQty;
					materialName = aggItemToConvert.MaterialName;
					materialCategoryName = aggItemToConvert.MaterialCategoryName;
					applicationCategoryName = aggItemToConvert.ApplicationCategoryName;
					materialCostCategoryName = aggItemToConvert.MaterialCostCategoryName;
					pricingDetails = aggItemToConvert.PricingDetails;
					userDefinedValues = aggItemToConvert.UserDefinedValues;
					break;
				case ImportExportItemType.Ancillary:
					var ancItemToConvert = (ImportExportAncillaryItem)itemToImport.Item;
					description = ancItemToConvert.Description;
					labelSuffix = ancItemToConvert.LabelSuffix;
					note = ancItemToConvert.Note;
					quantityFormulaName = ancItemToConvert.QuantityFormulaName;
					calculatedQty = ancItemToConvert.CalculatedQty;
					userQty = ancItemToConvert.UserQty;
					totalQty = ancItemToConvert.TotalQty;
					wastageQty = ancItemToConvert.WastageQty;
					materialName = ancItemToConvert.MaterialName;
					materialCategoryName = ancItemToConvert.MaterialCategoryName;
					applicationCategoryName = ancItemToConvert.ApplicationCategoryName;
					materialCostCategoryName = ancItemToConvert.MaterialCostCategoryName;
					pricingDetails = ancItemToConvert.PricingDetails;
					userDefinedValues = ancItemToConvert.UserDefinedValues;
					break;
				case ImportExportItemType.SharedComponent:
				case ImportExportItemType.Composite:
					var compItemToConvert = (ImportExportCompositeItem)itemToImport.Item;
					description = compItemToConvert.Description;
					labelSuffix = compItemToConvert.LabelSuffix;
					note = compItemToConvert.Note;
					quantityFormulaName = compItemToConvert.QuantityFormulaName;
					calculatedQty = compItemToConvert.CalculatedQty;
					userQty = compItemToConvert.UserQty;
					totalQty = compItemToConvert.TotalQty;
					wastageQty = compItemToConvert.WastageQty;
					materialName = compItemToConvert.MaterialName;
					materialCategoryName = compItemToConvert.MaterialCategoryName;
					applicationCategoryName = compItemToConvert.ApplicationCategoryName;
					materialCostCategoryName = compItemToConvert.MaterialCostCategoryName;
					pricingDetails = compItemToConvert.PricingDetails;
					userDefinedValues = compItemToConvert.UserDefinedValues;
					break;
				case ImportExportItemType.Individual:
				case ImportExportItemType.GroupedIndividual:
					var indItemToConvert = (ImportExportIndividualItem)itemToImport.Item;
					description = indItemToConvert.Description;
					labelSuffix = indItemToConvert.LabelSuffix;
					note = indItemToConvert.Note;
					quantityFormulaName = indItemToConvert.QuantityFormulaName;
					calculatedQty = indItemToConvert.CalculatedQty;
					userQty = indItemToConvert.UserQty;
					totalQty = indItemToConvert.TotalQty;
					wastageQty = indItemToConvert.WastageQty;
					materialName = indItemToConvert.MaterialName;
					materialCategoryName = indItemToConvert.MaterialCategoryName;
					applicationCategoryName = indItemToConvert.ApplicationCategoryName;
					materialCostCategoryName = indItemToConvert.MaterialCostCategoryName;
					pricingDetails = indItemToConvert.PricingDetails;
					userDefinedValues = indItemToConvert.UserDefinedValues;
					break;
				default:
					throw new InvalidOperationException(string.Format("Unsupported ImportExportItemType ({0}) for converting to Manual Item",
					                                                  itemToImport.ItemType));
			}

			// Only Name, IsPartOfModel, ModelEntityId and IsPartOfBOM are copied from the entity
			// level. Every other value comes from the payload read above.
			var manItemIE = new ImportExportEntity();
			manItemIE.ItemType = ImportExportItemType.Manual;
			manItemIE.Name = itemToImport.Name;
			manItemIE.IsPartOfModel = itemToImport.IsPartOfModel;
			manItemIE.ModelEntityId = itemToImport.ModelEntityId;
			manItemIE.IsPartOfBOM = itemToImport.IsPartOfBOM;
			var manualItemToCreate = new ImportExportManualItem();
			manualItemToCreate.Description = description;
			manualItemToCreate.LabelSuffix = labelSuffix;
			manualItemToCreate.Note = note;
			manualItemToCreate.QuantityFormulaName = quantityFormulaName;
			manualItemToCreate.CalculatedQty = calculatedQty;
			manualItemToCreate.UserQty = userQty;
			manualItemToCreate.TotalQty = totalQty;
			manualItemToCreate.WastageQty = wastageQty;
			manualItemToCreate.MaterialName = materialName;
			manualItemToCreate.MaterialCategoryName = materialCategoryName;
			manualItemToCreate.ApplicationCategoryName = applicationCategoryName;
			manualItemToCreate.MaterialCostCategoryName = materialCostCategoryName;
			// The pricing is copied field by field into a new ImportExportPricingDetails instance,
			// so the manual item does not share the source's object. The source's PricingDetails
			// must not be null, because it is dereferenced here.
			manualItemToCreate.PricingDetails = new ImportExportPricingDetails
				{
					MaterialCost = pricingDetails.MaterialCost,
					LaborCost = pricingDetails.LaborCost,
					Overhead = pricingDetails.Overhead,
					UnitCost = pricingDetails.UnitCost,
					WorkUnitsToGetMarkup = pricingDetails.WorkUnitsToGetMarkup,
					MarkupPercent = pricingDetails.MarkupPercent,
					MarkupAmountPerWorkUnit = pricingDetails.MarkupAmountPerWorkUnit,
					DiscountAllowancePercent = pricingDetails.DiscountAllowancePercent,
					DiscountPercent = pricingDetails.DiscountPercent,
					UnitSellingPrice = pricingDetails.UnitSellingPrice,
					DeliveryCost = pricingDetails.DeliveryCost,
					PennyDistribution = pricingDetails.PennyDistribution,
					TotalSellingPrice = pricingDetails.TotalSellingPrice,
					MarginPercent = pricingDetails.MarginPercent,
					MaterialMarginPercent = pricingDetails.MaterialMarginPercent
				};
			// The array is new, but its elements are assigned as they are from the source.
			// UserDefinedValues must not be null, or Count() throws.
			manualItemToCreate.UserDefinedValues = new ImportExportUserDefinedValue[userDefinedValues.Count()];
			for (int idx = 0; idx < userDefinedValues.Count(); idx++)
			{
				manualItemToCreate.UserDefinedValues[idx] = userDefinedValues[idx];
			}

			manItemIE.Item = manualItemToCreate;
			return manItemIE;
		}

		#endregion IE Entity Creation Methods
		#region Helpers

		/// <summary>
		/// Looks up a labor cost scheme id by name, matching the values of _laborCostSchemes
		/// case-insensitively and taking the key of the first match. A blank or whitespace name
		/// returns null even when a current id exists. A name with no match keeps the current id:
		/// for example, current X and name "Std" with no scheme called "std" gives X.
		/// </summary>
		private Guid? FindLaborCostSchemeId(Guid? currentLaborCostSchemeId, string laborCostSchemeNameToMatch)
		{
			var returnValue = currentLaborCostSchemeId;

			if (string.IsNullOrWhiteSpace(laborCostSchemeNameToMatch))
			{
				return null;
			}

			foreach (var laborCostSchemaKVPair in _laborCostSchemes)
			{
				if (laborCostSchemaKVPair.Value.Equals(laborCostSchemeNameToMatch, StringComparison.InvariantCultureIgnoreCase))
				{
					returnValue = laborCostSchemaKVPair.Key;
					break;
				}
			}
			return returnValue;
		}

		/// <summary>
		/// Resolves a material cost category id in three steps. First, a case-insensitive name
		/// match in _materialCostCategoryList wins. Second, with no match and no current id, the id
		/// is derived from the structure's material cost scheme and the material category.
		/// Otherwise the current id is kept. A null name matches nothing, because string.Equals
		/// with a null argument returns false.
		/// </summary>
		private Guid? FindMaterialCostCategoryId(Guid? currentMaterialCostCategoryId, string materialCostCategoryNameToMatch, Guid? materialCategoryId, Structure structure)
		{
			var returnValue = currentMaterialCostCategoryId;
			
			MaterialCostSchemeHandle matchingMaterialCostCategory = _materialCostCategoryList.FirstOrDefault(mcs => mcs.Name.Equals(materialCostCategoryNameToMatch,
			                                                                                                                         StringComparison.InvariantCultureIgnoreCase));
			if (matchingMaterialCostCategory != null)
			{
				returnValue = matchingMaterialCostCategory.MaterialCostCategoryId;
			}
			else if (!currentMaterialCostCategoryId.HasValue)
			{
				Guid? laborCostSchemaId = GetMaterialCostSchemeId(structure);
				if (laborCostSchemaId.HasValue)
				{
					// When there is no material category, Guid.Empty is passed. If the pricing
					// engine returns null, returnValue stays as the current id, which is null on
					// this path.
					LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration.IMaterialCostCategoryModel mccm =
						 _controller.PricingEngine.GetMaterialCostCategoryForMaterialCategory(laborCostSchemaId.Value, materialCategoryId.HasValue ? materialCategoryId.Value : Guid.Empty);
					if (mccm != null)
					{
						returnValue = mccm.Id;
					}
				}
			}
			return returnValue;
		}

		/// <summary>
		/// Walks the imported set tree alongside the existing one, matching sets by name without
		/// regard to case, and records imported SetId to existing Id in _setIdMap. It then recurses
		/// into each matched pair. An unmatched imported set is skipped along with its whole
		/// subtree. When existing sets share a name, the first one returned by GetSets() is used,
		/// and a repeated imported SetId overwrites the earlier mapping.
		/// </summary>
		private void BuildSetIdMap(IItemContainer itemContainer, IImportExportItemContainer importExportItemContainer)
		{
			foreach (var importExportSet in importExportItemContainer.Sets)
			{
				Set matchingSet = itemContainer.GetSets().FirstOrDefault(s => s.Name.Equals(importExportSet.Name, StringComparison.InvariantCultureIgnoreCase));
				if (matchingSet != null)
				{
					_setIdMap[importExportSet.SetId] = matchingSet.Id;
					BuildSetIdMap(matchingSet, importExportSet);
				}
			}
		}

		/// <summary>
		/// Joins the container path and the item name with a backslash, then strips every leading
		/// backslash so that a root item has no prefix. For example, ("", "Wall") gives "Wall" and
		/// ("Roof", "T1") gives "Roof\T1".
		/// </summary>
		private string BuildItemHierarchy(string containerHierarchy, string itemName)
		{
			return (containerHierarchy + "\\" + itemName).TrimStart(new char[] { '\\' });
		}

		/// <summary>
		/// Returns true as soon as any item at this level or below is marked as neither part of the
		/// model nor part of the BOM. At each level it descends only into sets that belong to the
		/// current pass, as chosen by SetSatisfiesSetTypeCondition, so non-model items inside sets
		/// of the other pass are not seen.
		/// </summary>
		private bool ItemContainerHierarchyContainsNonModelItems(IImportExportItemContainer importExportItemContainer, bool processAggregateSets)
		{
			if (importExportItemContainer.Items.Any(i => i.IsPartOfModel == false && i.IsPartOfBOM == false))
			{
				return true;
			}

			foreach (ImportExportSet importExportSet in importExportItemContainer.Sets.Where(s => SetSatisfiesSetTypeCondition(s, processAggregateSets)))
			{
				if (ItemContainerHierarchyContainsNonModelItems(importExportSet, processAggregateSets))
				{
					return true;
				}
			}
			return false;
		}

		#endregion Helpers
		#region Mapping

		/// <summary>
		/// A one-to-one mapping of the three categories. Any other value falls back to Truss.
		/// </summary>
		private ImportExportProductCategory MapProductCategory(ProductCategoryEnum productCategoryEnum)
		{
			switch (productCategoryEnum)
			{
				case ProductCategoryEnum.OpenWeb:
					return ImportExportProductCategory.OpenWeb;
				case ProductCategoryEnum.Software:
					return ImportExportProductCategory.Software;
				case ProductCategoryEnum.Truss:
					return ImportExportProductCategory.Truss;
				default:
					return ImportExportProductCategory.Truss;
			}
		}

		/// <summary>
		/// The inverse of the mapping above, with the same Truss fallback for unknown values.
		/// </summary>
		private ProductCategoryEnum MapProductCategory(ImportExportProductCategory importExportProductCategory)
		{
			switch (importExportProductCategory)
			{
				case ImportExportProductCategory.Truss:
					return ProductCategoryEnum.Truss;
				case ImportExportProductCategory.OpenWeb:
					return ProductCategoryEnum.OpenWeb;
				case ImportExportProductCategory.Software:
					return ProductCategoryEnum.Software;
				default:
					return ProductCategoryEnum.Truss;
			}
		}

		/// <summary>
		/// Names match one to one except that BuildGroupIndividual becomes GroupedIndividual.
		/// Unknown values fall back to Manual.
		/// </summary>
		private LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.ImportExport.ImportExportItemType MapItemType(ItemAndPieceType itemAndPieceType)
		{
			switch (itemAndPieceType)
			{
				case ItemAndPieceType.Aggregate:
					return ImportExportItemType.Aggregate;
				case ItemAndPieceType.Ancillary:
					return ImportExportItemType.Ancillary;
				case ItemAndPieceType.BuildGroupIndividual:
					return ImportExportItemType.GroupedIndividual;
				case ItemAndPieceType.Composite:
					return ImportExportItemType.Composite;
				case ItemAndPieceType.SharedComponent:
					return ImportExportItemType.SharedComponent;
				case ItemAndPieceType.Component:
					return ImportExportItemType.Component;
				case ItemAndPieceType.Individual:
					return ImportExportItemType.Individual;
				case ItemAndPieceType.Manual:
					return ImportExportItemType.Manual;
				case ItemAndPieceType.Unspecified:
					return ImportExportItemType.Unspecified;
				default:
					return ImportExportItemType.Manual;
			}
		}

		/// <summary>
		/// The inverse of the item type mapping above: GroupedIndividual becomes
		/// BuildGroupIndividual, and unknown values fall back to Manual.
		/// </summary>
		private ItemAndPieceType MapItemType(LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.ImportExport.ImportExportItemType importExportItemType)
		{
			switch (importExportItemType)
			{
				case ImportExportItemType.Aggregate:
					return ItemAndPieceType.Aggregate;
				case ImportExportItemType.Ancillary:
					return ItemAndPieceType.Ancillary;
				case ImportExportItemType.GroupedIndividual:
					return ItemAndPieceType.BuildGroupIndividual;
				case ImportExportItemType.Composite:
					return ItemAndPieceType.Composite;
				case ImportExportItemType.SharedComponent:
					return ItemAndPieceType.SharedComponent;
				case ImportExportItemType.Component:
					return ItemAndPieceType.Component;
				case ImportExportItemType.Individual:
					return ItemAndPieceType.Individual;
				case ImportExportItemType.Manual:
					return ItemAndPieceType.Manual;
				case ImportExportItemType.Unspecified:
					return ItemAndPieceType.Unspecified;
				default:
					return ItemAndPieceType.Manual;
			}
		}

		#endregion Mapping
	}
}
