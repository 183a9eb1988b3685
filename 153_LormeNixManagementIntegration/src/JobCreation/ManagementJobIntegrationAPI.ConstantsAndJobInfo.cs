/*
 * Part of the job integration API that holds fixed type identifiers and lock objects, and fills a
 * job with its stored details. GetJobInfo takes a ProjectData that already carries its order
 * transactions and structures. It adds user-defined values read for the project, for the first
 * order transaction and for each structure of that transaction, plus each structure's requested
 * delivery date taken from tracking points. GetAvailableUsers and GetCurrentUserName read user
 * data through the user business components, the first through the transaction manager and the
 * second through the manager mapper.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.BusinessLogic.UserManagement;
using LormeNix.Administration.BusinessManagers.TrackingPoints;
using LormeNix.Administration.ManagerBC;
using LormeNix.Administration.Resources;
using LormeNix.Administration.System.BusinessLogic.BusinessOrganizationConfiguration;
using LormeNix.Administration.System.BusinessLogic.SystemConfiguration;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities.ContactInformation;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessEntities.UserDefinedFields;
using LormeNix.Common.BusinessEntities.WorkAssignments;
using LormeNix.Common.BusinessLogic.ContactInformation;
using LormeNix.Common.BusinessLogic.UserDefinedFields;
using LormeNix.Common.BusinessLogic.Utilities;
using LormeNix.Common.BusinessLogic.WorkAssignments;
using LormeNix.Common.BusinessManagers.UserDefinedFields;
using LormeNix.Fabrication;
using LormeNix.Fabrication.EntityType;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Validation;
using LormeNix.Foundation.Validation.RuleTemplates;
using LormeNix.Infrastructure.Audit.AuditTracking.Business;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Infrastructure.LogonComponent.BusinessManagers;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Management.Projects.App.Common;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.ManagementApp.Interfaces.Attachments;
using LormeNix.ManagementApp.Interfaces.FacilityData;
using LormeNix.ManagementApp.Interfaces.JobCreation;
using LormeNix.Projects.App.Common;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;
using LormeNix.ProjectManagement.BusinessLogic.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessLogic.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessLogic.TrackingPoints;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.TrackingPoints;
using LormeNix.ProjectManagement.Resources;

namespace LormeNix.Management.Integration.JobCreation
{
    public sealed partial class ManagementJobIntegrationAPI : BaseManagementAPI, IManagementJobIntegrationAPI
    {
        #region Constants

        #region PhoneNumberTypes

        /// <summary>
        /// Fixed identifiers of phone number types, split between companies and persons; the email
        /// and address type identifiers below follow the same split.
        /// </summary>
        private static Guid CompanyPhoneNumberType_BusinessId = new Guid("BB644FA1-A4C6-47BC-B15C-7545488C5CCC");
        private static Guid CompanyPhoneNumberType_BusinessFaxId = new Guid("66E07B0A-E17B-43FC-8A96-DCDE718FFEF9");
        private static Guid PersonPhoneNumberType_OfficeId = new Guid("FB87F9EE-BB30-482F-9FD9-E3EC1BCBAFEA");
        private static Guid PersonPhoneNumberType_MobileId = new Guid("48B28649-E995-437E-A8BD-E7B24C241266");

        #endregion

        #region EmailAddressTypes

        private static Guid CompanyEmailAddressType_BusinessId = new Guid("DFF4C65A-F4F6-4DCD-989F-09A6B873A651");
        private static Guid PersonEmailAddressType_BusinessId = new Guid("E6D6C5F9-F826-44E1-A55D-9CDF7419AD5F");

        #endregion

        #region AddressType

        private static Guid CompanyAddressType_BusinessId = new Guid("6D38D63E-F9B8-4E0B-B993-B7A96AAFBA8E");
        private static Guid PersonAddressType_BusinessId = new Guid("B08A11B3-BBC2-4956-95B4-A7CBFAE811D5");

        #endregion

        private static readonly string _shortcutTypeDescription = "Shortcut";
        private static readonly Guid _employeeListLockingId = new Guid("55ce3894-e7d5-4a93-92b0-000000000008");

        /// <summary>
        /// These lock objects are static, so each one is shared by every instance of the class in
        /// the process.
        /// </summary>
        private static readonly object _syncLogin = new object();
        private static readonly object _syncReportingHeadless = new object();

        #endregion

        #region Job

        /// <summary>
        /// Fills the given job in place and returns nothing; a null job is left untouched. Past the
        /// null check it expects at least one entry in OrderTransactions, since index 0 is read
        /// with no check, and only that first transaction and its structures are filled.
        /// </summary>
        private void GetJobInfo(ProjectData job)
        {
            if (job != null)
            {
                var userDefinedValueManagerBC = ManagerBCMapper.Instance.GetManagerBC
                    <UserDefinedValueManagerBC, UserDefinedValue>();

                // Project-level values: each stored value is copied into a UserDefinedValueData
                // carrying its id, the field's id and name, the value text and the value id. The
                // same copy is repeated below for the transaction and for each structure.
                var udvCollection = userDefinedValueManagerBC.GetUserDefinedValuesByOwner(
                        job.ProjectId, UserDefinedValueOwnerType.Project);

                var udvs = new List<UserDefinedValueData>();

                foreach (var udv in udvCollection)
                {
                    udvs.Add(new UserDefinedValueData
                    {
                        UDVId = udv.DatabaseId.Value,
                        UDFId = udv.UserDefinedField.Id,
                        UDFName = udv.UserDefinedField.FieldName,
                        Value = udv.FieldValue,
                        ValueId = udv.ValueId,
                    });
                }

                // Assignment replaces any values the job already held rather than merging with
                // them.
                job.UserDefinedValues = udvs.ToArray();

                // Values owned by the first order transaction, looked up by its TransactionId.
                var trManager = userDefinedValueManagerBC.GetUserDefinedValuesByOwner(
                        job.OrderTransactions[0].TransactionId, UserDefinedValueOwnerType.OrderTransaction);

                var trUdvs = new List<UserDefinedValueData>();

                foreach (var udv in trManager)
                {
                    trUdvs.Add(new UserDefinedValueData
                    {
                        UDVId = udv.DatabaseId.Value,
                        UDFId = udv.UserDefinedField.Id,
                        UDFName = udv.UserDefinedField.FieldName,
                        Value = udv.FieldValue,
                        ValueId = udv.ValueId,
                    });
                }

                job.OrderTransactions[0].UserDefinedValues = trUdvs.ToArray();

                // Ids of all structures of the first transaction, so tracking points for all of
                // them come from one call instead of one call per structure.
                List<long> stDbIds = job.OrderTransactions[0].Structures.Select(s => s.StructureId).ToList();

                TrackingPointManagerBC manager = ManagerBCMapper.Instance.GetManagerBC
                    <TrackingPointManagerBC, TrackingPoint>();

                IEnumerable<TrackingPoint> tps = manager.GetTrackingPointsByConfigureTrackingPointId(stDbIds,
                    BusinessObjectType.Structure,
                    TrackingPointDefinitionIds.StructureTrackingPoint_RequestedDeliveryDateId_AP);

                // Falls back to the second definition only when the first returned nothing for any
                // structure. If even one structure has a point under the first definition, the
                // others get no date from the second: with structures 10 and 11 and a
                // first-definition point only for 10, structure 11 ends with a null delivery date.
                if (!tps.Any())
                {
                    tps = manager.GetTrackingPointsByConfigureTrackingPointId(stDbIds,
                        BusinessObjectType.Structure,
                        TrackingPointDefinitionIds.StructureTrackingPoint_RequestedDeliveryDateId_NA);
                }

                foreach (var stData in job.OrderTransactions[0].Structures)
                {
                    // Structure-level values are read per structure, so one lookup runs for every
                    // structure.
                    var stUDVCollection = userDefinedValueManagerBC.GetUserDefinedValuesByOwner(
                        stData.StructureId, UserDefinedValueOwnerType.Structure);

                    var stUDVs = new List<UserDefinedValueData>();

                    foreach (var udv in stUDVCollection)
                    {
                        stUDVs.Add(new UserDefinedValueData
                        {
                            UDVId = udv.DatabaseId.Value,
                            UDFId = udv.UserDefinedField.Id,
                            UDFName = udv.UserDefinedField.FieldName,
                            Value = udv.FieldValue,
                            ValueId = udv.ValueId,
                        });
                    }

                    stData.UserDefinedValues = stUDVs.ToArray();

                    // Takes the first tracking point owned by this structure; when there is none,
                    // the date becomes null.
                    stData.DeliveryDate = tps.FirstOrDefault(tp => tp.OwnerDbId == stData.StructureId)?.TrackingPointDate;

                    // Only a found date is converted to local time; a null date stays null.
                    if (stData.DeliveryDate != null)
                    {
                        stData.DeliveryDate = stData.DeliveryDate.Value.ToLocalTime();
                    }
                }
            }
        }

        #endregion Job

        #region User

        /// <summary>
        /// An empty facility id selects users of all facilities; any other id limits the list to
        /// users in that facility.
        /// </summary>
        private List<UserDetail> GetAvailableUsers(Guid facilityId)
        {
            return facilityId == Guid.Empty
                ? TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC
                    <List<UserDetail>, UserDetailBC>(UserDetailBC.CustomFunction.GetUserDetailListForAllUsersInAllFacilities)
                : TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC
                    <List<UserDetail>, UserDetailBC>(UserDetailBC.CustomFunction.GetUserDetailListForUsersInFacility, facilityId);
        }

        private string GetCurrentUserName(Guid userId)
        {
            // Returns the full name followed by the user name in parentheses, such as "Full Name
            // (user1)", or an empty string when no user is found for the id.
            var user = ManagerBCMapper.Instance.GetManagerBC<UserManagerBC, LormeNix.Infrastructure.SecurityFramework.Entity.User>().Get(userId);

            return user != null ? $"{user.FullName} ({user.UserName})" : string.Empty;
        }

        #endregion

    }
}
