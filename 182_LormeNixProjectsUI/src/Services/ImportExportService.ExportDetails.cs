/*
 * Builds the export-details XML file that accompanies an export of structures and their order
 * transaction. CreateExportDetailsFile fills one ImportExportDetails object with the program title
 * and suite version, the exported structures, the groups and the order transaction info, then
 * serializes it into the working directory. Failures are reported through a FilePathBrokenRule out
 * parameter rather than thrown. The helpers flatten variable values and user-defined values into
 * arrays of export records. They resolve selection list categories from the application model, and
 * formulas, employees and the skills category from the _formulas, _employees and _skillsCategory
 * fields, which must be loaded before export runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using LormeNix.Administration.BusinessManagers.OperationsCostsManagement;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.UserDefinedFields;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.ProductInfo;
using LormeNix.Management.Common.UI.Services;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.ImportExport;
using LormeNix.ProjectManagement.BusinessManagers;

namespace LormeNix.Projects.UI.Services
{
    public partial class ImportExportService : StructureServiceBase
    {
        /// <summary>
        /// Loads the variable values owned by the structure at structure level through the manager
        /// mapper and converts each into an export record. Returns an empty array, not null, when
        /// the structure has none.
        /// </summary>
        private ImportExportVariable[] PopulateVariablesToExport(Structure structureToExport)
        {
            var variablesToExport = new List<VariableValue>();
            variablesToExport.AddRange(ManagerBCMapper.Instance.GetManagerBC<VariableValueManagerBC, VariableValue>().GetVariableValuesByOwner((long)structureToExport.DatabaseId, ApplyToLevel.Structure));

            if (variablesToExport.Any())
            {
                // The array is sized from the count and filled in enumeration order through the
                // running index i.
                var variableArray = new ImportExportVariable[variablesToExport.Count()];
                var i = 0;
                foreach (var variableToExport in variablesToExport)
                {
                    var iev = new ImportExportVariable();
                    iev.DataType = MapDataType(variableToExport.Constant.DataType);
                    iev.Name = variableToExport.Constant.Name;
                    iev.Value = variableToExport.Value;

                    // For selection lists the category name comes from matching the constant's
                    // category id in the application model, and is null when no category matches.
                    // The item name is read from the value's own SelectionListItem.
                    if (variableToExport.Constant.DataType == DataType.SelectionList)
                    {
                        var selectionListCategory = LormeNix.Fusion.Model.ApplicationModel.SelectionListCategories.FirstOrDefault(slc => slc.Id == variableToExport.Constant.SelectionListCategoryId);
                        iev.SelectionListCategoryName = selectionListCategory?.CategoryName;
                        iev.SelectionListItemName = variableToExport.SelectionListItem?.Value;
                    }
                    else
                    {
                        // Non-list types get explicit nulls, so these properties carry no value
                        // for them in the export record.
                        iev.SelectionListCategoryName = null;
                        iev.SelectionListItemName = null;
                    }

                    if (variableToExport.Constant.DataType == DataType.Formula)
                    {
                        // Only formula constants carry a formula name; a missing formula leaves it
                        // null.
                        iev.FormulaName = variableToExport.Constant?.Formula?.Name;
                    }
                    else
                    {
                        iev.FormulaName = null;
                    }

                    variableArray[i++] = iev;
                }
                return variableArray;
            }
            return new ImportExportVariable[0];
        }

        /// <summary>
        /// Converts the entity's user-defined values into export records. A null or empty
        /// collection yields an empty array.
        /// </summary>
        private ImportExportUserDefinedValue[] PopulateUserDefinedValuesToExport(IUserDefinedValuesAccessible udvEntity)
        {
            var udvEntitiesToExport = udvEntity.UserDefinedValues;
           
            if (udvEntitiesToExport != null && udvEntitiesToExport.Any())
            {
                var udvArray = new ImportExportUserDefinedValue[udvEntitiesToExport.Count()];
                var i = 0;

                foreach (var udvToExport in udvEntitiesToExport)
                {

                    var iev = new ImportExportUserDefinedValue();
                    iev.DataType = MapDataType(udvToExport.UserDefinedField.DataType);
                    iev.Name = udvToExport.UserDefinedField.FieldName;
                    // Date values are parsed with DateTime.Parse using the current culture and
                    // rewritten as a two-digit day, abbreviated month name and four-digit year,
                    // joined by hyphens. An unparseable string throws FormatException, which
                    // CreateExportDetailsFile catches when this runs for the order transaction.
                    if (udvToExport.UserDefinedField.DataType == DataType.Date)
                    {
                        if (udvToExport.FieldValue != null)
                        {
                            var date = DateTime.Parse(udvToExport.FieldValue);
                            iev.Value = date.ToString("dd-MMM-yyyy");
                        }
                        else
                        {
                            iev.Value = null;
                        }
                    }
                    else
                    {
                        iev.Value = udvToExport.FieldValue;
                    }                

                    if (udvToExport.UserDefinedField.DataType == DataType.SelectionList)
                    {
                        var selectionListCategory = LormeNix.Fusion.Model.ApplicationModel.SelectionListCategories.FirstOrDefault(slc => slc.Id == udvToExport.UserDefinedField.SelectionListCategoryId);
                        iev.SelectionListCategoryName = selectionListCategory?.CategoryName;
                        // The item name is the category item whose Id equals the value's ValueId;
                        // it is null when either the category or the item is not found.
                        iev.SelectionListItemName = selectionListCategory?.ApplicationSelectionListItems.FirstOrDefault(asli => asli.Id == udvToExport.ValueId)?.Value;
                    }
                    else if (udvToExport.UserDefinedField.DataType == DataType.EmployeeSkillsSelectionList)
                    {
                        // For employee skills fields the category is the shared skills category
                        // and the item name is the field's combined skills list.
                        iev.SelectionListCategoryName = _skillsCategory?.CategoryName;
                        iev.SelectionListItemName = GetEmployeeUDFCombinedListOfSkills(udvToExport.UserDefinedField);

                        var employee = _employees.FirstOrDefault(emp => emp.Id == udvToExport.ValueId);
                        // The stored ValueId identifies an employee, so Value is overwritten with
                        // that employee's full name, or an empty string when no loaded employee
                        // matches.
                        iev.Value = employee?.FullName ?? string.Empty;
                    }
                    else
                    {
                        iev.SelectionListCategoryName = null;
                        iev.SelectionListItemName = null;
                    }

                    if (udvToExport.UserDefinedField.DataType == DataType.Formula)
                    {
                        // The formula is found by matching the field's SystemDefaultId against the
                        // loaded formulas; no match leaves the name null.
                        var formula = _formulas.FirstOrDefault(f => f.Id == udvToExport.UserDefinedField.SystemDefaultId);
                        iev.FormulaName = formula?.Name;
                    }
                    else
                    {
                        iev.FormulaName = null;
                    }

                    udvArray[i++] = iev;
                }
                return udvArray;
            }
            return new ImportExportUserDefinedValue[0];
        }

        /// <summary>
        /// Copies site name, lot number and postal address fields from the job site info of an
        /// OrderTransaction or Structure. Any other entity type yields an address object with every
        /// field left unset.
        /// </summary>
        private ImportExportSiteAddress CreateImportExportSiteAddress(BaseEntity siteAddressEntity)
        {
            var iesa = new ImportExportSiteAddress();
            if (siteAddressEntity is OrderTransaction ot)
            {
                iesa.SiteName = ot.JobSiteInfo.SiteName;
                iesa.LotNumber = ot.JobSiteInfo.LotNumber;
                iesa.Address1 = ot.JobSiteInfo.PostalAddress.Street;
                iesa.Address2 = ot.JobSiteInfo.PostalAddress.Street2;
                iesa.City = ot.JobSiteInfo.PostalAddress.City;
                iesa.State = ot.JobSiteInfo.PostalAddress.State;
                iesa.PostalCode = ot.JobSiteInfo.PostalAddress.PostalCode;
            }
            else if (siteAddressEntity is Structure s)
            {
                iesa.SiteName = s.JobSiteInfo.SiteName;
                iesa.LotNumber = s.JobSiteInfo.LotNumber;
                iesa.Address1 = s.JobSiteInfo.PostalAddress.Street;
                iesa.Address2 = s.JobSiteInfo.PostalAddress.Street2;
                iesa.City = s.JobSiteInfo.PostalAddress.City;
                iesa.State = s.JobSiteInfo.PostalAddress.State;
                iesa.PostalCode = s.JobSiteInfo.PostalAddress.PostalCode;
            }
            return iesa;
        }

        /// <summary>
        /// Category falls back to an empty string when absent. The customer name is fetched by
        /// CustomerId through the company profile manager.
        /// </summary>
        private ImportExportOrderTransactionInfo CreateImportExportOrderTransactionInfo(bool exportingOT, OrderTransaction orderTransaction)
        {
            var orderTransactionInfo = new ImportExportOrderTransactionInfo();
            orderTransactionInfo.CategoryName = orderTransaction.Category?.Value ?? string.Empty;
            orderTransactionInfo.CustomerName = _companyProfileManagerBC.Get(orderTransaction.CustomerId).Name;
            orderTransactionInfo.SiteAddress = CreateImportExportSiteAddress(orderTransaction);
            // User-defined values of the order transaction are included only when the order
            // transaction itself is being exported; otherwise the property keeps its default.
            if (exportingOT)
            {
                orderTransactionInfo.UserDefinedValues = PopulateUserDefinedValuesToExport(orderTransaction);
            }
            return orderTransactionInfo;
        }

        /// <summary>
        /// Returns true once the file is written. Any exception raised while building or writing
        /// the details sets brokenRule with the file path and exception and returns false. The
        /// population helpers also run inside the try, so their errors are reported the same way.
        /// </summary>
        private bool CreateExportDetailsFile(bool exportingOT, OrderTransaction orderTransaction, IEnumerable<Structure> structuresToExport, Dictionary<long, Tuple<StructureLinkStatus, long?>> structureLinkStatusInfo, string workingDirectoryPath, out BrokenRule brokenRule)
        {
            brokenRule = null;

            // The file name comes from a resource string. A StreamWriter opened on a path creates
            // the file or overwrites an existing one.
            String exportDetailsFileFullPath = Path.Combine(workingDirectoryPath, LormeNix.ProjectManagement.Resources.Resource.ImportExport_ExportDetailsFilename);

            try
            {
                XmlSerializer writer = new XmlSerializer(typeof(ImportExportDetails));
                using (TextWriter textWriter = new StreamWriter(exportDetailsFileFullPath))
                {
                    var edf = new ImportExportDetails();
                    edf.GeneratedByProgramName = LormeNix.Fusion.Resources.Resource.Application_Title;
                    edf.GeneratedByProgramVersion = LormeNixProductInformation.Instance.SuiteVersion.ToString();
                    edf.Structures = PopulateStructuresToExport(structuresToExport, structureLinkStatusInfo);
                    // Invoice groups of the order transaction come first, followed by the
                    // structure groups, combined into a single array.
                    edf.Groups = PopulateInvoiceGroupsToExport(orderTransaction).Concat(PopulateStructureGroupsToExport(structuresToExport)).ToArray();
                    edf.OrderTransactionInfo = CreateImportExportOrderTransactionInfo(exportingOT, orderTransaction);
                    // The writer is closed whether or not serialization succeeds.
                    writer.Serialize(textWriter, edf);
                    // The writer is closed before returning; the using block would dispose it
                    // anyway.
                    textWriter.Close();
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Setting brokenRule here leads to the false return below.
                brokenRule = new FilePathBrokenRule(exportDetailsFileFullPath, ex);
            }
            return false;
        }
    }
}
