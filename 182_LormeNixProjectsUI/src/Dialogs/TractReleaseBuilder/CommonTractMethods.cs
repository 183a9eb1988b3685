/*
 * Persists the records built by the tract release dialog and copies master-project data onto quote
 * projects. SaveOT and SaveProject follow the same sequence. Each first inserts the entity with a
 * placeholder attachment path set to the facility's shared root. Once the insert has produced a
 * database id, each builds the real attachment folder path and then updates the entity so that
 * path is stored. Both collect broken rules, stop issuing further writes as soon as any appear,
 * and return the accumulated list. SyncQuoteProjectWithMasterProject changes the quote project in
 * memory and saves nothing.
 */
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessEntities.UserDefinedFields;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Common.BusinessManagers.UserDefinedFields;
using LormeNix.Fusion.Model;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.Administration.BusinessLogic.SystemConfiguration;
using LormeNix.Administration.BusinessManagers.SystemConfiguration;
using LormeNix.Common.BusinessEntities.DrawingPath;
using NumberingSchemeType = LormeNix.Administration.BusinessEntities.SystemConfiguration.NumberingScheme;

namespace LormeNix.Projects.UI.Dialogs.TractReleaseBuilder
{
    /// <summary>
    /// Common tract methods
    /// </summary>
    public class CommonTractMethods : ICommonTractMethods
    {
        /// <summary>
        /// Manager services supplied through the constructor; the project and order transaction
        /// managers are cast to IRootEntityManagerBC for their Insert and Update calls.
        /// </summary>
        private readonly IProjectManagerBC _projectManagerBC;
        private readonly IOrderTransactionManagerBC _orderTransactionManagerBC;
        private readonly ITransactionStatusBlockDetailManagerBC _transactionStatusBlockDetailManagerBC;

        /// <inheritdoc />
        public CommonTractMethods(IProjectManagerBC projectManagerBC, IOrderTransactionManagerBC orderTransactionManagerBC, ITransactionStatusBlockDetailManagerBC transactionStatusBlockDetailManagerBC)
        {
            _projectManagerBC = projectManagerBC;
            _orderTransactionManagerBC = orderTransactionManagerBC;
            _transactionStatusBlockDetailManagerBC = transactionStatusBlockDetailManagerBC;
        }

