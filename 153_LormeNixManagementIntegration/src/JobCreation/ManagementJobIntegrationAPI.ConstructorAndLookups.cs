/*
 * Sets up the job-creation integration API and answers its login and lookup calls. The constructor
 * pulls every collaborator from the Unity container under a lock and starts headless reporting
 * processing. ValidateUserData checks the credentials, logs on, and then sets the current user and
 * home organisation on ApplicationModel, so later calls run as that user. Each lookup method
 * queries one provider or manager and copies the entities it gets into plain data objects. When
 * there is nothing to return, these methods return an empty list rather than null, and
 * GetActiveFacilityData returns facilities only after a successful logon.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Unity;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.ManagementApp.Interfaces.FacilityData;
using LormeNix.ManagementApp.Interfaces.JobCreation;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessEntities.UserDefinedFields;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.Common.SyncService;
using LormeNix.Administration.ConfigurationBlocks.Elements;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
// IBusinessOrganizationConfigurationService (GetFacilities) is held by 135, LormeNix.Admin.UI.Services.
using LormeNix.Admin.UI.Services;
using LormeNix.Administration.BusinessManagers.SystemConfiguration;
using LormeNix.Administration.BusinessManagers.UserManagement;
using LormeNix.Administration.Resources;
using LormeNix.Foundation.Utilities;
using LormeNix.Fusion.Model;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Infrastructure.LogonComponent.BusinessManagers;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.Management.Integration.JobCreation.DataProviders;
using LormeNix.Management.Integration.JobCreation.DataSetters;
using LormeNix.Management.Integration.JobCreation.DataVerificationServices;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.Reporting.UI.SelectionAPI;
namespace LormeNix.Management.Integration.JobCreation
{
    // This part's own namespace LormeNix.Management.Integration.FacilityData would hide the
    // FacilityData class that IManagementJobIntegrationAPI.GetActiveFacilityData returns.
    using FacilityData = LormeNix.ManagementApp.Interfaces.FacilityData.FacilityData;

    /// <summary>
    /// This class should only have public facing members of it that are in the list of interfaces this 
    /// class implements
    /// </summary>
    public sealed partial class ManagementJobIntegrationAPI : BaseManagementAPI, IManagementJobIntegrationAPI
    {
        /// <summary>
        /// Verification services, data providers and setters are resolved once in the constructor
        /// and kept for the life of the instance; readonly means they can only be assigned there.
        /// </summary>
        private readonly ISkilledEmployeeService _skilledEmployeeService;
        private readonly IProjectDataVerificationService _projectDataVerificationService;
        private readonly IOrderTransactionDataVerificationService _orderTransactionDataVerificationService;
        private readonly IStructureDataVerificationService _structureDataVerificationService;
        private readonly IAssignedContactsDataVerificationService _assignedContactsDataVerificationService;
        private readonly IEmployeeDataVerificationService _employeeDataVerificationService;
        private readonly IBusinessOrganizationConfigurationService _businessOrganizationConfigurationService;
        private readonly INumberingSystemDataVerificationService _numberingSystemDataVerificationService;
        private readonly IUserDefinedValueDataVerificationService _userDefinedValueDataVerificationService;
        private readonly IUserDefinedValueSetter _userDefinedValueSetter;
        private readonly IApplicationSelectionListItemDataProvider _applicationSelectionListItemProvider;
        private readonly IActiveAccessibleFacilityDataProvider _activeAccessibleFacilityProvider;
        private readonly IOperatingCompanyDataProvider _operatingCompanyProvider;
        private readonly IEmployeeDataProvider _employeeDataProvider;
        private readonly ICompanyProfileDataProvider _companyProfileDataProvider;
        private readonly IUserDefinedValueDataProvider _userDefinedValueDataProvider;
        private readonly IOrderTransactionUpdateLocker _orderTransactionUpdateLocker;

        /// <summary>
        /// These manager and infrastructure components are resolved from the same container as the
        /// services above, in the same locked block.
        /// </summary>
        private readonly INumberingSystemManagerBC _numberingSystemManagerBC;
        private readonly IStructureManagerBC _structureManagerBC;
        private readonly ITransactionStatusBlockDetailManagerBC _transactionStatusBlockDetailManagerBC;
        /// <summary>
        /// Holds the headless reporting API that the constructor initialises right after resolving
        /// it.
        /// </summary>
        private readonly IReportingHeadlessProcessingApi _reportingHeadlessApi;
        private readonly IAdminSyncManager _syncManager;
        private readonly IAuditor _auditor;
        private readonly IAuditManager _auditManager;

        /// <summary>
        /// Two-level map that looks up a Guid by owner type and then by numeric id. It starts empty
        /// for each instance; the field is readonly, so the dictionary reference stays fixed while
        /// its entries may change.
        /// </summary>
        private readonly Dictionary<UserDefinedValueOwnerType, Dictionary<long, Guid>> _facilityIdByOwnerTypeAndId = new Dictionary<UserDefinedValueOwnerType, Dictionary<long, Guid>>();
        /// <summary>
        /// Map from a Guid to a name string; it starts empty for each instance and the reference
        /// never changes.
        /// </summary>
        private readonly Dictionary<Guid, string> _udfAuditAssociateNameDetails = new Dictionary<Guid, string>();

        #region CONSTRUCTORS

        /// <summary>
        /// Passes false to the base constructor. All resolution then happens eagerly, so a missing
        /// container registration fails here when the object is built, not at first use.
        /// </summary>
        public ManagementJobIntegrationAPI() : base(false)
        {
            // Constructors that share this lock object run their resolution and the headless
            // reporting start-up one at a time, never overlapping.
            lock (_syncReportingHeadless)
            {
                _orderTransactionUpdateLocker = ApplicationModel.UnityContainer.Resolve<IOrderTransactionUpdateLocker>();
                _skilledEmployeeService = ApplicationModel.UnityContainer.Resolve<ISkilledEmployeeService>();
                _projectDataVerificationService = ApplicationModel.UnityContainer.Resolve<IProjectDataVerificationService>();
                _orderTransactionDataVerificationService = ApplicationModel.UnityContainer.Resolve<IOrderTransactionDataVerificationService>();
                _structureDataVerificationService = ApplicationModel.UnityContainer.Resolve<IStructureDataVerificationService>();
                _assignedContactsDataVerificationService = ApplicationModel.UnityContainer.Resolve<IAssignedContactsDataVerificationService>();
                _employeeDataVerificationService = ApplicationModel.UnityContainer.Resolve<IEmployeeDataVerificationService>();
                _businessOrganizationConfigurationService = ApplicationModel.UnityContainer.Resolve<IBusinessOrganizationConfigurationService>();
                _numberingSystemDataVerificationService = ApplicationModel.UnityContainer.Resolve<INumberingSystemDataVerificationService>();
                _userDefinedValueDataVerificationService = ApplicationModel.UnityContainer.Resolve<IUserDefinedValueDataVerificationService>();
                _userDefinedValueSetter = ApplicationModel.UnityContainer.Resolve<IUserDefinedValueSetter>();
                _applicationSelectionListItemProvider = ApplicationModel.UnityContainer.Resolve<IApplicationSelectionListItemDataProvider>();
                _activeAccessibleFacilityProvider = ApplicationModel.UnityContainer.Resolve<IActiveAccessibleFacilityDataProvider>();
                _companyProfileDataProvider = ApplicationModel.UnityContainer.Resolve<ICompanyProfileDataProvider>();
                _operatingCompanyProvider = ApplicationModel.UnityContainer.Resolve<IOperatingCompanyDataProvider>();
                _employeeDataProvider = ApplicationModel.UnityContainer.Resolve<IEmployeeDataProvider>();
                _userDefinedValueDataProvider = ApplicationModel.UnityContainer.Resolve<IUserDefinedValueDataProvider>();
                _numberingSystemManagerBC= ApplicationModel.UnityContainer.Resolve<INumberingSystemManagerBC>();
                _transactionStatusBlockDetailManagerBC = ApplicationModel.UnityContainer.Resolve<ITransactionStatusBlockDetailManagerBC>();
                _structureManagerBC = ApplicationModel.UnityContainer.Resolve<IStructureManagerBC>();
                _auditor = ApplicationModel.UnityContainer.Resolve<IAuditor>();
                _auditManager = ApplicationModel.UnityContainer.Resolve<IAuditManager>();
                _syncManager = ApplicationModel.UnityContainer.Resolve<IAdminSyncManager>();
                _reportingHeadlessApi = ApplicationModel.UnityContainer.Resolve<IReportingHeadlessProcessingApi>();
                // Must run after the Resolve on the line above, because it is called on the
                // freshly assigned field. Every new instance triggers it again.
                _reportingHeadlessApi.InitialiseHeadlessProcessing();
            }
        }

        #endregion CONSTRUCTORS

		/// <summary>
		/// Performs a two-step logon: credential check first, then session logon. It then binds the
		/// user and employee to the application. Every failure returns an error Result and success
		/// returns an empty Result. For example, a blank password stops at the first check and
		/// never reaches LogonAPI.
		/// </summary>
		public Result ValidateUserData(UserData userData)
        {
            // Logs the incoming UserData before any validation, so null or incomplete input is
            // logged too.
            ResultHelper.WriteSuiteLoggerInfo<UserData>(userData);

            //Validate user data is not null and is provided
            if (userData == null || string.IsNullOrWhiteSpace(userData.UserName) || string.IsNullOrWhiteSpace(userData.Password))
            {
                // Returns at once, so neither LogonAPI call is made for incomplete input.
                return ResultHelper.CreateErrorMessage(Resource.CreateJobPrototype_Error_UserData);
            }

            //Logon to System using credentials
            Guid userId;
            string error;
            bool loginDisabled;
            // ValidateCredentials supplies the userId used below to load both the User and the
            // Employee. On failure, the error text it reports is passed straight back to the
            // caller.
            if (!LogonAPI.Instance.ValidateCredentials(userData.UserName, userData.Password, out userId, out error, out loginDisabled))
            {
                return ResultHelper.CreateErrorMessage(error);
            }
            // The second step opens the system session. The password is handed over as a secure
            // string made from the plain text that the caller gave.
            if (!LogonAPI.Instance.LogonToSystem(new LogonContext { UserName = userData.UserName, Password = userData.Password.MakeSecureString() }))
            {
                // The message is formatted with the user name, so the caller can see which account
                // failed to log on.
                return ResultHelper.CreateErrorMessage(string.Format(Resource.CreateJobPrototype_Error_Login, userData.UserName));
            }

            //Get user
            User user = ManagerBCMapper.Instance.GetManagerBC<UserManagerBC, User>().Get(userId);

            //Get employee
            Employee employee =
                ManagerBCMapper.Instance.GetManagerBC<EmployeeManagerBC, Employee>().GetEmployeeByUserId(userId);
            // The user and the employee record must both exist. If either is missing, the
            // application state is left as it was, even though the logon calls above have already
            // succeeded.
            if (employee != null && user != null)
            {
                // Makes the employee's facility the home organisation. It is set before
                // CurrentUser, and both live on ApplicationModel, so the other API calls see them.
                ApplicationModel.Instance.SetHomeOrganization(employee.Facility);
                ApplicationModel.CurrentUser = user;
            }
            else
            {
                // Reached when either the User or the Employee lookup returns null; the message
                // names the user name that was given.
                return ResultHelper.CreateErrorMessage(string.Format(Resource.CreateJobPrototype_Error_Employee, userData.UserName));
            }

            //Success
            return new Result();
        }

        /// <summary>
        /// Copies every category returned by GetApplicationSelectionListCategories into an id and
        /// name pair. No filter is applied and the source order is kept; an empty source gives an
        /// empty list.
        /// </summary>
        public IEnumerable<ApplicationSelectionListCategoryData> GetApplicationSelectionListCategoryData()
        {
            IList<ApplicationSelectionListCategory> systemApplicationSelectionListCategories = GetApplicationSelectionListCategories();
            var dataToReturn = new List<ApplicationSelectionListCategoryData>();
            foreach (ApplicationSelectionListCategory category in systemApplicationSelectionListCategories)
            {
                var applicationSelectionListCategoryData = new ApplicationSelectionListCategoryData
                    {
                        Id = category.Id,
                        Name = category.CategoryName,
                    };
                dataToReturn.Add(applicationSelectionListCategoryData);
            }

            return dataToReturn;
        }

        /// <summary>
        /// Returns only active items of one category. A null result from the provider yields an
        /// empty list, not an exception.
        /// </summary>
        public IEnumerable<ApplicationSelectionListData> GetActiveApplicationSelectionListData(Guid applicationSelectionListCategoryId)
        {
            var data = new List<ApplicationSelectionListData>();
            // Passes true as the provider's second argument. The IsActive filter below applies
            // whatever the provider returns.
            var systemApplicationSelectionListItems = _applicationSelectionListItemProvider.GetApplicationSelectionListItemsByCategory(applicationSelectionListCategoryId, true); 

            if (systemApplicationSelectionListItems != null)
            {
                // Items stay in the order the provider returned them. ItemOrder is copied into
                // Order, but no sorting is done here.
                foreach (var item in systemApplicationSelectionListItems.Where(i=> i.IsActive))
                {
                    var applicationSelectionListData = new ApplicationSelectionListData
                    {
                        Id = item.Id,
                        Value = item.Value,
                        Order = item.ItemOrder,
                        CategoryId = item.CategoryId
                    };
                    data.Add(applicationSelectionListData);
                }
            }


            return data;
        }

        /// <summary>
        /// Builds the fields that can be set at job creation for a facility. It keeps fields that
        /// are active for that facility and sit at Project, OrderTransaction or Structure level.
        /// For example, an active TextArea field at Structure level comes back with
        /// UDFLevel.Structure and the Text data type.
        /// </summary>
        public IEnumerable<UserDefinedFieldData> GetActiveUserDefinedFieldData(Guid facilityId)
        {
            var returnValue = new List<UserDefinedFieldData>();
            // A null or empty array from the provider ends the method early with an empty list.
            ConfigureUserDefinedField[] configuredUserDefinedFields = _userDefinedValueDataProvider.GetRefreshUserDefinedFields(facilityId);
            if (configuredUserDefinedFields == null || !configuredUserDefinedFields.Any())
            {
                return returnValue;
            }

            foreach (ConfigureUserDefinedField item in configuredUserDefinedFields.Where(u => u.IsActiveForFacility))
            {
                UserDefinedField userDefinedField = item.UserDefinedField;
                // Fields at any other level are skipped. Because of this check, the level switch
                // below always finds a matching case.
                if (userDefinedField.BusinessObjectType == UserDefinedFieldLevel.Project || userDefinedField.BusinessObjectType == UserDefinedFieldLevel.OrderTransaction || userDefinedField.BusinessObjectType == UserDefinedFieldLevel.Structure)
                {

                    // Id, name, selection list category and the system default value and id are
                    // copied as they are, before the level and data type are filled in.
                    var userDefined = new UserDefinedFieldData
                        {
                            Id = userDefinedField.Id, 
                            UDFName = userDefinedField.FieldName, 
                            SelectionListCategoryId = userDefinedField.SelectionListCategoryId, 
                            DefaultValue = userDefinedField.SystemDefaultValue, 
                            DefaultId = userDefinedField.SystemDefaultId
                        };
                    switch (userDefinedField.BusinessObjectType)
                    {
                        case UserDefinedFieldLevel.Project:
                            userDefined.UDFLevel = UDFLevel.Project;
                            break;
                        case UserDefinedFieldLevel.OrderTransaction:
                            userDefined.UDFLevel = UDFLevel.OrderTransaction;
                            break;
                        case UserDefinedFieldLevel.Structure:
                            userDefined.UDFLevel = UDFLevel.Structure;
                            break;
                    }

                    // Narrows the system data types to the smaller integration set. Text and
                    // TextArea both become Text, and Decimal, PositiveDecimal, Int and
                    // PositiveInteger all become Numeric. A data type with no case here leaves
                    // UserDefinedFieldDataType at its default value.
                    switch (userDefinedField.DataType)
                    {
                        case DataType.Text:
                            userDefined.UserDefinedFieldDataType = UserDefinedFieldDataType.Text;
                            break;
                        case DataType.TextArea:
                            userDefined.UserDefinedFieldDataType = UserDefinedFieldDataType.Text;
                            break;
                        case DataType.Decimal:
                            userDefined.UserDefinedFieldDataType = UserDefinedFieldDataType.Numeric;
                            break;
                        case DataType.PositiveDecimal:
                            userDefined.UserDefinedFieldDataType = UserDefinedFieldDataType.Numeric;
                            break;
                        case DataType.Boolean:
                            userDefined.UserDefinedFieldDataType = UserDefinedFieldDataType.Boolean;
                            break;
                        case DataType.Int:
                            userDefined.UserDefinedFieldDataType = UserDefinedFieldDataType.Numeric;
                            break;
                        case DataType.PositiveInteger:
                            userDefined.UserDefinedFieldDataType = UserDefinedFieldDataType.Numeric;
                            break;
                        case DataType.SelectionList:
                            userDefined.UserDefinedFieldDataType = UserDefinedFieldDataType.SelectionList;
                            break;
                        case DataType.Employee:
                            userDefined.UserDefinedFieldDataType = UserDefinedFieldDataType.Employee;
                            break;
                        case DataType.Facility:
                            userDefined.UserDefinedFieldDataType = UserDefinedFieldDataType.Facility;
                            break;
                        case DataType.Company:
                            userDefined.UserDefinedFieldDataType = UserDefinedFieldDataType.Company;
                            break;
                        case DataType.Miscellaneous:
                            userDefined.UserDefinedFieldDataType = UserDefinedFieldDataType.Miscellaneous;
                            break;
                    }

                    returnValue.Add(userDefined);
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Returns the facilities the logged-on user can access. If IsLoginSuccessful is false, the
        /// provider is never queried and the list is empty, so ValidateUserData has to succeed
        /// first.
        /// </summary>
        public IEnumerable<FacilityData> GetActiveFacilityData()
        {
            var retValue = new List<FacilityData>();
            
            if (IsLoginSuccessful())
            {
                IEnumerable<Facility> activeAccessibleFacilities = _activeAccessibleFacilityProvider.GetActiveAccessibleFacilities();
                foreach (Facility activeAccessibleFacility in activeAccessibleFacilities)
                {
                    var facilityData = new FacilityData
                    {
                        FacilityId = activeAccessibleFacility.Id,
                        FacilityName = activeAccessibleFacility.Name,
                        FacilityAlias = activeAccessibleFacility.FacilityId,
                        FacilityType = (FacilityType)activeAccessibleFacility.ProductType
                    };
                    retValue.Add(facilityData);
                }
            }
            
            return retValue;
        }
        /// <summary>
        /// Lists the company configuration blocks in the hierarchy under the operating company and
        /// reduces each block to its id and the name of its organisation.
        /// </summary>
        public IEnumerable<CompanyConfigurationBlockData> GetCompanyConfigurationBlockData()
        {
            var retValue = new List<CompanyConfigurationBlockData>();
            Business company = _operatingCompanyProvider.GetOperatingCompany();
            // The generic argument limits the hierarchy search to CompanyConfigurationBlockElement
            // blocks, starting from the company just fetched.
            IEnumerable<IConfigurationBlock> configurationBlocks = ConfigurationBlockManagerBC.Instance.GetListOfConfigurationBlocksInHierarchy<CompanyConfigurationBlockElement>(company);

            foreach (IConfigurationBlock configurationBlock in configurationBlocks)
            {
                var configurationBlockData = new CompanyConfigurationBlockData
                {
                    Id = configurationBlock.Id,
                    OrganizationName = configurationBlock.Organization.Name
                };
                retValue.Add(configurationBlockData);
            }

            return retValue;
        }
    }
}
