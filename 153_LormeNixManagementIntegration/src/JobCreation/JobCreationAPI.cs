/*
 * Creates a job from a ProjectData request: a project, the request's first order transaction and
 * that transaction's new structures. It also lists subdivision names. CreateJob wraps DoCreateJob,
 * which runs license, login and data verifications in a fixed order and returns the first failing
 * Result on its own. It then calls BuildProject, BuildOrderTransaction and BuildStructure in that
 * order, each taking the entities made by the one before, and each builder writes database ids and
 * references back into the request objects. When a step fails after something was saved, the new
 * project, or else a new order transaction, is deleted along with its folders. A run that gets
 * past structure creation ends by evicting model and project cache entries.
 */
namespace LormeNix.Management.Integration.JobCreation
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
    using LormeNix.Administration.BusinessEntities.Integration;
    using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
    using LormeNix.Administration.BusinessEntities.SystemConfiguration;
    using LormeNix.Administration.BusinessEntities.UserManagement;
    using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
    using LormeNix.Administration.BusinessManagers.Integration;
    using LormeNix.Administration.BusinessManagers.SystemConfiguration;
    using LormeNix.Common;
    using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
    using LormeNix.Common.BusinessEntities.FeatureSuppression;
    using LormeNix.Common.BusinessEntities.Formulas;
    using LormeNix.Common.BusinessEntities.SystemConfiguration;
    using LormeNix.Common.BusinessEntities.UserDefinedFields;
    using LormeNix.Common.BusinessManagers;
    using LormeNix.Common.UI.FeatureSuppression;
    using LormeNix.Foundation.Core.Logging;
    using LormeNix.Foundation.Validation;
    using LormeNix.Infrastructure.Entity;
    using LormeNix.Infrastructure.LogonComponent;
    using LormeNix.Infrastructure.LogonComponent.BusinessManagers;
    using LormeNix.Infrastructure.ManagerBC;
    using LormeNix.Infrastructure.SecurityFramework.Entity;
    using LormeNix.Management.Integration.JobCreation.DataProviders;
    using LormeNix.Management.Integration.JobCreation.DataVerificationServices;
    // Both imported namespaces hold a Result; the job creation API returns the integration one.
    using Result = LormeNix.ManagementApp.Interfaces.Result;
    using LormeNix.Management.Settings;
    using LormeNix.ManagementApp.Interfaces;
    using LormeNix.ManagementApp.Interfaces.JobCreation;
    using Common = LormeNix.Common;
    using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
    using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
    using LormeNix.ProjectManagement.BusinessLogic.Integration;
    using LormeNix.ProjectManagement.BusinessManagers;
    using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
    using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
    using LormeNix.ProjectManagement.BusinessManagers.Services;
    using Unity;
    // IBusinessOrganizationConfigurationService (GetFacilities) is held by 135, LormeNix.Admin.UI.Services.
    using LormeNix.Admin.UI.Services;

    /// <summary>
    /// Every dependency is resolved from the application Unity container in the constructor. No
    /// field holds per-job state: each job's entities travel through method parameters and tuple
    /// returns.
    /// </summary>
    public class JobCreationAPI : BaseManagementAPI, IManagementJobCreationAPI
    {
        /// <summary>
        /// Each verification service returns a single Result, and DoCreateJob stops at the first
        /// one whose HasErrors is set.
        /// </summary>
        private readonly IProjectDataVerificationService _projectDataVerificationService;
        private readonly IOrderTransactionDataVerificationService _orderTransactionDataVerificationService;
        private readonly IStructureDataVerificationService _structureDataVerificationService;
        private readonly IAssignedContactsDataVerificationService _assignedContactsDataVerificationService;
        private readonly IEmployeeDataVerificationService _employeeDataVerificationService;
        private readonly IBusinessOrganizationConfigurationService _businessOrganizationConfigurationService;
        private readonly INumberingSystemDataVerificationService _numberingSystemDataVerificationService;
        private readonly IUserDefinedValueDataVerificationService _userDefinedValueDataVerificationService;
        private readonly ILicenseVerificationService _licenseVerificationService;
        /// <summary>
        /// Data providers look up the facilities, customer, sales person, categories and
        /// user-defined values that the verifications and builders work on.
        /// </summary>
        private readonly IApplicationSelectionListItemDataProvider _applicationSelectionListItemProvider;
        private readonly IActiveAccessibleFacilityDataProvider _activeAccessibleFacilityProvider;
        private readonly IOperatingCompanyDataProvider _operatingCompanyProvider;
        private readonly IEmployeeDataProvider _employeeDataProvider;
        private readonly ICompanyProfileDataProvider _companyProfileDataProvider;
        private readonly IUserDefinedValueDataProvider _userDefinedValueDataProvider;
        /// <summary>
        /// Used by BuildOrderTransaction and BuildStructure to save order transaction changes; any
        /// entry in its returned list counts as a failure.
        /// </summary>
        private readonly IOrderTransactionUpdateLocker _orderTransactionUpdateLocker;
        private readonly INumberingSystemManagerBC _numberingSystemManagerBC;
        private readonly IStructureManagerBC _structureManagerBC;
        private readonly IOrderTransactionManagerBC _orderTransactionManagerBC;
        private readonly IProjectManagerBC _projectManagerBC;
        private readonly ITransactionStatusBlockDetailManagerBC _transactionStatusBlockDetailManagerBC;
        private readonly LormeNix.Administration.BusinessManagers.InquiriesQuotesOrders.ICompanyProfileBlockRelationManagerBC _companyProfileBlockRelationManagerBC;
        private readonly IFacilityManagerBC _facilityManagerBC;
        private readonly ISyncLoginLocker _syncLoginLocker;
        private readonly ILoginVerificationService _loginVerificationService;
        private readonly LormeNix.Reporting.UI.SelectionAPI.IReportingHeadlessProcessingApi _reportingHeadlessApi;
        private readonly IMgmtSchemeManagerBC _mgmtSchemeManagerBC;
        private readonly IOnlineMapsService _onlineMapsService;
        /// <summary>
        /// These three are fetched from ManagerBCMapper by field initializers, so they are set
        /// before the constructor body and outside its lock.
        /// </summary>
        private readonly UserManagerBC _userManagerBC = ManagerBCMapper.Instance.GetManagerBC<UserManagerBC, User>();
        private readonly LormeNix.Common.BusinessManagers.UserDefinedFields.UserDefinedValueManagerBC _userDefinedValueManagerBC = ManagerBCMapper.Instance.GetManagerBC<LormeNix.Common.BusinessManagers.UserDefinedFields.UserDefinedValueManagerBC, LormeNix.Common.BusinessEntities.UserDefinedFields.UserDefinedValue>();
        private readonly ModelManagerBC _modelManagerBC = ManagerBCMapper.Instance.GetManagerBC<ModelManagerBC, LormeNix.Common.BusinessEntities.Model>();

        /// <summary>
        /// Static, so a single lock object is shared by every instance of the class.
        /// </summary>
        private static readonly object _syncReportingHeadless = new object();

        public JobCreationAPI()
            : base(false)
        {
            // Construction is serialized across threads, so container resolution and
            // InitialiseHeadlessProcessing never run for two instances at once.
            lock (_syncReportingHeadless)
            {
                var container = LormeNix.Fusion.Model.ApplicationModel.UnityContainer;
                _projectDataVerificationService = container.Resolve<IProjectDataVerificationService>();
                _orderTransactionDataVerificationService = container.Resolve<IOrderTransactionDataVerificationService>();
                _structureDataVerificationService = container.Resolve<IStructureDataVerificationService>();
                _assignedContactsDataVerificationService = container.Resolve<IAssignedContactsDataVerificationService>();
                _employeeDataVerificationService = container.Resolve<IEmployeeDataVerificationService>();
                _businessOrganizationConfigurationService = container.Resolve<IBusinessOrganizationConfigurationService>();
                _numberingSystemDataVerificationService = container.Resolve<INumberingSystemDataVerificationService>();
                _userDefinedValueDataVerificationService = container.Resolve<IUserDefinedValueDataVerificationService>();
                _licenseVerificationService = container.Resolve<ILicenseVerificationService>();

                _applicationSelectionListItemProvider = container.Resolve<IApplicationSelectionListItemDataProvider>();
                _activeAccessibleFacilityProvider = container.Resolve<IActiveAccessibleFacilityDataProvider>();
                _operatingCompanyProvider = container.Resolve<IOperatingCompanyDataProvider>();
                _employeeDataProvider = container.Resolve<IEmployeeDataProvider>();
                _companyProfileDataProvider = container.Resolve<ICompanyProfileDataProvider>();
                _userDefinedValueDataProvider = container.Resolve<IUserDefinedValueDataProvider>();

                _orderTransactionUpdateLocker = container.Resolve<IOrderTransactionUpdateLocker>();
                _numberingSystemManagerBC = container.Resolve<INumberingSystemManagerBC>();
                _structureManagerBC = container.Resolve<IStructureManagerBC>();
                _orderTransactionManagerBC = container.Resolve<IOrderTransactionManagerBC>();
                _projectManagerBC = container.Resolve<IProjectManagerBC>();
                _transactionStatusBlockDetailManagerBC = container.Resolve<ITransactionStatusBlockDetailManagerBC>();
                _companyProfileBlockRelationManagerBC = container.Resolve<LormeNix.Administration.BusinessManagers.InquiriesQuotesOrders.ICompanyProfileBlockRelationManagerBC>();
                _facilityManagerBC = container.Resolve<IFacilityManagerBC>();

                _loginVerificationService = container.Resolve<ILoginVerificationService>();
                _syncLoginLocker = container.Resolve<ISyncLoginLocker>();
                _reportingHeadlessApi = container.Resolve<LormeNix.Reporting.UI.SelectionAPI.IReportingHeadlessProcessingApi>();
                _mgmtSchemeManagerBC = container.Resolve<IMgmtSchemeManagerBC>();
                _onlineMapsService = container.Resolve<IOnlineMapsService>();

                // Called inside the lock on every construction, after the reporting API has been
                // resolved.
                _reportingHeadlessApi.InitialiseHeadlessProcessing();
            }
        }

        public IEnumerable<string> GetSubdivisionsList()
        {
            // JobCreationBC returns subdivisions as id-to-name pairs. Only the names are returned,
            // so a caller sends a name back in OrderTransactionData.Subdivision, and
            // BuildOrderTransaction looks its id up again by name.
            IDictionary<long, string> subdivisionSites = TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<IDictionary<long, string>, JobCreationBC>(JobCreationBC.CustomFunction.GetSubdivisions);
            List<string> result = new List<string>();
            // A null or empty dictionary yields an empty list, never null.
            if (subdivisionSites != null && subdivisionSites.Any())
            {
                result.AddRange(subdivisionSites.Values);
            }

            return result;
        }

        public IEnumerable<Result> CreateJob(ProjectData projectData)
        {
            // The request is logged outside the try, so an exception thrown while logging reaches
            // the caller instead of becoming a Result.
            ResultHelper.WriteSuiteLoggerInfo(projectData);
            try
            {
                var creation = DoCreateJob(projectData);
                // Each returned message is written with WriteError whatever its HasErrors value; a
                // run that returns an empty list writes nothing here.
                foreach (var result in creation)
                {
                    SuiteLogger.Instance.WriteError(result.ResultMessage);
                }

                return creation;
            }
            catch (Exception ex)
            {
                // Any exception from the verification and build chain, including a First or Single
                // that finds no match, becomes one Result with HasErrors and the exception
                // message. This catch does no deletion of its own.
                Result ErrorResult = new Result() { HasErrors = true, ResultMessage = ex.Message };
                SuiteLogger.Instance.WriteError(ErrorResult.ResultMessage);
                return new List<Result> { ErrorResult };
            }
        }

        /// <summary>
        /// The verifications run in a fixed order, and the first failure is returned alone with
        /// nothing after it executed, so this order decides which problem a bad request reports.
        /// Creation starts only after all pre-checks have passed.
        /// </summary>
        private List<Result> DoCreateJob(ProjectData projectData)
        {
            var jobCreationResult = new List<Result>();

            // verify license status for create job
            var licenseVerificationResult = _licenseVerificationService.VerifyCreateJobLicense();
            // License and login are checked before any part of the request is read.
            if (licenseVerificationResult.HasErrors)
            {
                return new List<Result>() { licenseVerificationResult };
            }

            // verify login status
            var loginVerificationResult = _loginVerificationService.VerifyLogin();
            if (loginVerificationResult.HasErrors)
            {
                return new List<Result>() { loginVerificationResult };
            }

            #region A001 - ProjectData Verification

            // check required values, e.g. missing values.
            var projectVerification = _projectDataVerificationService.VerifyProjectData(projectData);
            if (projectVerification.HasErrors)
            {
                return new List<Result>() { projectVerification };
            }

            // verify project facility
            var projectFacility = _facilityManagerBC.Get(projectData.Facility.FacilityId);
            var projectFacilityVerification = _projectDataVerificationService.VerifyFacility(projectData, projectFacility);
            if (projectFacilityVerification.HasErrors)
            {
                return new List<Result>() { projectFacilityVerification };
            }

            #endregion A001 - ProjectData Verification

            #region A002 - OrderTransactionData Verification

            // Only the first order transaction of the request is verified and built, and later
            // entries are ignored. An empty array throws here, and CreateJob turns that into an
            // error result.
            var orderTransactionData = projectData.OrderTransactions[0];

            // A002.1 verify order transaction facilities - design, manufacturing and distribution

            // get the list of active accessible facilities
            var activeAccessibleFacilities = _activeAccessibleFacilityProvider.GetActiveAccessibleFacilities();
            // From here on, projectFacility is the instance that GetProjectFacility picks from the
            // active accessible list, and every later lookup and builder receives that instance.
            projectFacility = _activeAccessibleFacilityProvider.GetProjectFacility(activeAccessibleFacilities, projectFacility);

            var orderTransactionVerification = _orderTransactionDataVerificationService.VerifyOrderTransactionData(orderTransactionData, activeAccessibleFacilities);
            if (orderTransactionVerification.HasErrors)
            {
                return new List<Result>() { orderTransactionVerification };
            }

            #endregion A002 - OrderTransactionData Verification

            #region A003 - StructureData Verification

            // Structures are checked against the same active accessible facility list as the order
            // transaction.
            var structureVerification = _structureDataVerificationService.VerifyStructureData(orderTransactionData.Structures, activeAccessibleFacilities);
            if (structureVerification.HasErrors)
            {
                return new List<Result>() { structureVerification };
            }

            #endregion A003 - StructureData Verification

            #region A004 - Assigned Contacts Verification

            // A004.1 verify customer
            CompanyProfile customer = _companyProfileDataProvider.GetActiveCustomer(orderTransactionData, projectFacility);
            // The customer is resolved from the order transaction data and the project facility,
            // then passed into the contact check.
            var assignedContactsDataVerification = _assignedContactsDataVerificationService.VerifyAssignedContactsData(orderTransactionData, customer);
            if (assignedContactsDataVerification.HasErrors)
            {
                return new List<Result>() { assignedContactsDataVerification };
            }

            // If contacts were sent but none is flagged primary, the first becomes primary.
            // BuildOrderTransaction depends on this because it takes First(ac => ac.IsPrimary),
            // which would otherwise throw. Example: contacts A and B with no flag make A the
            // primary and B an additional contact.
            if (orderTransactionData.AssignedContacts != null && orderTransactionData.AssignedContacts.Any())
            {
                if (!orderTransactionData.AssignedContacts.Any(ac => ac.IsPrimary))
                {
                    orderTransactionData.AssignedContacts[0].IsPrimary = true;
                }
            }

            // The block relation may be missing, which leaves companyDetails null. The purchase
            // order check, the sales person lookup and BuildOrderTransaction all receive that
            // null, and the builder then skips the tax and discount settings.
            var companyDetails = _companyProfileBlockRelationManagerBC.GetCompanyProfileBlockRelation(customer, projectFacility)?.CompanyProfileBlockDetails;
            var purchaseOrderNumberVerification = _orderTransactionDataVerificationService.VerifyTransactionPurchaseOrderNumber(orderTransactionData, companyDetails);
            if (purchaseOrderNumberVerification.HasErrors)
            {
                return new List<Result>() { purchaseOrderNumberVerification };
            }

            // A004.2 verify sales person
            var salesPerson = _employeeDataProvider.GetSalesPerson(customer, companyDetails);
            // salesPerson is passed by ref, so the verification can replace the provider's choice.
            // The value left after this call is the one stored on the order transaction.
            var salesPersonVerification = _employeeDataVerificationService.VerifySalesPersonData(orderTransactionData, projectFacility, ref salesPerson, companyDetails);
            if (salesPersonVerification.HasErrors)
            {
                return new List<Result>() { salesPersonVerification };
            }

            #endregion A004 - Assigned Contacts Verification

            #region A005 - NumberSystem Verification

            // find Transaction Status Block Detail based on Status of OrderTransaction that is being created
            var transactionStatusBlockDetail = _transactionStatusBlockDetailManagerBC
                .GetTransactionStatusBlockDetails(projectFacility.Id)
                .FirstOrDefault(ts => ts.TransactionStatusId == orderTransactionData.TransactionStatus.StatusId);

            // find TransactionStatus for Project and OrderTransaction returned with NumberingSystems
            var orderTransactionStatusTP = transactionStatusBlockDetail?.NumberingSystem;

            // Get Project's ProjectTS
            var projectTS = _numberingSystemManagerBC.GetNumberingSystemUsedForGeneratingReference(projectFacility, CategoryType.Project);

            // Get Structure's ProjectTS
            var structureProjectNumberingSystemEntity = _numberingSystemManagerBC.GetNumberingSystemUsedForGeneratingReference(projectFacility, CategoryType.Structure);

            // transactionStatusBlockDetail is null when no block detail of the project facility
            // matches the requested status, and orderTransactionStatusTP is then null too. The
            // project and structure numbering systems found above are the ones the builders use
            // later.
            var numberingSystemsVerification = _numberingSystemDataVerificationService.VerifyNumberSystemData(orderTransactionData, transactionStatusBlockDetail, projectTS, orderTransactionStatusTP, structureProjectNumberingSystemEntity);
            if (numberingSystemsVerification.HasErrors)
            {
                return new List<Result>() { numberingSystemsVerification };
            }

            #endregion A005 - NumberSystem Verification

            #region A006 - UserDefined Project and OrderTransaction Values Verification

            // This first round checks the whole request before anything is created; a second round
            // runs after creation, once database ids exist.
            var UserDefinedVerification = _userDefinedValueDataVerificationService.VerifyUserDefinedValueData(projectData);
            if (UserDefinedVerification.HasErrors)
            {
                return new List<Result>() { UserDefinedVerification };
            }

            #endregion A006 - UserDefined Project and OrderTransaction Values Verification

            #region Creation Of Project, OrderTransaction and Structures (and ProductScheme)
            // create Project, OrderTransaction and Structures

            var projectCategories = _applicationSelectionListItemProvider.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.ProjectCategory, false);

            // This must be read before BuildProject, which writes the new database id into
            // projectData.ProjectId; after that call a new project would look existing. Example:
            // ProjectId 0 gives true, then BuildProject sets ProjectId to the inserted id.
            bool isNewProject = projectData.ProjectId < 1;
            var projectResult = BuildProject(projectData, projectFacility, projectCategories, projectTS);
            // The project builder's list becomes the job's result list, so the user-defined
            // validation results below are appended to it.
            jobCreationResult = projectResult.Item1;
            if (jobCreationResult.Any(r => r.HasErrors))
            {
                return jobCreationResult;
            }

            var project = projectResult.Item2;

            // The user may be null, and BuildOrderTransaction then leaves CreatedByUserId unset.
            var currentlyLoggedInUser = _userManagerBC.Get(LogonAPI.Instance.CurrentlyLoggedInUserId);

            // Read before BuildOrderTransaction for the same reason as isNewProject, because the
            // builder writes the new TransactionId back into orderTransactionData.
            bool isNewOT = orderTransactionData.TransactionId < 1;
            var otResult = BuildOrderTransaction(project, isNewProject, projectFacility, activeAccessibleFacilities, orderTransactionData, salesPerson, customer, transactionStatusBlockDetail, companyDetails, currentlyLoggedInUser);
            var orderTransactionCreationResult = otResult.Item1;
            if (orderTransactionCreationResult.Any(r => r.HasErrors))
            {
                return orderTransactionCreationResult;
            }

            var orderTransaction = otResult.Item2;
            // updatedProject is the project clone holding the new order transaction. It, rather
            // than project, is passed to BuildStructure and used for the cache clean-up.
            var updatedProject = otResult.Item3;

            var structureResult = BuildStructure(isNewProject, isNewOT, projectFacility, customer, orderTransactionData, orderTransaction, updatedProject, structureProjectNumberingSystemEntity, salesPerson);
            var structureCreationResult = structureResult.Item1;
            if (structureCreationResult.Any(r => r.HasErrors))
            {
                return structureCreationResult;
            }

            var structures = structureResult.Item2;
            // modelPaths maps each new structure's Id to its model folder path, so the rollback
            // below can also remove model folders.
            var modelPaths = structureResult.Item3;

            #endregion Creation Of Project, OrderTransaction and Structures (and ProductScheme)

            #region A006 - UserDefined Project, OrderTransaction and Structure Values Verification

            // These run after creation because structure values are keyed by the new database ids.
            // Their results are appended without stopping, and any error among them triggers the
            // rollback below.
            jobCreationResult.AddRange(_userDefinedValueDataVerificationService.ValidateProjectUserDefinedValues(projectData));
            jobCreationResult.AddRange(_userDefinedValueDataVerificationService.ValidateOrderTransactionUserDefinedValues(orderTransactionData));

            var structureObjectsDictionary = new Dictionary<long, StructureData>();
            foreach (var str in structures)
            {
                // Each saved structure is matched to its request entry by reference, which
                // BuildStructure wrote back into StructureReference, and that entry receives the
                // new StructureId. A reference with no matching entry makes First throw.
                structureObjectsDictionary[str.DatabaseId.Value] = orderTransactionData.Structures.First(s => s.StructureReference == str.Reference);
                structureObjectsDictionary[str.DatabaseId.Value].StructureId = str.DatabaseId.Value;
            }

            jobCreationResult.AddRange(_userDefinedValueDataVerificationService.ValidateStructureUserDefinedValues(structureObjectsDictionary));

            #endregion A006 - UserDefined Project, OrderTransaction and Structure Values Verification

            // When neither the project nor the order transaction was created in this call, nothing
            // is deleted, and the errors are still returned.
            if (jobCreationResult.Any(r => r.HasErrors))
            {
                // A new project is deleted with all its folders. Otherwise only an order
                // transaction created in this call and its folders are removed.
                if (isNewProject)
                {
                    _projectManagerBC.Delete(project);
                    DeleteProjectFolders(project, orderTransaction, modelPaths, true);
                }
                else if (isNewOT)
                {
                    _orderTransactionManagerBC.Delete(orderTransaction);
                    DeleteProjectFolders(project, orderTransaction, modelPaths, false);
                }
            }

            // Clean up Model cache
            var modelEntityCacheType = LormeNix.Infrastructure.Entity.EntityCacheFactory.Instance.GetCache<LormeNix.Common.BusinessEntities.Model>();
            // Every structure with a ModelId, across all order transactions of updatedProject and
            // not only the new ones, has its cached Model removed.
            foreach (var ot in updatedProject.OrderTransactions)
            {
                foreach (var struc in ot.Structures)
                {
                    if (struc.ModelId.HasValue)
                    {
                        modelEntityCacheType.Remove(struc.ModelId.Value);
                    }
                }
            }

            // Clear any Projects in cached that may have been inserted, modified; e.g. a new OT was added
            // so its OrderTransactions collection is invalid in cache
            ManagerBCHelper.FlushObjectFromCache(updatedProject, EntityCacheFactory.Instance.GetCache<LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.Project>());


            // The list holds the project builder's results plus all user-defined validation
            // results. It can contain entries without errors, and an empty list means success with
            // no messages.
            return jobCreationResult;
        }

        /// <summary>
        /// Returns the results, the order transaction (new or loaded) and the project clone. For a
        /// new transaction it fills, numbers, inserts and saves it; each failure first deletes a
        /// new project, then returns the error with the partly built transaction, which the caller
        /// discards after checking HasErrors.
        /// </summary>
        private (List<Result>, OrderTransaction, Project) BuildOrderTransaction(
            Project project,
            bool isNewProject,
            Facility projectFacility,
            IEnumerable<Facility> activeAccessibleFacilities,
            OrderTransactionData orderTransactionData,
            Employee salesPerson,
            CompanyProfile customer,
            TransactionStatusBlockDetail transactionStatusBlockDetail,
            CompanyProfileBlockDetails companyDetails,
            User currentlyLoggedInUser)
        {
            // insert new OrderTransaction

            var orderTransactionResult = new List<Result>();
            OrderTransaction orderTransaction;

            // Changes made in this method, such as adding the new transaction, go to
            // updatedProject. project keeps serving the deletes, the address copy, the references
            // and the attachment paths.
            var updatedProject = (Project)project.Clone();

            if (orderTransactionData.TransactionId < 1)
            {
                // Failures before the Insert below delete only a new project, never this
                // transaction.
                orderTransaction = LormeNix.ProjectManagement.BusinessLogic.InquiriesQuotesOrders.OrderTransactionBC.CreateEntity(project, null, activeAccessibleFacilities);
                // May be null when the facility has no matching default scheme.
                orderTransaction.ProductScheme = CreateProductScheme(projectFacility);

                // HideDelivery is set to true only when the facility does not suppress
                // DeliveryCosting; otherwise the value from CreateEntity stays.
                if (!new FeatureSuppressionSettingsHelper().GetIsSuppressed(projectFacility.Id, FeatureSuppressionTypes.DeliveryCosting))
                {
                    orderTransaction.DeliveryCostCalculation.HideDelivery = true;
                }

                orderTransaction.Name = orderTransactionData.TransactionName;
                orderTransaction.SalesPersonId = salesPerson.Id;
                orderTransaction.CustomerId = customer.Id;
                // Dereferences the block detail found in DoCreateJob by the requested status.
                orderTransaction.TransactionStatusesId = transactionStatusBlockDetail.TransactionStatusId;

                // Assigned contacts are resolved by id against this list of the customer's
                // contacts.
                var customerContacts = customer.GetContacts();
                Contact primaryContact = null;

                if (orderTransactionData.AssignedContacts != null && orderTransactionData.AssignedContacts.Any())
                {
                    // Relies on DoCreateJob having flagged a primary. That contact must also be in
                    // the customer's list, or First throws.
                    var primaryContactId = orderTransactionData.AssignedContacts.First(ac => ac.IsPrimary).ContactId;
                    primaryContact = customerContacts.First(c => c.Id == primaryContactId);
                }

                // With no block relation details, the tax-on-delivery and buried-discount values
                // keep their defaults.
                if (companyDetails != null)
                {
                    orderTransaction.DeliveryCostCalculation.IsTaxOnDelivery = companyDetails.HasTaxOnDelivery;
                    orderTransaction.IsDiscountBuried = companyDetails.BuryDiscount;
                }

                // This runs before the subdivision step, so a subdivision found below replaces the
                // site id copied from the project.
                CopyProjectAddressToOT(project, orderTransaction);

                // Guid.Empty means the request gave no facility, so the value set by CreateEntity
                // stays; the same rule holds for manufacturing and shipping.
                if (orderTransactionData.DesignFacilityId != Guid.Empty)
                {
                    orderTransaction.DesignFacilityId = orderTransactionData.DesignFacilityId;
                }

                if (orderTransactionData.ManufacturingFacilityId != Guid.Empty)
                {
                    orderTransaction.ManufacturingFacilityId = orderTransactionData.ManufacturingFacilityId;
                }

                if (orderTransactionData.ShippingFacilityId != Guid.Empty)
                {
                    orderTransaction.ShippingFacilityId = orderTransactionData.ShippingFacilityId;
                }

                if (!string.IsNullOrWhiteSpace(orderTransactionData.Subdivision))
                {
                    // The subdivision is looked up by name. A key of zero or below means no match,
                    // which leaves the project's site id in place.
                    var subdivision = TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<KeyValuePair<long, string>, JobCreationBC>(JobCreationBC.CustomFunction.GetSubdivisionByName, new object[] { orderTransactionData.Subdivision });
                    if (subdivision.Key > 0)
                    {
                        orderTransaction.JobSiteInfo.SiteDbId = subdivision.Key;
                    }
                }

                if (!string.IsNullOrWhiteSpace(orderTransactionData.LotNumber))
                {
                    orderTransaction.JobSiteInfo.LotNumber = orderTransactionData.LotNumber;
                }

                // sequenceNumber stays null when the request supplies its own reference; only the
                // generator fills it.
                string sequenceNumber = null;
                string referenceNumber = orderTransactionData.TransactionReference;
                if (string.IsNullOrWhiteSpace(referenceNumber))
                {
                    // A non-null BrokenRule signals that generation failed; on success
                    // referenceNumber and sequenceNumber come back through ref.
                    BrokenRule brokenRule = _numberingSystemManagerBC.GenerateReferenceForOT(transactionStatusBlockDetail, projectFacility, customer, salesPerson, project.Id, orderTransaction.Id, project.Reference, orderTransaction.DatabaseId, ref sequenceNumber, ref referenceNumber, orderTransaction.CreatedDate);

                    if (brokenRule != null)
                    {
                        // Only a new project needs removing, because this transaction has not been
                        // inserted yet.
                        if (isNewProject)
                        {
                            _projectManagerBC.Delete(project);
                            DeleteProjectFolders(project, null, null, true);
                        }

                        orderTransactionResult.Add(ResultHelper.CreateErrorMessage(string.Format(LormeNix.Administration.Resources.Resource.CreateJobPrototype_Error_GenerateReferenceNumber, "CreateJob", "OrderTransaction", GetNumberingSystemErrorMessage(brokenRule))));
                        return (orderTransactionResult, orderTransaction, updatedProject);
                    }
                }
                else
                {
                    // A supplied reference is kept only if it passes this check against the
                    // transaction and its status block detail.
                    var orderTransactionReferenceVerification =
                           _orderTransactionDataVerificationService.VerifyTransactionReference(referenceNumber, orderTransaction, transactionStatusBlockDetail);
                    if (orderTransactionReferenceVerification.HasErrors)
                    {
                        if (isNewProject)
                        {
                            _projectManagerBC.Delete(project);
                            DeleteProjectFolders(project, null, null, true);
                        }

                        orderTransactionResult.Add(orderTransactionReferenceVerification);
                        return (orderTransactionResult, orderTransaction, updatedProject);
                    }
                }

                // The shipping distance and time are calculated on the unsaved transaction, so the
                // insert below stores them.
                _onlineMapsService.CalculateTransactionShippingDistanceAndTimeToSite(orderTransaction);

                orderTransaction.Reference = referenceNumber;
                orderTransaction.SequenceNumber = sequenceNumber;
                orderTransaction.PlanName = orderTransactionData.PlanName;
                orderTransaction.PurchaseOrderNumber = orderTransactionData.PurchaseOrderNumber;

                // The primary contact is null when the request sent no contacts.
                _orderTransactionManagerBC.SetPreSaveDefaultsForNewOrderTransaction(updatedProject, orderTransaction, primaryContact);

                // Extra contacts are added only when a primary exists and more than one contact
                // was sent. The primary is skipped because it already went to
                // SetPreSaveDefaultsForNewOrderTransaction. Example: A (primary), B and C add B
                // and C.
                if (primaryContact != null && orderTransactionData.AssignedContacts.Length > 1)
                {
                    foreach (var acData in orderTransactionData.AssignedContacts)
                    {
                        if (primaryContact.Id != acData.ContactId)
                        {
                            OrderTransactionManagerBC.AddAssignedContact(orderTransaction, customerContacts.First(c => c.Id == acData.ContactId), string.Empty);
                        }
                    }
                }

                if (currentlyLoggedInUser != null)
                {
                    orderTransaction.CreatedByUserId = currentlyLoggedInUser.PersonnelId;
                }

                // The transaction is added to the clone before Insert, so updatedProject already
                // lists it when BuildStructure runs.
                updatedProject.OrderTransactions.Add(orderTransaction);

                var userSettings = new ManagementUserSettingsManager();
                // && binds before ||, so preference 2 gives true, preference 0 follows the system
                // UseSecondaryDesignProgram setting, and any other value gives false. Example:
                // preference 1 with the setting on still gives false.
                orderTransaction.UseAlternateDesignPath = userSettings.CurrentUserSettings.DesignProgramPreference == 2 ||
                    userSettings.CurrentUserSettings.DesignProgramPreference == 0 &&
                    LormeNix.Fusion.Model.ApplicationModel.SystemSetting.UseSecondaryDesignProgram;
                // The facility's shared root serves as the attachment path for the insert; after
                // the insert it is replaced by the generated transaction folder path.
                orderTransaction.AttachmentPath = new LormeNix.Common.BusinessEntities.DirectoryPath(project.Facility.SharedRootPath, null, null);

                // Insert returns a list of broken rules, and any entry counts as failure.
                var insertionResult = _orderTransactionManagerBC.Insert(orderTransaction);
                if (insertionResult.Any())
                {
                    if (isNewProject)
                    {
                        _projectManagerBC.Delete(project);
                        DeleteProjectFolders(project, null, null, true);
                    }

                    foreach (var result in insertionResult)
                    {
                        orderTransactionResult.Add(ResultHelper.CreateErrorMessage(string.Format(LormeNix.Administration.Resources.Resource.CreateJobPrototype_Error_InsertToDatabase, "CreateJob", "OrderTransaction", result.ErrorMessage)));
                    }

                    return (orderTransactionResult, orderTransaction, updatedProject);
                }

                // Generated only after Insert, once the transaction has been saved.
                orderTransaction.AttachmentPath = OrderTransactionManagerBC.GenerateTransactionAttachmentFolderPath(orderTransaction, updatedProject);

                // The transaction is saved by now, so a failure here removes it as well. A new
                // project is deleted whole; otherwise only this transaction is deleted. Its
                // folders are removed in both cases.
                var result1 = _orderTransactionUpdateLocker.LockThreadForOrderTransactionUpdate(orderTransaction, true, false);
                if (result1.Any())
                {
                    if (isNewProject)
                    {
                        _projectManagerBC.Delete(project);
                        DeleteProjectFolders(project, orderTransaction, null, true);
                    }
                    else
                    {
                        _orderTransactionManagerBC.Delete(orderTransaction);
                        DeleteProjectFolders(project, orderTransaction, null, false);
                    }

                    foreach (var result in result1)
                    {
                        orderTransactionResult.Add(ResultHelper.CreateErrorMessage(string.Format(LormeNix.Administration.Resources.Resource.CreateJobPrototype_Error_UpdateDatabase, "CreateJob", "OrderTransaction", result.ErrorMessage)));
                    }

                    return (orderTransactionResult, orderTransaction, updatedProject);
                }

                // These values are written back so the caller and BuildStructure see the saved id,
                // the reference and the name; this is why DoCreateJob reads isNewOT before the
                // call.
                orderTransactionData.TransactionId = orderTransaction.DatabaseId.Value;
                orderTransactionData.TransactionReference = orderTransaction.Reference;
                orderTransactionData.TransactionName = orderTransaction.Name;
            }
            else
            {
                // An existing transaction is loaded by database id and cloned. A null from Get
                // passes through ?. and the as cast unchanged.
                orderTransaction = _orderTransactionManagerBC.Get(Guid.Empty, orderTransactionData.TransactionId)?.Clone() as OrderTransaction;

                // Rejected when not found, when the project is new (a new project can own no
                // existing transaction), or when the transaction belongs to a different project.
                if (orderTransaction == null || isNewProject || (orderTransaction != null && project.Id != orderTransaction.ProjectId))
                {
                    if (isNewProject)
                    {
                        _projectManagerBC.Delete(project);
                        DeleteProjectFolders(project, null, null, true);
                    }

                    orderTransactionResult.Add(ResultHelper.CreateErrorMessage(string.Format(LormeNix.Administration.Resources.Resource.CreateJobPrototype_Error_InvalidValue, "BuildOrderTransaction", "OrderTransaction", "OrderTransactionId", orderTransactionData.TransactionId)));
                    return (orderTransactionResult, orderTransaction, updatedProject);
                }
            }

            return (orderTransactionResult, orderTransaction, updatedProject);
        }

        /// <summary>
        /// Returns a new scheme owned by the order transaction, copying name, XML and type from the
        /// facility scheme that the first matching default facility scheme points to. Returns null
        /// when none matches.
        /// </summary>
        private MgmtScheme CreateProductScheme(Facility projectFacility)
        {
            var productSchemes = new List<FacilityScheme>();

            // GetByParent fills the list passed to it with the facility's schemes.
            LormeNix.Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<FacilitySchemeManagerBC, FacilityScheme>().GetByParent(projectFacility, productSchemes);
            // Default facility schemes are tried in list order. One whose MgmtSchemesId has no
            // RequestedProducts match in projectFacility.MgmtSchemes is passed over.
            foreach (var facilityScheme in productSchemes.Where(fs => fs.IsDefault))
            {
                var mgmtSchemeForFacility = projectFacility.MgmtSchemes.FirstOrDefault(ms => ms.SchemeType == SchemeType.RequestedProducts && ms.Id == facilityScheme.MgmtSchemesId);
                if (mgmtSchemeForFacility != null)
                {
                    // A new MgmtScheme is built rather than reusing the facility's object, with
                    // OwnerType set to OrderTransaction.
                    return new MgmtScheme
                    {
                        Name = mgmtSchemeForFacility.Name,
                        XML = mgmtSchemeForFacility.XML,
                        SchemeType = mgmtSchemeForFacility.SchemeType,
                        OwnerType = SchemeOwnerType.OrderTransaction
                    };
                }
            }

            return null;
        }

        /// <summary>
        /// Overwrites the site name, the site id and the five postal address fields of the
        /// transaction's JobSiteInfo with the project's values. Other JobSiteInfo fields, such as
        /// LotNumber, are left alone. BuildStructure later shares this same JobSiteInfo with each
        /// new structure.
        /// </summary>
        private void CopyProjectAddressToOT(Project project, OrderTransaction orderTransaction)
        {
            var otSiteInfo = orderTransaction.JobSiteInfo;

            // override site name
            otSiteInfo.SiteName = project.SiteName;
            // override site id
            otSiteInfo.SiteDbId = project.SiteDbId;

            otSiteInfo.PostalAddress.Street = project.PostalAddress.Street;
            otSiteInfo.PostalAddress.Street2 = project.PostalAddress.Street2;
            otSiteInfo.PostalAddress.City = project.PostalAddress.City;
            otSiteInfo.PostalAddress.State = project.PostalAddress.State;
            otSiteInfo.PostalAddress.PostalCode = project.PostalAddress.PostalCode;
        }

        /// <summary>
        /// For a ProjectId below 1, creates, numbers, inserts, updates and writes back a new
        /// project; otherwise loads the existing one. Returns the results and the project, which is
        /// null when an existing id is not found.
        /// </summary>
        private (List<Result>, Project) BuildProject(ProjectData projectData, Facility projectFacility, IList<ApplicationSelectionListItem> projectCategories, NumberingSystem projectNumberingSystem)
        {
            var projectCreation = new List<Result>();
            Project project;

            if (projectData.ProjectId < 1)
            {
                project = _projectManagerBC.CreateNewProject(projectFacility);
                project.Name = projectData.ProjectName;
                project.SiteName = projectData.SiteName;
                // Single throws when CategoryId matches no category or several, and CreateJob
                // reports the exception.
                project.Category = projectCategories.Single(c => c.Id == projectData.CategoryId);
                // Without a postal address in the request, the address from CreateNewProject
                // stays.
                if (projectData.PostalAddress != null)
                {
                    // A null Street1 becomes an empty string; the other fields are copied as sent,
                    // nulls included.
                    project.PostalAddress.Street = projectData.PostalAddress.Street1 ?? string.Empty;
                    project.PostalAddress.Street2 = projectData.PostalAddress.Street2;
                    project.PostalAddress.City = projectData.PostalAddress.City;
                    project.PostalAddress.State = projectData.PostalAddress.State;
                    project.PostalAddress.PostalCode = projectData.PostalAddress.PostalCode;
                }

                // Without a facility, projects sort by name and hide report groups in the project
                // tree.
                project.ProjectTreeSortType = project.Facility != null
                    ? project.Facility.ProjectDefaultProjectTreeSortType
                    : Common.BusinessEntities.SortType.ByName;
                project.ShowReportGroupsInProjectTree = project.Facility != null &&
                                                        project.Facility.ProjectDefaultShowReportGroupsInProjectTree;

                string sequenceNumber;
                string referenceNumber;
                // The reference comes from the project numbering system chosen in DoCreateJob and
                // is generated before the insert.
                var result = _numberingSystemManagerBC.GenerateReferenceNumberForProject(projectNumberingSystem, project.Facility, project.Id, project.DatabaseId, out sequenceNumber, out referenceNumber);
                // Generation fails before anything is inserted, so the error is returned with no
                // deletion.
                if (result != null)
                {
                    projectCreation.Add(ResultHelper.CreateErrorMessage(string.Format(LormeNix.Administration.Resources.Resource.CreateJobPrototype_Error_GenerateReferenceNumber, "CreateJob", "Project", GetNumberingSystemErrorMessage(result))));
                    return (projectCreation, project);
                }

                project.Reference = referenceNumber;
                // The shared root is a placeholder for the insert and is replaced by the generated
                // project folder path afterwards.
                project.AttachmentPath = new LormeNix.Common.BusinessEntities.DirectoryPath(project.Facility.SharedRootPath, null, null);

                // On insert failure the errors are returned without any deletion.
                var insertionResult = _projectManagerBC.Insert(project);
                if (insertionResult.Any())
                {
                    foreach (var r in insertionResult)
                    {
                        projectCreation.Add(ResultHelper.CreateErrorMessage(string.Format(LormeNix.Administration.Resources.Resource.CreateJobPrototype_Error_InsertToDatabase, "CreateJob", "Project", r.ErrorMessage)));
                    }
                    return (projectCreation, project);
                }

                // After the insert, the project gets its folder path and a user-defined value for
                // each Project-level field of the facility, built with the project's calculators;
                // the Update below saves both.
                project.AttachmentPath = _projectManagerBC.GenerateProjectAttachmentFolderPath(project);
                _userDefinedValueManagerBC.AddNewUserDefinedValuesToParent(project.Facility.UserDefinedFieldCollection, UserDefinedFieldLevel.Project, project, null, null, new DynamicPropertyCalculatorProvider().GetCalculators(project));

                insertionResult = _projectManagerBC.Update(project);
                // The project was already inserted, so a failed update deletes it and its folder.
                if (insertionResult.Any())
                {
                    _projectManagerBC.Delete(project);
                    DeleteProjectFolders(project, null, null, true);
                    foreach (var r in insertionResult)
                    {
                        projectCreation.Add(ResultHelper.CreateErrorMessage(string.Format(LormeNix.Administration.Resources.Resource.CreateJobPrototype_Error_UpdateDatabase, "CreateJob", "Project", r.ErrorMessage)));
                    }
                    return (projectCreation, project);
                }

                // Written back so DoCreateJob and the caller see the new id and reference.
                projectData.ProjectId = project.DatabaseId.Value;
                projectData.ProjectReference = project.Reference;
            }
            else
            {
                // An existing project is loaded by database id; when it is not found, the error
                // result is returned with a null project.
                project = _projectManagerBC.Get(Guid.Empty, projectData.ProjectId);
                if (project == null)
                {
                    projectCreation.Add(ResultHelper.CreateErrorMessage(string.Format(LormeNix.Administration.Resources.Resource.CreateJobPrototype_Error_InvalidValue, "BuildProject", "ProjectData", "ProjectId", projectData.ProjectId)));
                }
            }

            return (projectCreation, project);
        }

        /// <summary>
        /// Creates each structure listed in the request under orderTransaction and saves it.
        /// Returns the results, the structures built so far and a map from structure Id to model
        /// folder path; the map is null on failures before the models are touched.
        /// </summary>
        private (List<Result>, List<Structure>, Dictionary<Guid, string>) BuildStructure(
            bool isNewProject,
            bool isNewOT,
            Facility projectFacility,
            CompanyProfile customer,
            OrderTransactionData orderTransactionData,
            OrderTransaction orderTransaction,
            Project project,
            NumberingSystem structureNumberingSystem,
            Employee salesPerson)
        {
            var structureCreation = new List<Result>();
            // The import pattern is the customer's default when that id is among the active
            // schemes. Example: a default id missing from the list falls back to the first scheme
            // with a non-empty name.
            var mgmtSchemes = _mgmtSchemeManagerBC.GetActiveMgmtSchemesWithBlankItem(projectFacility, SchemeType.ImportPattern);
            MgmtScheme importSchemeForFacility = null;
            if (customer.DefaultImportPatternId != null)
            {
                importSchemeForFacility = mgmtSchemes.FirstOrDefault(scheme => scheme.Id == customer.DefaultImportPatternId);
            }

            if (importSchemeForFacility == null)
            {
                // This skips entries with an empty name. It can still leave null, and then no
                // import pattern is set on the structures.
                importSchemeForFacility = mgmtSchemes.FirstOrDefault(x => x.Name != String.Empty);
            }

            var structures = new List<Structure>();
            var modelPaths = new Dictionary<Guid, string>();

            // Loaded once; every request entry's CategoryId must match exactly one item, or Single
            // throws.
            var structureCategories = _applicationSelectionListItemProvider.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.Structure, false);

            foreach (var stData in orderTransactionData.Structures)
            {
                Structure structure;
                // Only entries with StructureId below 1 are accepted. Any existing id fails the
                // whole job, with rollback.
                if (stData.StructureId < 1)
                {
                    structure = _structureManagerBC.CreateEntity(orderTransaction);
                    structure.Name = stData.StructureName;
                    structure.Category = structureCategories.Single(c => c.Id == stData.CategoryId);
                    // This map carries each request entry's purchase order number per structure Id
                    // until the loop after saving writes it back onto the structure. It is not the
                    // map returned at the end.
                    modelPaths[structure.Id] = stData.PurchaseOrderNumber;
                    structure.BuildingConsentNumber = stData.BuildingConsentNumber;

                    if (importSchemeForFacility != null)
                    {
                        structure.ModelImportPatternBasedOnName = importSchemeForFacility.Name;
                        structure.ModelImportPatternXML = importSchemeForFacility.XML;
                    }

                    // The structure shares the transaction's JobSiteInfo object and its id, rather
                    // than having its own site record.
                    structure.JobSiteInfo = orderTransaction.JobSiteInfo;
                    structure.JobSiteInfoId = orderTransaction.JobSiteInfo.Id;

                    // Guid.Empty keeps the facility set by CreateEntity; the same rule holds for
                    // manufacturing and shipping.
                    if (stData.DesignFacilityId != Guid.Empty)
                    {
                        structure.DesignFacilityId = stData.DesignFacilityId;
                    }

                    if (stData.ManufacturingFacilityId != Guid.Empty)
                    {
                        structure.ManufacturingFacilityId = stData.ManufacturingFacilityId;
                    }

                    if (stData.ShippingFacilityId != Guid.Empty)
                    {
                        structure.ShippingFacilityId = stData.ShippingFacilityId;
                    }

                    string referenceNumber = stData.StructureReference;

                    // With Automatic or AutoWithEdit numbering, the supplied StructureReference is
                    // replaced by a generated one. With any other method it is kept and must pass
                    // VerifyStructureReference. Example: AutoWithEdit ignores a reference sent in
                    // the request.
                    if (structureNumberingSystem.NumberingMethod == NumberingMethod.Automatic || structureNumberingSystem.NumberingMethod == NumberingMethod.AutoWithEdit)
                    {
                        string sequenceNumber = null;
                        var brokenRule = _numberingSystemManagerBC.GenerateReferenceNumberForStructure(structureNumberingSystem, projectFacility, customer, salesPerson, project.Id, orderTransaction.Id, structure.Id, project.Reference, orderTransaction.Reference, structure.CategoryAlias, structure.DatabaseId, out sequenceNumber, out referenceNumber);

                        if (brokenRule != null)
                        {
                            // A new project is deleted whole; otherwise a new transaction is
                            // deleted. No deletion happens when both the project and the
                            // transaction existed before.
                            if (isNewProject)
                            {
                                _projectManagerBC.Delete(project);
                                DeleteProjectFolders(project, orderTransaction, null, true);
                            }
                            else if (isNewOT)
                            {
                                _orderTransactionManagerBC.Delete(orderTransaction);
                                DeleteProjectFolders(project, orderTransaction, null, false);
                            }

                            structureCreation.Add(ResultHelper.CreateErrorMessage(string.Format(LormeNix.Administration.Resources.Resource.CreateJobPrototype_Error_GenerateReferenceNumber, "CreateJob", "Structure", GetNumberingSystemErrorMessage(brokenRule))));
                            return (structureCreation, structures, null);
                        }
                    }
                    else
                    {
                        var structureReferenceVerification =
                                _structureDataVerificationService.VerifyStructureReference(referenceNumber, orderTransaction, structure, structureNumberingSystem);

                        if (structureReferenceVerification.HasErrors)
                        {
                            if (isNewProject)
                            {
                                _projectManagerBC.Delete(project);
                                DeleteProjectFolders(project, null, null, true);
                            }
                            else if (isNewOT)
                            {
                                _orderTransactionManagerBC.Delete(orderTransaction);
                                DeleteProjectFolders(project, orderTransaction, null, false);
                            }

                            structureCreation.Add(structureReferenceVerification);
                            return (structureCreation, structures, null);
                        }
                    }

                    // The distance and time to the site are calculated per structure from the
                    // transaction before the structure is saved.
                    _onlineMapsService.CalculateStructureShippingDistanceAndTimeToSite(structure, orderTransaction);

                    structure.Reference = referenceNumber;
                    // Written back so DoCreateJob can later match each saved structure to its
                    // request entry by reference.
                    stData.StructureReference = structure.Reference;
                    stData.TransactionId = orderTransaction.DatabaseId.Value;
                    // A fresh model id; the loop after saving loads the Model by this id.
                    structure.ModelId = Guid.NewGuid();
                    structure.IsMaster = orderTransaction.IsMaster;
                }
                else
                {
                    // An existing structure id rolls back whatever this call created and fails the
                    // job.
                    if (isNewProject)
                    {
                        _projectManagerBC.Delete(project);
                        DeleteProjectFolders(project, orderTransaction, null, true);
                    }
                    else if (isNewOT)
                    {
                        _orderTransactionManagerBC.Delete(orderTransaction);
                        DeleteProjectFolders(project, orderTransaction, null, false);
                    }

                    structureCreation.Add(ResultHelper.CreateErrorMessage(string.Format(LormeNix.Administration.Resources.Resource.CreateJobPrototype_Error_InvalidValue, "BuildStructure", "stData", "StructureId", stData.StructureId)));
                    return (structureCreation, structures, null);
                }

                structures.Add(structure);
            }

            // Defaults are applied to all new structures together; persistJobSiteInfoId keeps the
            // shared JobSiteInfo id set above.
            _structureManagerBC.SetPreSaveDefaultsForNewStructures(structures, project, orderTransaction, persistJobSiteInfoId: true);

            // This first save of the transaction follows the pre-save defaults. On failure the
            // rollback passes no model path map, since no model folders exist yet.
            var orderTransactionResult = _orderTransactionUpdateLocker.LockThreadForOrderTransactionUpdate(orderTransaction, false, true);
            if (orderTransactionResult.Any())
            {
                if (isNewProject)
                {
                    _projectManagerBC.Delete(project);
                    DeleteProjectFolders(project, orderTransaction, null, true);
                }
                else if (isNewOT)
                {
                    _orderTransactionManagerBC.Delete(orderTransaction);
                    DeleteProjectFolders(project, orderTransaction, null, false);
                }

                foreach (var r in orderTransactionResult)
                {
                    structureCreation.Add(ResultHelper.CreateErrorMessage(string.Format(LormeNix.Administration.Resources.Resource.CreateJobPrototype_Error_UpdateDatabase, "CreateJob", "OrderTransaction", r.ErrorMessage)));
                }

                return (structureCreation, structures, null);
            }

            // Collects the model folder of each structure, so the failure branch below and
            // DoCreateJob's rollback can delete those folders.
            var newModelPath = new Dictionary<Guid, string>();

            foreach (var structure in structures)
            {
                // The Model is loaded by the ModelId assigned earlier and cloned before its path
                // is changed; Update saves the new path.
                var model = (_modelManagerBC.Get(structure.ModelId.Value) as LormeNix.Common.BusinessEntities.Model).Clone() as LormeNix.Common.BusinessEntities.Model;
                structure.AttachmentPath = _structureManagerBC.GenerateStructureFolderPath(structure, orderTransaction, project, FolderType.StructureAttachments, false);
                model.ModelPath = _structureManagerBC.GenerateStructureFolderPath(structure, FolderType.Model, false);
                _modelManagerBC.Update(model);

                // The model folder and the engineering job file are created only after the model
                // path has been set.
                _structureManagerBC.CreateModelFolder(structure, model);
                _structureManagerBC.CreateEngineeringJobFile(structure);
                // Restores the purchase order number stashed in modelPaths when the structure was
                // created.
                structure.PurchaseOrderNumber = modelPaths[structure.Id];
                newModelPath[structure.Id] = model.ModelPath.FullPath;
            }

            // Job numbers are derived from the transaction reference and the job names are
            // refreshed, then a second locker call saves these changes.
            _structureManagerBC.UpdateJobNumbers(structures, orderTransaction.Reference);
            _structureManagerBC.UpdateStructureJobNames(structures, project, orderTransaction, false);
            orderTransactionResult = _orderTransactionUpdateLocker.LockThreadForOrderTransactionUpdate(orderTransaction, false, true);

            // A failure now also removes the model folders recorded in newModelPath.
            if (orderTransactionResult.Any())
            {
                if (isNewProject)
                {
                    _projectManagerBC.Delete(project);
                    DeleteProjectFolders(project, orderTransaction, newModelPath, true);
                }
                else if (isNewOT)
                {
                    _orderTransactionManagerBC.Delete(orderTransaction);
                    DeleteProjectFolders(project, orderTransaction, newModelPath, false);
                }

                foreach (var r in orderTransactionResult)
                {
                    structureCreation.Add(ResultHelper.CreateErrorMessage(string.Format(LormeNix.Administration.Resources.Resource.CreateJobPrototype_Error_UpdateDatabase, "CreateJob", "OrderTransaction", r.ErrorMessage)));
                }

                return (structureCreation, structures, newModelPath);
            }

            return (structureCreation, structures, newModelPath);
        }

        /// <summary>
        /// Best-effort folder removal: blank paths are skipped, and a failure on one path does not
        /// stop the others.
        /// </summary>
        private void RemoveFolders(IEnumerable<string> folders, Project project)
        {
            var fileServices = new FilepathService();
            // The shared root is resolved once from the project and passed with every delete.
            var spRoot = fileServices.GetSharedRootPathForFolderLocations(project);

            foreach (var path in folders)
            {
                try
                {
                    if (!string.IsNullOrWhiteSpace(path))
                    {
                        fileServices.DeleteDirectory(path, spRoot);
                    }
                }

                catch
                {
                    // continue on if we cannot delete
                }
            }
        }

        /// <summary>
        /// Collects folders to remove. With a model path map, each structure's attachment, model
        /// and export folders are listed, then the transaction's attachment folder, then the
        /// project's when deleteProject is set. Example: two structures with a map give seven
        /// paths, plus one for the project.
        /// </summary>
        private void DeleteProjectFolders(Project project, OrderTransaction orderTransaction, Dictionary<Guid, string> strModelPaths, bool deleteProject)
        {
            var foldersToDelete = new List<string>();

            if (orderTransaction != null)
            {
                if (strModelPaths != null)
                {
                    foreach (var str in orderTransaction.Structures)
                    {
                        foldersToDelete.Add(str.AttachmentPath.FullPath);
                        // The map is indexed by structure Id, so it is expected to hold an entry
                        // for each structure of the transaction.
                        foldersToDelete.Add(strModelPaths[str.Id]);
                        foldersToDelete.Add(str.ExportPath.FullPath);
                    }
                }

                foldersToDelete.Add(orderTransaction.AttachmentPath.FullPath);
            }

            if (deleteProject)
            {
                foldersToDelete.Add(project.AttachmentPath.FullPath);
            }

            RemoveFolders(foldersToDelete, project);
        }

        /// <summary>
        /// Formats a numbering failure. A NumberingSystem entity with
        /// NumberingSystem_NoSequentialNumberWarning gets the category type name; the two limit
        /// messages get the property name; any other rule returns its message unchanged.
        /// </summary>
        private string GetNumberingSystemErrorMessage(BrokenRule brokenRule)
        {
            if (brokenRule.EntityName == typeof(NumberingSystem).Name &&
                brokenRule.MessageOrMessageID == "NumberingSystem_NoSequentialNumberWarning")
            {
                var numberingSystem = brokenRule.Entity as NumberingSystem;
                return string.Format(brokenRule.ErrorMessage, NumberingSystemManagerBC.GetCategoryTypeName(numberingSystem));
            }
            else if (brokenRule.MessageOrMessageID == "NumberingSystem_MaxLimitReached" ||
                brokenRule.MessageOrMessageID == "NumberingSystem_Threshold_Limit_Is_Reached")
            {
                return string.Format(brokenRule.ErrorMessage, brokenRule.PropertyName);
            }

            return brokenRule.ErrorMessage;
        }
    }
}