        /// <inheritdoc />
        public List<BrokenRule> SaveOT(
            OrderTransaction orderTransaction,
            Project project,
            CompanyProfile customer,
            Employee salesPerson,
            TransactionStatusBlockDetail selectedTransactionStatusBlockDetail,
            Project masterProject = null)
        {
            var brokenRules = new List<BrokenRule>();

            // Defaults are set and the new transaction is added on a clone rather than on the
            // passed project, and that clone is also what the attachment folder path is built
            // from; the passed project is read for its facility, reference and ids.
            var clonedProject = (Project)project.Clone();

            _orderTransactionManagerBC.SetPreSaveDefaultsForNewOrderTransaction(clonedProject, orderTransaction);

            // Only applicable to release transactions
            if (masterProject != null)
            {
                // Release transactions take their tax, discount, markup, wastage-scheme and
                // discount-burial settings from the master project's first order transaction, and
                // because this runs after the pre-save defaults these values override them; First
                // throws if the master project has no order transactions.
                var masterOt = masterProject.OrderTransactions.First();
                orderTransaction.TaxRateGroupId = masterOt.TaxRateGroupId;
                orderTransaction.DiscountRateGroupId = masterOt.DiscountRateGroupId;
                orderTransaction.MarkupRateGroupId = masterOt.MarkupRateGroupId;
                orderTransaction.QuantityRoundingWastageSchemeId = masterOt.QuantityRoundingWastageSchemeId;
                orderTransaction.IsDiscountBuried = masterOt.IsDiscountBuried;
                orderTransaction.CostWastageSchemeId = masterOt.CostWastageSchemeId;
                orderTransaction.LengthRoundingWastageSchemeId = masterOt.LengthRoundingWastageSchemeId;
            }

            // Adding the transaction to the clone's list places it inside the project that
            // GenerateTransactionAttachmentFolderPath receives below.
            clonedProject.GetOrderTransactions().Add(orderTransaction);
            
            //Attachment folder isn't generated until insertion.
            orderTransaction.AttachmentPath = new DirectoryPath
                (project.Facility.SharedRootPath);

            //Initial insert to generate the database id.
            brokenRules.AddRange(((IRootEntityManagerBC)_orderTransactionManagerBC).Insert(orderTransaction));

            //Generate the attachment folder with the id for this order transaction.
            orderTransaction.AttachmentPath = OrderTransactionManagerBC.GenerateTransactionAttachmentFolderPath(orderTransaction, clonedProject);
            // The update persists the folder path generated from the new id and is skipped if the
            // insert reported broken rules.
            if (!brokenRules.Any())
            {
                brokenRules.AddRange(((IRootEntityManagerBC)_orderTransactionManagerBC).Update(orderTransaction));
            }

            if (!brokenRules.Any())
            {
                // Reference renumbering applies to top-level transactions or ones whose parent is
                // an estimate, and only when the chosen status uses the project-quote numbering
                // scheme; a null status detail makes the comparison false and skips it.
                if (!orderTransaction.ParentTransactionDbId.HasValue || orderTransaction.ParentTransactionType == ParentTransactionType.Estimate)
                {
                    if (selectedTransactionStatusBlockDetail?.NumberingSystem.SchemeType == NumberingSchemeType.ProjectQuote)
                    {
                        // Update order transaction or project quote reference
                        var previousStatusDetail = _transactionStatusBlockDetailManagerBC.GetPreviousCreateNewReferenceInitialStatus(selectedTransactionStatusBlockDetail);
                        // The reference comes from the numbering system of the previous
                        // create-new-reference status. It combines the operating company, facility
                        // business, facility, customer and sales-person alias with the project
                        // reference and this transaction's sequence number; a missing customer or
                        // sales person passes null.
                        string realReference = NumberingSystemBC.BuildReference(previousStatusDetail.NumberingSystem, ApplicationModel.OperatingCompany.BusinessID, project.Facility.Business.BusinessID,
                        project.Facility.FacilityId, customer?.CompanyId, project.Reference, null, null, null, salesPerson?.Alias, orderTransaction.SequenceNumber);

                        var numberingSystemBC = BCMapper.Instance.GetBC(DataContextBuilder.DefaultContext, typeof(NumberingSystem).Name) as NumberingSystemBC;
                        // Records the new reference against this transaction's database id, which
                        // is available because the insert above succeeded.
                        numberingSystemBC.UpdateReferenceOwner(ApplicationModel.NumberingSystems, orderTransaction.DatabaseId.Value, CategoryType.OrderTransaction, realReference, previousStatusDetail.TransactionStatusId, project.FacilityId, project.Id, orderTransaction.Id);
                    }
                }
            }

            return brokenRules;
        }

        /// <inheritdoc />
        public List<BrokenRule> SaveProject(Project project)
        {
            // Placeholder path so the insert has a value; the real folder path needs the database
            // id that the insert assigns.
            project.AttachmentPath = new DirectoryPath(project.Facility.SharedRootPath);
            var brokenRules = ((IRootEntityManagerBC)_projectManagerBC).Insert(project);
            project.AttachmentPath = _projectManagerBC.GenerateProjectAttachmentFolderPath(project);
            if (!brokenRules.Any())
            {
                // User-defined values for the facility's project-level fields are added using the
                // project's dynamic property calculators, and any rules they raise are merged in
                // and then block the final update.
                var dynamicCalulators = new DynamicPropertyCalculatorProvider().GetCalculators(project);
                var userDefinedBrokenRules = ManagerBCMapper.Instance
                    .GetManagerBC<UserDefinedValueManagerBC, UserDefinedValue>()
                    .AddNewUserDefinedValuesToParent(
                        project.Facility.UserDefinedFieldCollection,
                        UserDefinedFieldLevel.Project,
                        project,
                        dynamicPropertyCalculators: dynamicCalulators);
                if (userDefinedBrokenRules != null && userDefinedBrokenRules.Any())
                {
                    brokenRules.AddRange(userDefinedBrokenRules);
                }
            }

            if (!brokenRules.Any())
            {
                 // Saves the generated attachment path and the user-defined values added above.
                 brokenRules.AddRange(((IRootEntityManagerBC)_projectManagerBC).Update(project));
            }

            return brokenRules;
        }

