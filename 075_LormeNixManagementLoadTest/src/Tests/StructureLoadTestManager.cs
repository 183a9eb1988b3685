/*
 * Builds and saves a new structure inside an order transaction for load tests, and fetches a
 * structure from a cloned copy of an existing order transaction. CreateStructure creates the
 * entity through the structure manager and then fills it in a fixed order: category, model and
 * import-pattern settings, reference number, export path and pre-save defaults. Only then is the
 * owning order transaction updated to write it to the database. GetOtAndStructure finds an order
 * transaction by its reference, clones it and picks one structure out of the clone by reference.
 * The class holds no state; every manager is resolved through the ManagerBCMapper singleton on
 * each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Admin.UI.Services;
using LormeNix.Administration.BusinessEntities.AspNetIntegration;
using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessEntities.Reporting;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.BusinessManagers.Integration;
using LormeNix.Administration.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessManagers.SystemConfiguration;
using LormeNix.Administration.BusinessManagers.UserManagement;
using LormeNix.Administration.ConfigurationBlocks.Elements;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.LogonComponent.Services;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Management.Common.UI.Commands;
using LormeNix.Management.Common.UI.Services;
using LormeNix.Management.LoadTest.Properties;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.Projects.UI.Services;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.Foundation.Core;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Management.LoadTest.Tests
{
    public class StructureLoadTestManager
    {

        /// <summary>Creates the structure.</summary>
        public Structure CreateStructure(Project project, OrderTransaction ot, Guid importPatternId)
        {
            // basic data
            var structureManagerBc = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>();
            // The structure is created against the order transaction and is not saved on its own;
            // it reaches the database only through the order transaction update at the end of this
            // method.
            var structure = structureManagerBc.CreateEntity(ot);

            // special setup
            SetStructureCategoryId(structure);
            SetStructureModelProperties(project, ot, structure, importPatternId);
            SetReferenceNumber(project, ot, structure);

            // save setup
            structure.ExportPath = structureManagerBc.GenerateStructureFolderPath(structure, ot, project);
            // The defaults method takes a list, so the single structure is wrapped in a one-item
            // list.
            structureManagerBc.SetPreSaveDefaultsForNewStructures(new List<Structure> { structure },project,ot);

            // create on DB
            ((OrderTransactionManagerBC)ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>()).Update(ot);
            return structure;
        }

        /// <summary>
        /// The returned pair's Value is null when the clone has no structure with the given
        /// reference. SingleOrDefault throws if more than one has it.
        /// </summary>
        public KeyValuePair<OrderTransaction, Structure> GetOtAndStructure(string syncOtReference, string syncStructureReference)
        {
            var orderTransactionManagerBc = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>();
            // First() below throws if no order transaction id matches the reference.
            var ots = orderTransactionManagerBc.GetOrderTransactionIdsByOTReferences(new List<string> { syncOtReference });
            bool cloneFlag;
            // The out flag from the clone call is received but not used after this line.
            var ot1 = orderTransactionManagerBc.GetClonedOrderTransaction(ots.First(), out cloneFlag, Guid.Empty, true, false, true);
            var structureClone = ot1.Structures.SingleOrDefault(s => s.Reference == syncStructureReference);
            return new KeyValuePair<OrderTransaction, Structure>(ot1, structureClone);
        }

        #region Private methods

        /// <summary>
        /// Picks the numbering system for the project's facility and the Structure category. It
        /// loads the customer and sales person named on the order transaction and asks for both
        /// references. Only the structure reference is kept; the order transaction reference output
        /// is discarded.
        /// </summary>
        private void SetReferenceNumber(Project project, OrderTransaction ot, Structure structure)
        {
            var nsManager = ManagerBCMapper.Instance.GetManagerBC<NumberingSystemManagerBC, NumberingSystem>();
            var ns = nsManager.GetNumberingSystemUsedForGeneratingReference(
                (IOrganization)project.Facility, CategoryType.Structure);
            var customer = ManagerBCMapper.Instance.GetManagerBC<CompanyProfileManagerBC, CompanyProfile>().Get(ot.CustomerId);
            var employee = ManagerBCMapper.Instance.GetManagerBC<EmployeeManagerBC, Employee>().Get(ot.SalesPersonId);
            string orderTransactionReference;
            string structureReference;
            nsManager.GenerateReferenceNumberForStructure(ns, project.Facility, customer, employee, project.Id,
                ot.Id, structure.Id, project.Reference, ot.Reference, structure.CategoryAlias, null,
                out orderTransactionReference, out structureReference);
            structure.Reference = structureReference;
        }

        /// <summary>Sets the structure category id.</summary>
        /// <param name="structure">The structure.</param>
        private void SetStructureCategoryId(Structure structure)
        {
            // The service is built with a null argument and used only to read the structure
            // category selection list.
            var service = new SystemConfigurationService(null);
            //use the category list which is sorted by preference setting
            var categoriesSelectionList = ApplicationSelectionListCategoryType.StructureCategory;
            var categories = service.GetCategories(categoriesSelectionList);
            // FirstOrDefault gives null for an empty list, so the structure's CategoryId is then
            // left as CreateEntity set it.
            var firstCategory = (ApplicationSelectionListItem)categories.SourceCollection.Cast<ApplicationSelectionListItem>().FirstOrDefault();
            if (firstCategory != null)
            {
                structure.CategoryId = firstCategory.Id;
            }
        }

        /// <summary>Sets the structure model properties.</summary>
        /// <param name="project">The project.</param>
        /// <param name="ot">The ot.</param>
        /// <param name="structure">The structure.</param>
        private void SetStructureModelProperties(Project project, OrderTransaction ot, Structure structure, Guid importPatternId)
        {

            // Guid.Empty means "no pattern given" and goes straight to the default pattern. Any
            // other id is looked up, and a null lookup result falls back to the default at the
            // next step.
            var importPattern = importPatternId == Guid.Empty ? GetDefaultImportPattern(project, ot) : GetImportPattern(importPatternId);
            if (importPattern == null)
            {
                importPattern = GetDefaultImportPattern(project, ot);
            }
            structure.ModelImportPatternBasedOnName = importPattern.Name;
            structure.ModelImportPatternXML = importPattern.XML;
            // Each call gives the structure a new model id, and the template plugin is initialized
            // for that id and the project's facility.
            structure.ModelId = Guid.NewGuid();
            TemplateProviderService.GetTemplateProviderPlugIn().Initialize(structure.ModelId.Value, project.FacilityId);
        }

        private MgmtScheme GetImportPattern(Guid importPatternId)
        {
            return ((MgmtSchemeManagerBC)ManagerBCMapper.Instance.GetManagerBC<MgmtSchemeManagerBC, MgmtScheme>()).Get(importPatternId);
        }

        /// <summary>
        /// Collects the facility's active import-pattern schemes, a list the manager returns with a
        /// blank item. It prefers the customer's default pattern when that pattern is in the list.
        /// Otherwise it takes the first scheme whose name differs from String.Empty.
        /// </summary>
        private MgmtScheme GetDefaultImportPattern(Project project, OrderTransaction ot)
        {
            MgmtScheme importPattern = null;
            var mgmtSchemes = new List<MgmtScheme>();
            foreach (var scheme in ManagerBCMapper.Instance.GetManagerBC<MgmtSchemeManagerBC, MgmtScheme>().GetActiveMgmtSchemesWithBlankItem(project.Facility, SchemeType.ImportPattern))
            {
                mgmtSchemes.Add(scheme);
            }
            var customer = ((CompanyProfileManagerBC)ManagerBCMapper.Instance.GetManagerBC<CompanyProfileManagerBC, CompanyProfile>()).Get(ot.CustomerId);
            // The null-conditional check skips this step both when no customer is found and when
            // the customer has no default pattern id.
            if (customer?.DefaultImportPatternId != null)
            {
                // If the customer's default is not among the active schemes, this stays null and
                // the name-based choice below applies.
                importPattern = mgmtSchemes.FirstOrDefault((scheme) => scheme.Id == customer.DefaultImportPatternId);
            }
            if (importPattern == null)
            {
                importPattern = mgmtSchemes.FirstOrDefault((x) => x.Name != String.Empty);
            }
            // Null is returned when no scheme passes either test.
            return importPattern;
        }

        #endregion Private methods
    }
}
