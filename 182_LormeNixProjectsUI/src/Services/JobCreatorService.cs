using System.Linq;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.ImportExport;
using LormeNix.ProjectManagement.BusinessEntities.Shared;
using LormeNix.Projects.UI.Dialogs.JobCreator;
using Unity;
using Unity.Lifetime;
using CompanyProfile = LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders.CompanyProfile;

namespace LormeNix.Projects.UI.Services
{
    /// <summary>
    /// Creates and copies projects, transactions and structures through the job creator dialog.
    /// Each call gives the dialog its own container, in which the job creator context of the call
    /// and one job creator controller (shared by the dialog, its tabs and this service) are held;
    /// once the dialog is confirmed, the new transaction and structure are read from that controller.
    /// A cancelled dialog gives no error and null entities.
    /// </summary>
    public class JobCreatorService : IJobCreatorService
    {
        private readonly IUnityContainer _container;

        public JobCreatorService(IUnityContainer container)
        {
            _container = container;
        }

        public CopyOperationWrapper AuditCopyOperationWrapper { get; set; }

        public AuditManager AuditManager { get; set; }

        public ResultInfo CopyNewProjectUsingDialog(out OrderTransaction newTransaction, Project originalProject)
        {
            Structure newStructure;
            return ShowJobCreator(new JobCreatorContext(originalProject), null, out newTransaction, out newStructure);
        }

        public ResultInfo CopyStructureToNewTransaction(Structure structure, Project project, out Structure newStructure, out OrderTransaction newTransaction)
        {
            // Without a destination project the structure goes to a new project.
            var context = project == null ? new JobCreatorContext(structure) : new JobCreatorContext(project, structure);
            return ShowJobCreator(context, null, out newTransaction, out newStructure);
        }

        public ResultInfo CopyStructureToTransactionUsingDialog(Structure sourceStructure, OrderTransaction orderTransaction, Project project, out Structure newStructure)
        {
            OrderTransaction newTransaction;
            return ShowJobCreator(new JobCreatorContext(project, orderTransaction, sourceStructure), null, out newTransaction, out newStructure);
        }

        public ResultInfo CopyTransactionToProjectUsingDialog(OrderTransaction orderTransaction, Project project, bool isMultiQuote, long? multiQuoteId, out OrderTransaction newTransaction)
        {
            // Without a destination project the transaction is copied to a new project.
            var context = project == null
                ? new JobCreatorContext(orderTransaction)
                : new JobCreatorContext(project, orderTransaction, true, isMultiQuote, multiQuoteId);
            Structure newStructure;
            return ShowJobCreator(context, null, out newTransaction, out newStructure);
        }

        public ResultInfo CreateNewOrderTransactionUsingDialog(Project project, CompanyProfile customer, out OrderTransaction newTransaction)
        {
            Structure newStructure;
            return ShowJobCreator(new JobCreatorContext(project, customer), null, out newTransaction, out newStructure);
        }

        public ResultInfo CreateNewOrderTransactionFromExportFileUsingDialog(Project project, CompanyProfile customer, ImportExportDetails dataToImportDetails, out OrderTransaction newTransaction)
        {
            Structure newStructure;
            return ShowJobCreator(new JobCreatorContext(project, customer), GetInitializationData(dataToImportDetails), out newTransaction, out newStructure);
        }

        public ResultInfo CreateNewProjectUsingDialog(bool isTractProject, out OrderTransaction newTransaction)
        {
            Structure newStructure;
            return ShowJobCreator(new JobCreatorContext(isTractProject), null, out newTransaction, out newStructure);
        }

        public ResultInfo CreateNewProjectFromExportFileUsingDialog(ImportExportDetails dataToImportDetails, out OrderTransaction newTransaction)
        {
            Structure newStructure;
            return ShowJobCreator(new JobCreatorContext(), GetInitializationData(dataToImportDetails), out newTransaction, out newStructure);
        }

        public ResultInfo CreateNewStructureUsingDialog(OrderTransaction orderTransaction, out Structure newStructure)
        {
            // The dialog adds a structure to the given transaction of its project; the project is
            // the cached one, as the job creator controller reads it.
            var project = EntityCacheFactory.Instance.GetCache<Project>().GetValue(orderTransaction.ProjectId);
            OrderTransaction newTransaction;
            return ShowJobCreator(new JobCreatorContext(project, orderTransaction, false), null, out newTransaction, out newStructure);
        }

        private ResultInfo ShowJobCreator(JobCreatorContext context, JobCreatorDialogInitializationData initData, out OrderTransaction newTransaction, out Structure newStructure)
        {
            newTransaction = null;
            newStructure = null;

            using (var jobCreatorContainer = _container.CreateChildContainer())
            {
                jobCreatorContainer.RegisterInstance(context);
                jobCreatorContainer.RegisterType<JobCreatorController>(new ContainerControlledLifetimeManager());

                var createJob = new CreateJob(() => jobCreatorContainer.Resolve<JobCreator>(), context, AuditManager, AuditCopyOperationWrapper);
                if (createJob.Create(null, initData))
                {
                    var controller = jobCreatorContainer.Resolve<JobCreatorController>();
                    newTransaction = controller.SelectedOrderTransaction.Value ?? controller.OrderTransactions.FirstOrDefault();
                    newStructure = controller.Structures.FirstOrDefault();
                }
            }

            return ResultInfo.ValidResult;
        }

        /// <summary>
        /// The dialog's starting values from an export file: the transaction's category, customer
        /// and site, and for each exported structure its category, import pattern and site.
        /// </summary>
        private static JobCreatorDialogInitializationData GetInitializationData(ImportExportDetails details)
        {
            var initData = new JobCreatorDialogInitializationData();
            if (details == null)
            {
                return initData;
            }

            var orderTransactionInfo = details.OrderTransactionInfo;
            if (orderTransactionInfo != null)
            {
                initData.OTCategoryName = orderTransactionInfo.CategoryName;
                initData.CustomerName = orderTransactionInfo.CustomerName;
                if (orderTransactionInfo.SiteAddress != null)
                {
                    initData.OTSiteAddress = ToJobCreatorSiteAddress(orderTransactionInfo.SiteAddress);
                }
            }

            var structures = details.Structures ?? new ImportExportStructure[0];
            initData.NumberOfStructures = structures.Length;
            foreach (var structure in structures)
            {
                initData.StructureCategoryNames.Add(structure.CategoryName);
                initData.StructureImportPatternNames.Add(structure.ImportPatternName);
                initData.StructureSiteAddresses.Add(structure.SiteAddress == null ? new JobCreatorSiteAddress() : ToJobCreatorSiteAddress(structure.SiteAddress));
            }

            return initData;
        }

        private static JobCreatorSiteAddress ToJobCreatorSiteAddress(ImportExportSiteAddress address)
        {
            return new JobCreatorSiteAddress
            {
                SiteName = address.SiteName,
                LotNumber = address.LotNumber,
                Address1 = address.Address1,
                Address2 = address.Address2,
                City = address.City,
                State = address.State,
                PostalCode = address.PostalCode,
            };
        }
    }
}