        /// <inheritdoc />
        public void SyncQuoteProjectWithMasterProject(
            Project quoteProject,
            Project masterProject)
        {
            quoteProject.Name = masterProject.Name;

            // Quote projects always get the builder-subdivision project category, whatever
            // category the master project has.
            quoteProject.Category =
                ManagerBCMapper.Instance
                    .GetManagerBC<ApplicationSelectionListItemManagerBC, ApplicationSelectionListItem>()
                    .GetApplicationSelectionListItem(ApplicationSelectionListItemType.ProjectCategoryBuilderSubdivision);

            quoteProject.MasterProjectDBId = masterProject.DatabaseId;

            // Without a facility the project tree falls back to job-number-and-location sorting
            // and hides report groups.
            quoteProject.ProjectTreeSortType = quoteProject.Facility?.ProjectDefaultProjectTreeSortType ?? SortType.JobNumberAndLocation;
            quoteProject.ShowReportGroupsInProjectTree = quoteProject.Facility?.ProjectDefaultShowReportGroupsInProjectTree ?? false;
            quoteProject.Note = masterProject.Note;
            quoteProject.SiteName = masterProject.SiteName;

            // Address fields are copied one at a time into the quote project's existing
            // PostalAddress object rather than replacing it.
            quoteProject.PostalAddress.City = masterProject.PostalAddress.City;
            quoteProject.PostalAddress.PostalCode = masterProject.PostalAddress.PostalCode;
            quoteProject.PostalAddress.State = masterProject.PostalAddress.State;
            quoteProject.PostalAddress.Street = masterProject.PostalAddress.Street;
            quoteProject.PostalAddress.Street2 = masterProject.PostalAddress.Street2;
            quoteProject.SiteDbId = masterProject.SiteDbId;

            var dynamicCalulators = new DynamicPropertyCalculatorProvider().GetCalculators(quoteProject);
            // User-defined values are only created when a facility exists, since the field
            // definitions come from it; the copy loop below still runs over whatever values the
            // quote project already holds.
            if (quoteProject.Facility != null)
            {
                ManagerBCMapper.Instance
                    .GetManagerBC<UserDefinedValueManagerBC, UserDefinedValue>()
                    .AddNewUserDefinedValuesToParent(
                        quoteProject.Facility.UserDefinedFieldCollection,
                        UserDefinedFieldLevel.Project,
                        quoteProject,
                        dynamicPropertyCalculators: dynamicCalulators);
            }

            // CCE-3198 - Copy UDV value from master project to quote project.
            foreach (UserDefinedValue udv in quoteProject.UserDefinedValues)
            {
                // Values are matched on field id, and image-typed fields or fields the master
                // lacks keep the quote project's own value; for example, a text field present on
                // both projects is overwritten with the master's value.
                var udvFromMasterProject = masterProject.UserDefinedValues.FirstOrDefault(x => x.UserDefinedFieldId == udv.UserDefinedFieldId);
                if (udvFromMasterProject != null && udvFromMasterProject.UserDefinedField.DataType != DataType.Image)
                {
                    udv.FieldValue = udvFromMasterProject.FieldValue;
                }
            }
        }
    }
}
