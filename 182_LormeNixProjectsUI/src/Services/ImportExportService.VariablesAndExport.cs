/*
 * Applies one imported user-defined value to an entity and runs the export of an order transaction
 * or structure to a zip file. CreateOrUpdateUserDefinedVariable checks the imported value against
 * the existing field definition, looking at data type, selection-list category, skills list or
 * formula. It then edits the existing value or builds a new one through _udvManagerBC, and reports
 * any mismatch as a BrokenRule instead of throwing. CanExportEntity decides from archive, purge
 * and lock state whether export is allowed. ExportEntity gathers the structures, shows the export
 * dialog, writes the archive through a temporary directory that the finally block cleans up, and
 * can place an export lock on the transaction afterwards.
 */
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Admin.UI.Shared.DedicatedSearch;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessEntities.UserDefinedFields;
using LormeNix.Common.BusinessManagers.UserDefinedFields;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.Logging;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Converters;
using LormeNix.Foundation.Validation;
using LormeNix.Fusion.Model;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SoftLocking.Entity;
using LormeNix.IntegrationMessaging.Messages;
using LormeNix.ManagementApp.Interfaces.Properties;
using LormeNix.ManagementApp.Interfaces.Services;
using LormeNix.Management.Common.UI;
using LormeNix.Management.Settings;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.ImportExport;
using LormeNix.ProjectManagement.BusinessManagers;
using LormeNix.ProjectManagement.Resources;
using LormeNix.Projects.UI;
using LormeNix.Projects.UI.Dialogs;
using Prism.Regions;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO.Compression;
using System.Linq;
using System.Windows.Input;
using Unity;
using Unity.Injection;
using Unity.Resolution;

