/*
 * Copies the data of an imported item onto an item that already exists in an order transaction,
 * copies notes onto structures and sets, assigns report groups, and imports structure-level
 * variables. For items, the code chooses a branch by the imported item type, copies the notes,
 * quantities, formula and categories, records audit history and user-defined values, and then
 * hands the pricing details to the controller's pricing engine. For variables, the code loads the
 * saved values for a structure, clones them, applies each imported variable to the clones, and
 * saves only the differences between the saved values and the clones.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using LormeNix.Administration.BusinessManagers;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.OperationsCostsManagement;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Common.BusinessManagers;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.ImportExport;
using LormeNix.ProjectManagement.BusinessEntities.ProductServices;
using LormeNix.ProjectManagement.BusinessManagers;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.Resources;

namespace LormeNix.Projects.UI.Services {

	public partial class ImportExportService : StructureServiceBase {

		#region Methods

		/// <summary>
		/// Returns true only when the imported item carries pricing details, which are applied
		/// after all other fields are set. An unmatched item type, or a matched one whose
		/// PricingDetails is null, returns false with brokenRule null, although in the second case
		/// the notes, quantities and other fields have already been copied. A true result can still
		/// come with a broken rule from the user-defined values, so callers must check brokenRule
		/// as well as the return value.
		/// </summary>
		private bool SetItemPricingAndOtherData(Item item, ImportExportEntity entityBeingImported, OrderTransaction orderTransaction, out BrokenRule brokenRule) {
			brokenRule = null;
			IEnumerable<BrokenRule> brokenRules = null;
			ImportExportPricingDetails pricingDetails = null;
			// First throws if the transaction has no structure with the item's StructureId; the
			// structure is needed by every material cost category lookup below.
			Structure structure = orderTransaction.Structures.First(x => x.StructureId == item.StructureId);

			switch (entityBeingImported.ItemType) {
				case ImportExportItemType.Component: {
						var componentItem = item as ComponentItem;
						var importExportComponentItem = (ImportExportComponentItem)entityBeingImported.Item;
						pricingDetails = importExportComponentItem.PricingDetails;
						componentItem.Note = importExportComponentItem.Note;
						componentItem.Description = importExportComponentItem.Description;
						componentItem.LinkSetupQuantityToQuantity = importExportComponentItem.LinkSetupQtyToTotal;
						componentItem.SetupQuantity = importExportComponentItem.SetupQty;
						componentItem.CalculatedQuantity = importExportComponentItem.CalculatedQty;
						componentItem.UserQuantity = importExportComponentItem.UserQty;
						componentItem.TotalQuantity = importExportComponentItem.TotalQty;
						componentItem.LaborCostSchemeId = FindLaborCostSchemeId(componentItem.LaborCostSchemeId, importExportComponentItem.LaborCostSchemeName);

						// Component items pass null as the material category, while every other
						// item branch passes the id that FindMatCatId resolves from the imported
						// material category name.
						componentItem.MaterialCostCategoryId = FindMaterialCostCategoryId(
							componentItem.MaterialCostCategoryId, importExportComponentItem.MaterialCostCategoryName, null, structure);

						// Audit history and user-defined values come last in each branch, after
						// the item's own fields, and the broken rules from the user-defined values
						// are kept for the result.
						CreateAuditHistoryRecordsToImport(componentItem.Id, importExportComponentItem.AuditHistoryRecords);
						brokenRules = ImportUserDefinedValues(componentItem, importExportComponentItem.UserDefinedValues);
					}
					break;
				// Both lumber types share this branch and fill an IndividualItem, including the
				// stock-length rounding and alternate-length costing flags on its piece.
				case ImportExportItemType.LumberIndividual:
				case ImportExportItemType.LumberIndividualOptimized: {
						var individualItem = item as IndividualItem;
						var importExportItem = (ImportExportIndividualItem)entityBeingImported.Item;
						pricingDetails = importExportItem.PricingDetails;
						individualItem.Note = importExportItem.Note;
						individualItem.Description = importExportItem.Description;
						individualItem.NameSuffix = importExportItem.LabelSuffix;
						individualItem.Formula = FindFormula(importExportItem.QuantityFormulaName);
						individualItem.CalculatedQuantity = importExportItem.CalculatedQty;
						individualItem.UserQuantity = importExportItem.UserQty;
						individualItem.WastageQuantity = importExportItem.WastageQty;
						individualItem.TotalQuantity = importExportItem.TotalQty;
						individualItem.Piece.IsRoundedToStockLength = importExportItem.RoundToStockLength;
						individualItem.Piece.IsAlternateLengthCosting = importExportItem.UseAlternateLengthCosting;

						individualItem.MaterialCostCategoryId = FindMaterialCostCategoryId(
							individualItem.MaterialCostCategoryId, importExportItem.MaterialCostCategoryName, FindMatCatId(importExportItem.MaterialCategoryName), structure);

						CreateAuditHistoryRecordsToImport(individualItem.Id, importExportItem.AuditHistoryRecords);
						brokenRules = ImportUserDefinedValues(individualItem, importExportItem.UserDefinedValues);
					}
					break;
				// Composite items get the same quantity and formula fields as the lumber branches
				// but no piece flags, because nothing here touches a piece.
				case ImportExportItemType.ITSComponent:
				case ImportExportItemType.ITSComponentOptimized: {
						var compositeItem = item as CompositeItem;
						var importExportItem = (ImportExportCompositeItem)entityBeingImported.Item;
						pricingDetails = importExportItem.PricingDetails;
						compositeItem.Note = importExportItem.Note;
						compositeItem.Description = importExportItem.Description;
						compositeItem.NameSuffix = importExportItem.LabelSuffix;
						compositeItem.Formula = FindFormula(importExportItem.QuantityFormulaName);
						compositeItem.CalculatedQuantity = importExportItem.CalculatedQty;
						compositeItem.UserQuantity = importExportItem.UserQty;
						compositeItem.WastageQuantity = importExportItem.WastageQty;
						compositeItem.TotalQuantity = importExportItem.TotalQty;

						compositeItem.MaterialCostCategoryId = FindMaterialCostCategoryId(
							compositeItem.MaterialCostCategoryId, importExportItem.MaterialCostCategoryName, FindMatCatId(importExportItem.MaterialCategoryName), structure);

						CreateAuditHistoryRecordsToImport(compositeItem.Id, importExportItem.AuditHistoryRecords);
						brokenRules = ImportUserDefinedValues(compositeItem, importExportItem.UserDefinedValues);
					}
					break;
				case ImportExportItemType.LaminatedVeneerLumber: {
						var aggregateItem = item as AggregateItem;
						var importExportItem = (ImportExportAggregateItem)entityBeingImported.Item;
						pricingDetails = importExportItem.PricingDetails;
						aggregateItem.Note = importExportItem.Note;
						aggregateItem.Description = importExportItem.Description;
						aggregateItem.NameSuffix = importExportItem.LabelSuffix;
						aggregateItem.Formula = FindFormula(importExportItem.QuantityFormulaName);
						aggregateItem.CalculatedQuantity = importExportItem.CalculatedQty;
						aggregateItem.UserQuantity = importExportItem.UserQty;
						aggregateItem.WastageQuantity = importExportItem.WastageQty;
						aggregateItem.TotalQuantity = importExportItem.TotalQty;
						aggregateItem.Piece.IsRoundedToStockLength = importExportItem.RoundToStockLength;
						aggregateItem.Piece.IsAlternateLengthCosting = importExportItem.UseAlternateLengthCosting;

						aggregateItem.MaterialCostCategoryId = FindMaterialCostCategoryId(
							aggregateItem.MaterialCostCategoryId, importExportItem.MaterialCostCategoryName, FindMatCatId(importExportItem.MaterialCategoryName), structure);

						CreateAuditHistoryRecordsToImport(aggregateItem.Id, importExportItem.AuditHistoryRecords);
						brokenRules = ImportUserDefinedValues(aggregateItem, importExportItem.UserDefinedValues);
					}
					break;
				// Manual items also fill an IndividualItem, but unlike the lumber and ancillary
				// branches they leave the piece's rounding and alternate-length flags untouched.
				case ImportExportItemType.Item: {
						var individualItem = item as IndividualItem;
						var importExportItem = (ImportExportManualItem)entityBeingImported.Item;
						pricingDetails = importExportItem.PricingDetails;
						individualItem.Note = importExportItem.Note;
						individualItem.Description = importExportItem.Description;
						individualItem.NameSuffix = importExportItem.LabelSuffix;
						individualItem.Formula = FindFormula(importExportItem.QuantityFormulaName);
						individualItem.CalculatedQuantity = importExportItem.CalculatedQty;
						individualItem.UserQuantity = importExportItem.UserQty;
						individualItem.WastageQuantity = importExportItem.WastageQty;
						individualItem.TotalQuantity = importExportItem.TotalQty;

						individualItem.MaterialCostCategoryId = FindMaterialCostCategoryId(
							individualItem.MaterialCostCategoryId, importExportItem.MaterialCostCategoryName, FindMatCatId(importExportItem.MaterialCategoryName), structure);

						CreateAuditHistoryRecordsToImport(individualItem.Id, importExportItem.AuditHistoryRecords);
						brokenRules = ImportUserDefinedValues(individualItem, importExportItem.UserDefinedValues);
					}
					break;
				case ImportExportItemType.AncillaryItem: {
						var individualItem = item as IndividualItem;
						var importExportItem = (ImportExportAncillaryItem)entityBeingImported.Item;
						pricingDetails = importExportItem.PricingDetails;
						individualItem.Note = importExportItem.Note;
						individualItem.Description = importExportItem.Description;
						individualItem.NameSuffix = importExportItem.LabelSuffix;
						individualItem.Formula = FindFormula(importExportItem.QuantityFormulaName);
						individualItem.CalculatedQuantity = importExportItem.CalculatedQty;
						individualItem.UserQuantity = importExportItem.UserQty;
						individualItem.WastageQuantity = importExportItem.WastageQty;
						individualItem.TotalQuantity = importExportItem.TotalQty;
						individualItem.Piece.IsRoundedToStockLength = importExportItem.RoundToStockLength;
						individualItem.Piece.IsAlternateLengthCosting = importExportItem.UseAlternateLengthCosting;

						individualItem.MaterialCostCategoryId = FindMaterialCostCategoryId(
							individualItem.MaterialCostCategoryId, importExportItem.MaterialCostCategoryName, FindMatCatId(importExportItem.MaterialCategoryName), structure);

						CreateAuditHistoryRecordsToImport(individualItem.Id, importExportItem.AuditHistoryRecords);
						brokenRules = ImportUserDefinedValues(individualItem, importExportItem.UserDefinedValues);
					}
					break;
				// Services only take the note, audit history and user-defined values; they have no
				// quantities, formula or material cost category to copy.
				case ImportExportItemType.ProjectService: {
						var service = item as TransactionService;
						var importExportService = (ImportExportServiceItem)entityBeingImported.Item;
						pricingDetails = importExportService.PricingDetails;
						service.Note = importExportService.Note;
						CreateAuditHistoryRecordsToImport(service.Id, importExportService.AuditHistoryRecords);
						brokenRules = ImportUserDefinedValues(service, importExportService.UserDefinedValues);
					}
					break;
			}

			if (pricingDetails != null) {
				// Pricing is set last so the pricing engine sees the quantities and categories
				// already copied above.
				_controller.PricingEngine.SetImportedPricingFieldsForItem(item, pricingDetails, orderTransaction);
				// Only the first broken rule from the user-defined values is passed back; any
				// others are dropped.
				brokenRule = brokenRules.FirstOrDefault();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Handles exactly two pairings: a structure with an imported structure, and a set with an
		/// imported set. The structure branch needs an existing summary note, only sets the note
		/// and records no audit history. The set branch also creates audit history records. Any
		/// other pairing, or a structure whose summary note is null, changes nothing.
		/// </summary>
		private void SetItemContainerNoteAndOtherData(IItemContainer itemContainer, IImportExportItemContainer importExportItemContainer) {
			var structureToImport = itemContainer as Structure;
			var setToImport = itemContainer as Set;
			var importExportStructureToImport = importExportItemContainer as ImportExportStructure;
			var importExportSetToImport = importExportItemContainer as ImportExportSet;

			if (structureToImport?.StructureSummaryNote != null && importExportStructureToImport != null) {
				structureToImport.StructureSummaryNote.Note = importExportStructureToImport.Note;
				return;
			}

			if (setToImport != null && importExportSetToImport != null) {
				setToImport.Note = importExportSetToImport.Note;
				CreateAuditHistoryRecordsToImport(setToImport.Id, importExportSetToImport.AuditHistoryRecords);
			}
		}

		/// <summary>
		/// The application category takes precedence: when it has a value, the material category is
		/// never consulted, even if no relationship is found for the application category. For
		/// example, an application category id with no relationship and a valid material category
		/// id leaves the item's report group and item settings unchanged. With neither id, nothing
		/// is assigned.
		/// </summary>
		private static void SetItemReportGroupData(Item item, Guid? applicationCategoryId, Guid? materialCategoryId) {
			if (applicationCategoryId.HasValue) {
				ReportGroupRelationship reportGroupRelationship =
					ReportGroupRelationshipManagerBC.GetReportGroupRelationship(
						applicationCategoryId.Value);

				if (reportGroupRelationship != null) {
					item.ReportGroupId = reportGroupRelationship.ReportGroupId;
					item.ItemSettingsId = reportGroupRelationship.ItemSettingsId;
				}
			}
			else if (materialCategoryId.HasValue) {
				// The lookup by material category passes null and the MaterialCategory
				// relationship type, unlike the single-argument lookup used for application
				// categories.
				ReportGroupRelationship reportGroupRelationship =
					ReportGroupRelationshipManagerBC.GetReportGroupRelationship(
						materialCategoryId.Value, null, ReportGroupRelationshipType.MaterialCategory);

				if (reportGroupRelationship != null) {
					item.ReportGroupId = reportGroupRelationship.ReportGroupId;
					item.ItemSettingsId = reportGroupRelationship.ItemSettingsId;
				}
			}
		}

		/// <summary>
		/// A null variable list succeeds at once. Otherwise each imported variable is matched by
		/// constant name, ignoring case, first against the structure's current variable values and
		/// then against the known constant values. An unknown name or a failed create or update
		/// stops the import with a broken rule, and because nothing is saved until the end, an
		/// early failure leaves the stored variables unchanged.
		/// </summary>
		private bool ImportVariables(Structure structure, ImportExportStructure importExportStructure, out BrokenRule brokenRule) {
			brokenRule = null;
			bool success = true;

			if (importExportStructure.Variables == null) {
				return success;
			}

			var variables = new List<VariableValue>();
			// Reading DatabaseId.Value throws if the structure has no database id, so only
			// structures that are already stored can import variables.
			variables.AddRange(ManagerBCMapper.Instance.GetManagerBC<VariableValueManagerBC, VariableValue>()
				.GetVariableValuesByOwner(structure.DatabaseId.Value, ApplyToLevel.Structure));

			// The loaded list stays untouched as the baseline for the change comparison further
			// down, while all edits go to these clones.
			ObservableCollection<VariableValue> workingVariableValues = CreateClonedVariableCollection(
				variables, new DynamicPropertyCalculatorProvider().GetCalculators(structure));

			foreach (ImportExportVariable importVariable in importExportStructure.Variables) {
				VariableValue variable = workingVariableValues.FirstOrDefault(v =>
					v.Constant.Name.Equals(importVariable.Name, StringComparison.InvariantCultureIgnoreCase));

				if (variable != null) {
					if (!CreateOrUpdateVariable(structure, importVariable, variable, variable.Constant,
						out _, out brokenRule)) {
						return false;
					}
				}
				else {
					// A name with no existing value falls back to the constant definitions, so a
					// variable the structure has never had can still be created from its constant.
					ConstantValue constantValue = _constantValues.FirstOrDefault(cv =>
						cv.Constant.Name.Equals(importVariable.Name, StringComparison.InvariantCultureIgnoreCase));

					if (constantValue != null) {
						if (!CreateOrUpdateVariable(structure, importVariable, null, constantValue.Constant,
							out VariableValue newVariable, out brokenRule)) {
							return false;
						}

						// Adding the new value to the working set means a later imported entry
						// with the same name finds it and updates it instead of creating a second
						// value.
						workingVariableValues.Add(newVariable);
					}
					else {
						brokenRule = new BrokenRule(
							String.Format(Resource.ImportExport_CannotFindVariableForVariableError,
							importVariable.Name));

						return false;
					}
				}
			}

			var changedVariables = new List<ChangedEntity>();
			// The comparison between the saved values and the working clones yields only the
			// entries that were added or changed, so variables that the import left alone are not
			// written again.
			changedVariables.AddRange(ManagerBCHelper.GetChanges(new EntityCollection<VariableValue>(variables),
				new EntityCollection<VariableValue>(workingVariableValues), EntityCacheFactory.Instance.GetCache<VariableValue>()));

			if (changedVariables.Any()) {
				List<BrokenRule> brokenRules = ManagerBCMapper.Instance.GetManagerBC<VariableValueManagerBC, VariableValue>()
					.UpdateChanges(changedVariables);

				// Only the first broken rule from saving is reported, and the result becomes
				// false.
				if (brokenRules.Any()) {
					success = false;
					brokenRule = brokenRules[0];
				}
			}

			return success;
		}

		/// <summary>
		/// Returns an empty collection when original is null. Each value is cloned, and values
		/// whose constant has the DynamicFormula data type have their formula calculated on the
		/// clone with the given calculators. This needs the constant's SystemDefaultId to have a
		/// value, or reading it throws.
		/// </summary>
		private ObservableCollection<VariableValue> CreateClonedVariableCollection(IEnumerable<VariableValue> original,
			IEnumerable<IDynamicPropertyCalculator> dynamicPropertyCalculators) {
			var variableCollection = new ObservableCollection<VariableValue>();

			if (original != null) {
				foreach (VariableValue variable in original) {
					var variableClone = (VariableValue)variable.Clone();

					if (variable.Constant.DataType == DataType.DynamicFormula) {
						DataTypeEntityUtilities.CalculateFormulaValue(
							variableClone, variableClone.Constant.SystemDefaultId.Value, dynamicPropertyCalculators);
					}

					variableCollection.Add(variableClone);
				}
			}

			return variableCollection;
		}

		#endregion
	}
}
