/*
 * Integration calls around jobs: validating users, reading facilities, companies, employees,
 * selection lists, user-defined fields and statuses, and creating or updating work assignments,
 * profiles, attachments, tracking points, user values and notes. Calls that change data mostly
 * return a sequence of Result so that several outcomes can be reported.
 */
using LormeNix.ManagementApp.Interfaces.Attachments;
using LormeNix.ManagementApp.Interfaces.FacilityData;
using System;
using System.Collections.Generic;

namespace LormeNix.ManagementApp.Interfaces.JobCreation
{
    public interface IManagementJobIntegrationAPI
    {
        Result ValidateUserData(UserData userData);

        IEnumerable<ApplicationSelectionListCategoryData> GetApplicationSelectionListCategoryData();

        IEnumerable<ApplicationSelectionListData> GetActiveApplicationSelectionListData(Guid applicationSelectionListCategoryId);

        IEnumerable<UserDefinedFieldData> GetActiveUserDefinedFieldData(Guid facilityId);

        IEnumerable<FacilityData.FacilityData> GetActiveFacilityData();

        IEnumerable<CompanyConfigurationBlockData> GetCompanyConfigurationBlockData();

        /// <summary>
        /// This read also reports its outcome through the out Result; skillId may be null.
        /// </summary>
        IEnumerable<EmployeeData> GetActiveEmployeeData(Guid facilityId, Guid? skillId, out Result result);

        IEnumerable<UserDetailData> GetUserDetailData(Guid facilityId);

        IEnumerable<Result> CreateWorkAssignment(WorkAssignmentData workAssignmentData);

        IEnumerable<Result> CreateOrUpdateCompanyProfile(CompanyProfileData companyData);

        IEnumerable<Result> CreateOrUpdateEmployee(EmployeeData employeeData);

        /// <summary>
        /// name and companyId default to null, so a caller can omit either one.
        /// </summary>
        IEnumerable<CompanyProfileData> GetActiveCompanyData(Guid facilityId, string name = null, string companyId = null);

        IEnumerable<OrderTransactionStatusData> GetActiveTransactionStatusData(Guid facilityId);

        /// <summary>
        /// Every filter except projectReference is a nullable Guid.
        /// </summary>
        IEnumerable<ProjectData> GetJobPrototypeDataList(Guid? facilityId, Guid? statusId, Guid? companyId, string projectReference);

        /// <summary>
        /// Looks up a single prototype by the long transaction ID, where the list call above uses
        /// filters.
        /// </summary>
        ProjectData GetJobPrototypeData(long transactionId);

        /// <summary>
        /// CreateAttachment and CreateAttachmentLink both take AttachmentData and return one
        /// Result.
        /// </summary>
        Result CreateAttachment(AttachmentData attachmentData);

        Result CreateAttachmentLink(AttachmentData attachmentData);

        /// <summary>
        /// Returns the items together with an out Result and an out rootPath, as GetAttachmentLinks
        /// does.
        /// </summary>
        IEnumerable<AttachmentItem> GetAttachments(AttachmentData attachmentData, out Result result, out string rootPath);

        IEnumerable<AttachmentLinkItem> GetAttachmentLinks(AttachmentData attachmentData, out Result result, out string rootPath);

        IEnumerable<TrackingPointConfigurationData> GetTrackingPointConfigurations(Guid facilityId, TrackingPointLevel trackingPointLevel);

        IEnumerable<Result> UpdateTrackingPoint(TrackingPointData trackingPointData);

        IEnumerable<Result> UpdateUserDefinedValues(IEnumerable<UserDefinedValueData> userDefinedValues);

        IEnumerable<Result> ModifyNotes(IEnumerable<NoteData> notes);
    }
}