namespace LormeNix.Projects.UI.Services
{
	public partial class ImportExportService : StructureServiceBase
	{
		/// <summary>
		/// Returns true when the import value fits the field. In that case either existingUDV was
		/// changed in place and newUDV stays null, or existingUDV was null and newUDV holds a
		/// freshly created value for the caller to keep. On false, brokenRule holds a formatted
		/// message naming the field, level and reference, and no value has been edited or created.
		/// The branch is chosen by existingUDF.DataType.
		/// </summary>
		private bool CreateOrUpdateUserDefinedVariable(IUserDefinedValuesAccessible udvEntity, string reference,
			UserDefinedFieldLevel udfLevel, ImportExportUserDefinedValue importUDV, UserDefinedValue existingUDV,
			UserDefinedField existingUDF, out UserDefinedValue newUDV, out BrokenRule brokenRule)
		{
			// Both outs start null, so an in-place update reports no new value and any success
			// reports no broken rule.
			newUDV = null;
			brokenRule = null;

			// Attempt to get / create UDV and set value
			if (existingUDF.DataType == DataType.SelectionList)
			{
				if (importUDV.DataType == ImportExportDataType.Dropdown)
				{
					// The field's category is looked up by id in the application model; if the id
					// matches no category, the result is the cannot-find-category rule.
					ApplicationSelectionListCategory slc = ApplicationModel.SelectionListCategories.FirstOrDefault(
						category => existingUDF.SelectionListCategoryId == category.Id);
					if (slc != null)
					{
						// Category names are compared ignoring case, so a file value differing
						// only in capitalisation still matches.
						if (slc.CategoryName.Equals(importUDV.SelectionListCategoryName,
							StringComparison.InvariantCultureIgnoreCase))
						{
							// A blank item name clears the selection instead of failing, for
							// existing and for new values alike.
							if (string.IsNullOrWhiteSpace(importUDV.SelectionListItemName))
							{
								// null / empty selection list item
								if (existingUDV != null)
								{
									existingUDV.ValueId = null;
								}
								else
								{
									// First throws if the facility has no configured field with
									// this field id; the configured field is needed to create the
									// value.
									ConfigureUserDefinedField cudf = _facility.UserDefinedFieldCollection.First(field =>
										field.UserDefinedFieldId == existingUDF.Id);

									newUDV = _udvManagerBC.CreateNewUserDefinedValue(cudf, udvEntity.Id, udvEntity.GetType());
									newUDV.ValueId = null;
								}
							}
							else
							{
								// Only active items are searched, so an item that exists but is
								// inactive is reported as not found.
								ApplicationSelectionListItem sli = slc.ActiveApplicationSelectionListItems.FirstOrDefault(
									item => item.Value.Equals(importUDV.SelectionListItemName, StringComparison.InvariantCultureIgnoreCase));
								if (sli != null)
								{
									if (existingUDV != null)
									{
										existingUDV.ValueId = sli.Id;
									}
									else
									{
										ConfigureUserDefinedField cudf = _facility.UserDefinedFieldCollection.First(field =>
											field.UserDefinedFieldId == existingUDF.Id);

										newUDV = _udvManagerBC.CreateNewUserDefinedValue(cudf, udvEntity.Id, udvEntity.GetType());
										newUDV.ValueId = sli.Id;
									}
								}
								else
								{
									brokenRule = new BrokenRule(string.Format(Resource.ImportExport_CannotFindSelectionListItemForUDVError,
										importUDV.Name, EnumToDisplayConverter.ToDisplayString(udfLevel), reference,
										importUDV.SelectionListItemName, importUDV.SelectionListCategoryName));
									return false;
								}
							}
						}
						else
						{
							brokenRule = new BrokenRule(string.Format(
								Resource.ImportExport_SelectionListCategoryDoesNotMatchForUDVError, importUDV.Name,
								EnumToDisplayConverter.ToDisplayString(udfLevel), reference, importUDV.SelectionListCategoryName,
								slc.CategoryName));
							return false;
						}
					}
					else
					{
						brokenRule = new BrokenRule(string.Format(Resource.ImportExport_CannotFindSelectionListCategoryForUDVError,
							importUDV.Name, EnumToDisplayConverter.ToDisplayString(udfLevel), reference, importUDV.SelectionListCategoryName));
						return false;
					}
				}
				else
				{
					// For a selection-list field, any import type other than Dropdown is a
					// data-type mismatch; the import type is passed through MapDataType so both
					// types are shown in the same display terms.
					brokenRule = new BrokenRule(string.Format(Resource.ImportExport_UDVDataTypeDoesNotMatchError, importUDV.Name,
						EnumToDisplayConverter.ToDisplayString(udfLevel), reference, EnumToDisplayConverter.ToDisplayString(MapDataType(importUDV.DataType)),
						EnumToDisplayConverter.ToDisplayString(existingUDF.DataType)));
					return false;
				}
			}
			else if (existingUDF.DataType == DataType.EmployeeListOfSkills)
			{
				if (importUDV.DataType == ImportExportDataType.EmployeeListOfSkills)
				{
					// For skills fields the file carries the combined skills list in
					// SelectionListItemName and the employee's full name in Value; the list must
					// equal the field's current combined list, ignoring case.
					string employeeSkillsList = GetEmployeeUDFCombinedListOfSkills(existingUDF);
					if (employeeSkillsList.Equals(importUDV.SelectionListItemName, StringComparison.InvariantCultureIgnoreCase))
					{
						// A blank employee name clears the value instead of failing.
						if (string.IsNullOrWhiteSpace(importUDV.Value))
						{
							// null / empty value
							if (existingUDV != null)
							{
								existingUDV.ValueId = null;
							}
							else
							{
								ConfigureUserDefinedField cudf = _facility.UserDefinedFieldCollection.First(
										field => field.UserDefinedFieldId == existingUDF.Id);

								newUDV = _udvManagerBC.CreateNewUserDefinedValue(cudf, udvEntity.Id, udvEntity.GetType());
								newUDV.ValueId = null;
							}
						}
						else
						{
							// Employees tied to the field's selection lists are found through a
							// dedicated search with empty text, which yields the candidate ids for
							// the name match below.
							var search = new DedicatedSearchQuery(DedicatedSearchType.Employees, String.Empty);
							search.FilterCriteria.Add(existingUDF.SelectionLists.Select(sl => sl.Id));

							DataTable result = search.Execute();
							Employee matchingEmployee = null;
							foreach (DataRow searchRow in result.Rows)
							{
								// The cast assumes the ID column holds a Guid; rows whose employee
								// is not in _employees are skipped, and the first full-name match,
								// ignoring case, wins.
								var searchEmployeeId = (Guid)searchRow["ID"];
								Employee employeeToCheck = _employees.FirstOrDefault(e => e.Id == searchEmployeeId);
								if (employeeToCheck != null && employeeToCheck.FullName.Equals(importUDV.Value,
									StringComparison.InvariantCultureIgnoreCase))
								{
									matchingEmployee = employeeToCheck;
									break;
								}
							}
							// With no matching employee among the search results, the value is
							// rejected even if an employee of that name exists elsewhere.
							if (matchingEmployee != null)
							{
								if (existingUDV != null)
								{
									existingUDV.ValueId = matchingEmployee.Id;
								}
								else
								{
									ConfigureUserDefinedField cudf = _facility.UserDefinedFieldCollection.First(
										field => field.UserDefinedFieldId == existingUDF.Id);

									newUDV = _udvManagerBC.CreateNewUserDefinedValue(cudf, udvEntity.Id, udvEntity.GetType());
									newUDV.ValueId = matchingEmployee.Id;
								}
							}
							else
							{
								brokenRule = new BrokenRule(string.Format(
									Resource.ImportExport_UDVEmployeeDoesNotMatchSkillsListError, importUDV.Name,
									EnumToDisplayConverter.ToDisplayString(udfLevel), reference, importUDV.Value));
								return false;
							}
						}
					}
					else
					{
						brokenRule = new BrokenRule(string.Format(
							Resource.ImportExport_UDVListOfEmployeeSkillsDoesNotMatchError, importUDV.Name,
							EnumToDisplayConverter.ToDisplayString(udfLevel), reference, importUDV.SelectionListItemName,
							employeeSkillsList));
						return false;
					}
				}
				else
				{
					brokenRule = new BrokenRule(string.Format(Resource.ImportExport_UDVDataTypeDoesNotMatchError, importUDV.Name,
						EnumToDisplayConverter.ToDisplayString(udfLevel), reference, EnumToDisplayConverter.ToDisplayString(MapDataType(importUDV.DataType)),
						EnumToDisplayConverter.ToDisplayString(existingUDF.DataType)));
					return false;
				}
			}
			else if (existingUDF.DataType == DataType.ProductivityFormula)
			{
				if (importUDV.DataType == ImportExportDataType.ProductivityFormula)
				{
					// The field's formula is found through its SystemDefaultId; a missing formula
					// compares as an empty name, so only an import with a blank or empty formula
					// name can match it.
					Formula existingProdForm = _formulas.FirstOrDefault(f => existingUDF.SystemDefaultId == f.Id);
					string existingFormName = existingProdForm?.Name ?? string.Empty;
					if (existingFormName.Equals(importUDV.FormulaName, StringComparison.InvariantCultureIgnoreCase))
					{
						if (existingUDV != null)
						{
							// Unlike the list branches, the formula branch stores the imported
							// text in FieldValue unchanged rather than an id in ValueId.
							existingUDV.FieldValue = importUDV.Value;
						}
						else
						{
							ConfigureUserDefinedField cudf = _facility.UserDefinedFieldCollection.First(field =>
									field.UserDefinedFieldId == existingUDF.Id);

							newUDV = _udvManagerBC.CreateNewUserDefinedValue(cudf, udvEntity.Id, udvEntity.GetType());
							newUDV.FieldValue = importUDV.Value;
						}
					}
					else
					{
						brokenRule = new BrokenRule(string.Format(Resource.ImportExport_UDVFormulaDoesNotMatchError,
							importUDV.Name, EnumToDisplayConverter.ToDisplayString(udfLevel), reference, importUDV.FormulaName,
							existingFormName));
						return false;
					}
				}
				else
				{
					brokenRule = new BrokenRule(string.Format(Resource.ImportExport_UDVDataTypeDoesNotMatchError, importUDV.Name,
						EnumToDisplayConverter.ToDisplayString(udfLevel), reference, EnumToDisplayConverter.ToDisplayString(MapDataType(importUDV.DataType)),
						EnumToDisplayConverter.ToDisplayString(existingUDF.DataType)));
					return false;
				}
			}
			else if (MapDataType(existingUDF.DataType) == importUDV.DataType)
			{
				// value only requires conversion if it is a date type (udv export uses short date only)
				string udvValue = importUDV.Value;
				if (existingUDF.DataType == DataType.Date)
				{
					// A blank date is stored as an empty string instead of being parsed.
					if (string.IsNullOrWhiteSpace(importUDV.Value))
					{
						udvValue = string.Empty;
					}
					else
					{
						// Both parsing and the "d" short-date format use the current culture. A
						// value written under another culture can misparse, and an unparseable
						// value returns a broken rule.
						DateTime parsedDate;
						if (!DateTime.TryParse(importUDV.Value, out parsedDate))
						{
							brokenRule = new BrokenRule(string.Format(Resource.ImportExport_UDVDataTypeDoesNotMatchError, importUDV.Name,
								EnumToDisplayConverter.ToDisplayString(udfLevel), reference, EnumToDisplayConverter.ToDisplayString(MapDataType(importUDV.DataType)),
								EnumToDisplayConverter.ToDisplayString(existingUDF.DataType)));
							return false;
						}
						// Re-formatting stores the parsed value in the current culture's
						// short-date form, matching what export writes.
						udvValue = parsedDate.ToString("d");
					}
				}

				if (existingUDV != null)
				{
					existingUDV.FieldValue = udvValue;
				}
				else
				{
					ConfigureUserDefinedField cudf = _facility.UserDefinedFieldCollection.First(field =>
							field.UserDefinedFieldId == existingUDF.Id);

					newUDV = _udvManagerBC.CreateNewUserDefinedValue(cudf, udvEntity.Id, udvEntity.GetType());
					newUDV.FieldValue = udvValue;
				}
			}
			else
			{
				brokenRule = new BrokenRule(string.Format(Resource.ImportExport_UDVDataTypeDoesNotMatchError, importUDV.Name,
					EnumToDisplayConverter.ToDisplayString(udfLevel), reference, EnumToDisplayConverter.ToDisplayString(MapDataType(importUDV.DataType)),
					EnumToDisplayConverter.ToDisplayString(existingUDF.DataType)));
				return false;
			}

			// Reached only after one of the branches has written the value into existingUDV or
			// newUDV.
			return true;
		}

