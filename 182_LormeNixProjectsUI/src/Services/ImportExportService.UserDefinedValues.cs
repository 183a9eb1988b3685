/*
 * Applies imported structure variables and user-defined values to existing entities. Each value is
 * checked against definitions the application already holds, and any mismatch is reported as a
 * BrokenRule instead of an exception. CreateOrUpdateVariable matches one imported variable to its
 * constant, then either updates the existing variable or builds a new structure-level one through
 * VariableValueManagerBC. ImportUserDefinedValues works out the entity's field level from its
 * runtime type and limits _userDefinedFields to that level. It then updates or creates each
 * imported value through CreateOrUpdateUserDefinedVariable. Name matching throughout ignores case
 * under the invariant culture.
 */
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using LormeNix.Administration.BusinessManagers.OperationsCostsManagement;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.UserDefinedFields;
using LormeNix.Foundation.UI.Converters;
using LormeNix.Foundation.Validation;
using LormeNix.Fusion.Model;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.ImportExport;
using LormeNix.ProjectManagement.BusinessEntities.ProductServices;
using LormeNix.ProjectManagement.Resources;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Projects.UI.Services
{
	public partial class ImportExportService : StructureServiceBase
	{
		#region private implementation

		/// <summary>
		/// Returns true on success. On false, brokenRule holds the reason and nothing has been
		/// modified. A non-null existingVariable is changed in place and newVariable stays null.
		/// Otherwise newVariable is created but not attached to the structure, so the caller must
		/// add it. Creating one reads structure.DatabaseId.Value, which must have a value.
		/// </summary>
		private bool CreateOrUpdateVariable( Structure structure, ImportExportVariable importVariable, VariableValue existingVariable, Constant existingConstant, out VariableValue newVariable, out BrokenRule brokenRule )
		{
			newVariable = null;
			brokenRule = null;

			// A selection-list constant needs three matches in turn: the import must also be a
			// selection list, the constant's category must exist in ApplicationModel under the
			// imported category name, and the named item must be found in that category.
			if ( existingConstant.DataType == DataType.SelectionList )
			{
				if ( importVariable.DataType == ImportExportDataType.SelectionList )
				{
					var selectionListCategory = ApplicationModel.SelectionListCategories.FirstOrDefault( slc => slc.Id == existingConstant.SelectionListCategoryId );

					if ( selectionListCategory != null )
					{
						if ( selectionListCategory.CategoryName.Equals( importVariable.SelectionListCategoryName, StringComparison.InvariantCultureIgnoreCase ) )
						{
							// Only ActiveApplicationSelectionListItems are searched, so an import
							// that names an inactive item fails with the cannot-find-item error.
							var selectionListItem = selectionListCategory.ActiveApplicationSelectionListItems.FirstOrDefault( sli => sli.Value.Equals( importVariable.SelectionListItemName, StringComparison.InvariantCultureIgnoreCase ) );

							if ( selectionListItem != null )
							{
								// Selection-list variables store the resolved item reference
								// rather than the imported Value.
								if ( existingVariable != null )
									existingVariable.SelectionListItem = selectionListItem;
								else
								{
									newVariable = VariableValueManagerBC.CreateVariableValue( structure.Id, structure.DatabaseId.Value, ApplyToLevel.Structure, existingConstant );
									newVariable.SelectionListItem = selectionListItem;
								}
							}
							else
							{
								brokenRule = new BrokenRule( string.Format( Resource.ImportExport_CannotFindSelectionListItemForVariableError, importVariable.Name, importVariable.SelectionListItemName,
									importVariable.SelectionListCategoryName ) );
								return false;
							}
						}
						else
						{
							brokenRule = new BrokenRule( string.Format( Resource.ImportExport_SelectionListCategoryDoesNotMatchForVariableError, importVariable.Name, importVariable.SelectionListCategoryName,
								selectionListCategory.CategoryName ) );
							return false;
						}
					}
					else
					{
						brokenRule = new BrokenRule( string.Format( Resource.ImportExport_CannotFindSelectionListCategoryForVariableError, importVariable.Name, importVariable.SelectionListCategoryName ) );
						return false;
					}
				}
				else
				{
					brokenRule = new BrokenRule( string.Format( Resource.ImportExport_VariableDataTypeDoesNotMatchError, importVariable.Name, MapDataType( importVariable.DataType ).ToDisplayString(),
							existingConstant.DataType.ToDisplayString() ) );
					return false;
				}
			}
			else if ( existingConstant.DataType == DataType.Formula )
			{
				if ( importVariable.DataType == ImportExportDataType.Formula )
				{
					// Formula constants are matched on formula name as well as data type; the
					// imported Value is then copied unchanged.
					if ( existingConstant.Formula.Name.Equals( importVariable.FormulaName, StringComparison.InvariantCultureIgnoreCase ) )
					{
						if ( existingVariable != null )
							existingVariable.Value = importVariable.Value;
						else
						{
							newVariable = VariableValueManagerBC.CreateVariableValue( structure.Id, structure.DatabaseId.Value, ApplyToLevel.Structure, existingConstant );
							newVariable.Value = importVariable.Value;
						}
					}
					else
					{
						brokenRule = new BrokenRule( string.Format( Resource.ImportExport_VariableFormulaDoesNotMatchError, importVariable.Name, importVariable.FormulaName, existingConstant.Formula.Name ) );
						return false;
					}
				}
				else
				{
					brokenRule = new BrokenRule( string.Format( Resource.ImportExport_VariableDataTypeDoesNotMatchError, importVariable.Name, MapDataType( importVariable.DataType ).ToDisplayString(),
							existingConstant.DataType.ToDisplayString() ) );
					return false;
				}
			}
			else
			{
				// All other types compare by mapping the constant's DataType into the import enum.
				// The error message maps the opposite way, import to DataType, so both sides
				// display in the same terms.
				if ( MapDataType( existingConstant.DataType ) == importVariable.DataType )
				{
					if ( existingVariable != null )
						existingVariable.Value = importVariable.Value;
					else
					{
						newVariable = VariableValueManagerBC.CreateVariableValue( structure.Id, structure.DatabaseId.Value, ApplyToLevel.Structure, existingConstant );
						newVariable.Value = importVariable.Value;
					}
				}
				else
				{
					brokenRule = new BrokenRule( string.Format( Resource.ImportExport_VariableDataTypeDoesNotMatchError, importVariable.Name, MapDataType( importVariable.DataType ).ToDisplayString(),
							existingConstant.DataType.ToDisplayString() ) );
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Returns an empty list when nothing was imported or every value was applied. An entity
		/// that matches none of the seven recognised types leaves udfLevel null, so its values are
		/// skipped without any broken rule.
		/// </summary>
		private IEnumerable<BrokenRule> ImportUserDefinedValues( IUserDefinedValuesAccessible udvEntity, ImportExportUserDefinedValue[] userDefinedValuesToImport )
		{
			var brokenRules = new List<BrokenRule>();

			if ( userDefinedValuesToImport == null || userDefinedValuesToImport.Count() == 0 )
				return brokenRules;

			string udvEntityName = string.Empty;
			UserDefinedFieldLevel? udfLevel = null;
			UserDefinedValueOwnerType? udvOwnerType = null;

			// Types are tested in this order and the first match wins. TransactionService and Item
			// share the Item field level but keep separate owner types, and InvoiceGroup maps to
			// the RetailerGroup owner type.
			var order = udvEntity as OrderTransaction;
			if ( order != null )
			{
				udvEntityName = order.Reference;
				udfLevel = UserDefinedFieldLevel.InquiryQuoteOrder;
				udvOwnerType = UserDefinedValueOwnerType.InquiryQuoteOrder;
			}
			else
			{
				var structure = udvEntity as Structure;
				if ( structure != null )
				{
					udvEntityName = structure.Reference;
					udfLevel = UserDefinedFieldLevel.Structure;
					udvOwnerType = UserDefinedValueOwnerType.Structure;
				}
				else
				{
					var deliveryGroup = udvEntity as StructureDeliveryGroup;
					if ( deliveryGroup != null )
					{
						udvEntityName = deliveryGroup.Reference;
						udfLevel = UserDefinedFieldLevel.StructureDeliveryGroup;
						udvOwnerType = UserDefinedValueOwnerType.StructureDeliveryGroup;
					}
					else
					{
						var productionGroup = udvEntity as StructureProductionGroup;
						if ( productionGroup != null )
						{
							udvEntityName = productionGroup.Reference;
							udfLevel = UserDefinedFieldLevel.StructureProductionGroup;
							udvOwnerType = UserDefinedValueOwnerType.StructureProductionGroup;
						}
						else
						{
							var transactionService = udvEntity as TransactionService;
							if ( transactionService != null )
							{
								udvEntityName = transactionService.Name;
								udfLevel = UserDefinedFieldLevel.Item;
								udvOwnerType = UserDefinedValueOwnerType.TransactionService;
							}
							else
							{
								var item = udvEntity as Item;
								if ( item != null )
								{
									udvEntityName = item.Name;
									udfLevel = UserDefinedFieldLevel.Item;
									udvOwnerType = UserDefinedValueOwnerType.Item;
								}
								else
								{
									var invoiceGroup = udvEntity as InvoiceGroup;
									if ( invoiceGroup != null )
									{
										udvEntityName = invoiceGroup.Reference;
										udfLevel = UserDefinedFieldLevel.InvoiceGroup;
										udvOwnerType = UserDefinedValueOwnerType.RetailerGroup;
									}
								}
							}
						}
					}
				}
			}

			if ( udfLevel != null && udvOwnerType != null )
			{
				// udfs is a deferred query, so it is re-run over _userDefinedFields by Any and by
				// each FirstOrDefault below.
				var udfs = _userDefinedFields.Where( udf => udf.BusinessObjectType == udfLevel.Value );

				// If the level defines no fields at all, a single broken rule covers the whole
				// entity rather than one per imported value.
				if ( !udfs.Any() )
				{
					brokenRules.Add( new BrokenRule( string.Format( Resource.ImportExport_NoUDFsDefinedForUDFLevelError, udfLevel.Value.ToDisplayString(), udvEntityName ) ) );
					return brokenRules;
				}

				foreach ( var importUDV in userDefinedValuesToImport )
				{
					// An existing value is found by its own field's name and validated against
					// that field, not against udfs.
					var existingUdv = udvEntity.UserDefinedValues.FirstOrDefault( v => v.UserDefinedField.FieldName.Equals( importUDV.Name, StringComparison.InvariantCultureIgnoreCase ) );

					if ( existingUdv != null )
					{
						// The discarded out value is always null here, because an existing value
						// is updated in place.
						if ( !CreateOrUpdateUserDefinedVariable( udvEntity, udvEntityName, udfLevel.Value, importUDV, existingUdv, existingUdv.UserDefinedField, out _, out var brokenRule ) )
							brokenRules.Add( brokenRule );
					}
					else
					{
						var udf = udfs.FirstOrDefault( u => u.FieldName.Equals( importUDV.Name, StringComparison.InvariantCultureIgnoreCase ) );

						if ( udf != null )
						{
							// The value is added to the entity's collection only when creation
							// succeeded, so a failed value leaves the entity untouched.
							if ( !CreateOrUpdateUserDefinedVariable( udvEntity, udvEntityName, udfLevel.Value, importUDV, null, udf, out var newExistingUdv, out var brokenRule ) )
								brokenRules.Add( brokenRule );
							else
								udvEntity.UserDefinedValues.Add( newExistingUdv );
						}
						else
						{
							// An unknown field name adds one broken rule for that value, and the
							// loop goes on with the rest.
							brokenRules.Add( new BrokenRule( string.Format( Resource.ImportExport_CannotFindUDFForUDVError, importUDV.Name, udfLevel.Value.ToDisplayString(), udvEntityName ) ) );
						}
					}
				}
			}

			// All per-value failures are gathered here, so one bad value never stops the others
			// from being applied.
			return brokenRules;
		}

		#endregion implementation
	}
}