		/// <summary>
		/// Returns true only for an order transaction or structure that is neither archived nor
		/// purged, and whose transaction has either no lock or an edit lock owned by the current
		/// user that is neither a checkout lock nor an export lock.
		/// </summary>
		private bool CanExportEntity(BaseEntity entityToExport)
		{
			if (entityToExport == null)
			{
				return false;
			}

			OrderTransaction transaction = entityToExport as OrderTransaction;
			Structure structure = entityToExport as Structure;
			if (transaction == null && structure == null)
			{
				// Can only export orders / quotes / inquiries / structures
				return false;
			}

			// Cannot export if purged or archived
			bool notPurgedOrArchived = true;
			if (transaction != null)
			{
				notPurgedOrArchived = !transaction.IsArchived && !transaction.IsPurged;
			}
			else if (structure != null)
			{
				notPurgedOrArchived = !structure.IsArchived && !structure.IsPurged;
			}

			// Cannot export if locked...unless it is the user's own edit lock without checkout or PM Export Lock
			Guid transactionGuid = (transaction != null) ? transaction.Id : structure.TransactionsId;
			EntityLock entityLock = _inputOutputProcessHelper.GetEntityLock(transactionGuid, _controller.ShellId);
			// For example, another user's edit lock, or the current user's own export lock, makes
			// this false.
			bool userCanExport = (entityLock == null) || (entityLock.IsEditLock && !entityLock.IsCheckoutLock &&
					!entityLock.IsExportLock && entityLock.IsLockOwnerCurrentUser);

			return (notPurgedOrArchived && userCanExport);
		}

		/// <summary>
		/// Runs the whole export. It returns early on null input, on a type that is neither
		/// transaction nor structure, when GetStructuresToExport fails, or when the dialog is
		/// cancelled.
		/// </summary>
		private void ExportEntity(BaseEntity entityToExport)
		{
			if (entityToExport == null)
			{
				return;
			}

			OrderTransaction transaction = entityToExport as OrderTransaction;
			Structure structure = entityToExport as Structure;
			if (transaction == null && structure == null)
			{
				// Can only export orders / quotes / inquiries / structures
				LogManager.GetLogger().Warn("ImportExportService.ExportEntity: Entity passed for export was not an order, quote, inquiry, or structure. Validation failed.");
				return;
			}

			// isExportOT records what was passed in before transaction is filled in for a
			// structure. It later selects the export mode and the success message.
			bool isExportOT = (transaction != null);
			if (!isExportOT)
			{
				// For a structure export, the transaction comes from GetOrderTransaction, not from
				// the structure itself.
				transaction = GetOrderTransaction();
			}

			List<Structure> structuresToExport = new List<Structure>();
			// Both collections are filled by GetStructuresToExport and handed unchanged to
			// ExportStructuresAndAttachments.
			Dictionary<long, Tuple<StructureLinkStatus, long?>> missingStructureDict = new Dictionary<long, Tuple<StructureLinkStatus, long?>>();
			if (!GetStructuresToExport(isExportOT, structure, transaction, structuresToExport, missingStructureDict))
			{
				return;
			}

			InitializeImportExportProcessData(transaction);

			// show save selection dialog
			var exportStructuresWindow = _container.Resolve<ExportStructuresWindow>(
				new ParameterOverride("transaction", transaction),
				new ParameterOverride("structure", new InjectionParameter(typeof(Structure), structure)));
			// Owning the dialog by the active window keeps it in front of the window that started
			// the export.
			exportStructuresWindow.Owner = FindActiveWindow();
			// ShowDialog returns a nullable bool; only an explicit false cancels, so a null result
			// still continues with the export.
			if (exportStructuresWindow.ShowDialog() == false)
			{
				// cancel
				return;
			}

			// export OT and structures
			bool wasExportSuccessful = false;
			// These are declared before the try so the finally block can pass the directory to
			// cleanup even after an early return.
			string tempExportDirectory = String.Empty;
			BrokenRule brokenRule = null;
			string errorMessage = String.Empty;
			try
			{
				// errorMessage is still empty here, so the shown message rests on the broken rule
				// filled in by CreateTemporaryDirectory.
				if (!_filepathService.CreateTemporaryDirectory(ref tempExportDirectory, ref brokenRule))
				{
					// couldn't create a temp directory to export to
					_inputOutputProcessHelper.ShowErrorMessage(_inputOutputProcessHelper.GetFormattedErrorMessage(false, false, errorMessage, brokenRule));
					return;
				}

				// The wait cursor is cleared again in finally, so an exception during export does
				// not leave it stuck.
				Mouse.OverrideCursor = Cursors.Wait;

				// zip up OT files to temporary location
				string exportZipFilename = String.Format(Resource.ImportExport_ExportFileFilename,
					exportStructuresWindow.ViewModel.ExportFileFilename) + Resource.ImportExport_ExportFileZipExtension;
				// The zip name is the resource format applied to the filename chosen in the
				// dialog, plus the zip extension. The archive is built in the temporary directory
				// and also receives the export path chosen by the user.
				wasExportSuccessful = ExportStructuresAndAttachments(isExportOT, transaction, structuresToExport, missingStructureDict, tempExportDirectory,
					exportZipFilename, exportStructuresWindow.ViewModel.ExportFilePath, out brokenRule, out errorMessage);
				Mouse.OverrideCursor = null;

				if (wasExportSuccessful)
				{
					// lock the transaction for export, if selected
					if (exportStructuresWindow.ViewModel.LockTransaction)
					{
						// The lock owner text reads like "<transaction type name> - <reference
						// label> #<reference>" and identifies the locked transaction.
						string ownerUsername = String.Format("{0} - {1} #{2}", Resource.OrderTransaction_TypeName, Resource.ReferencePropertyName, transaction.Reference);
						EntityLock pmExportLock = LockHelper.GetExportLockOnEntity(transaction.Id, _controller.ShellId.ToString(),
							typeof(OrderTransaction), ownerUsername);
						// Model files are locked only when the export lock was actually obtained.
						// If it was not, the export still counts as successful.
						if (pmExportLock.IsExportLock == true)
						{
							_remoteUserService.LockAllModelFilesInOT(transaction);
						}
					}
				}
				else
				{
					// A failed export with no message from ExportStructuresAndAttachments falls
					// back to the generic export-failed text.
					if (String.IsNullOrWhiteSpace(errorMessage))
					{
						errorMessage = Resource.ImportExport_ExportProcessFailedError;
					}

					_inputOutputProcessHelper.ShowErrorMessage(_inputOutputProcessHelper.GetFormattedErrorMessage(false, false, errorMessage, brokenRule));
				}
			}
			finally
			{
				// clean up resources
				_inputOutputProcessHelper.CleanUpAfterImportExport(tempExportDirectory);
				// This is reset again here because an exception thrown inside
				// ExportStructuresAndAttachments skips the earlier reset.
				Mouse.OverrideCursor = null;
				// The success message appears only after cleanup has run, and its text depends on
				// whether a transaction or a structure was exported.
				if (wasExportSuccessful)
				{
					// show success message
					MessageBoxEx.ShowInformationMessage((isExportOT) ? Resource.ImportExport_TransactionExportSuccessful :
						Resource.ImportExport_StructureExportSuccessful, MessageBoxEx.MessageBoxExButton.OK, FindActiveWindow());
				}
			}
		}
	}
}
