/*
 * Builds relative request paths for the TalmeRa web API by joining private segment constants. Most
 * paths start with GetVersioningPrefix for a chosen API version and then nest: an organization
 * path from GetLocationEndPoint, a project path on top of it, and attachment or design-ticket
 * paths on top of the project path. Public methods fix the version, mostly V7. Private overloads
 * take the version as a parameter so shared prefixes can be built under either version. A few
 * paths skip the prefix, and the using static on TalmeRaHelper lets BCCDefaultID and
 * GetAttachmentString be named unqualified. No state is kept, and every call rebuilds its string.
 */
using LormeNix.ModelApp.Interfaces.TalmeRaInterfaces;
using static LormeNix.Common.TalmeRaAPIAccess.TalmeRaHelper;

namespace LormeNix.Common.TalmeRaAPIAccess
{
    public static class TalmeRaEndPoints
    {
        #region Constants

        /// <summary>
        /// Type and MiveLor are public while the other segments are private; in this class Type
        /// ends ProjectTypesEndPoint and MiveLor comes before confirm in GetSuperConfirmEndPoint.
        /// </summary>
        public const string Type = "type";
        public const string MiveLor = "MiveLor";
        private const string Location = "organization";
        private const string DistributorDealers = "distributordealers";
        private const string GetProjectsForDealer = @"getProjectsForDealer";
        private const string GetProjectsForBuilder = @"getProjectsForBuilder";
        private const string GetProjectsForOrganization = @"getAllProjectsForOrganization";
        private const string GetAttachmentsByType = @"GetAttachmentsByType";
        private const string GetAttachmentById = @"getAttachmentById";
        private const string CreateProjectAttachment = @"createProjectAttachment";
        private const string CreateProject = @"createProject";
        private const string UpdateProjectAttachment = @"updateProjectAttachment";
        private const string ConfirmProjectAttachment = @"confirmProjectAttachment";
        private const string Dealer = @"dealer";
        private const string Builder = @"builder";
        private const string Project = @"project";
        private const string DesignServiceTicket = @"designServiceTicket";
        private const string DesignServiceTicketID = @"designserviceticketid";
        private const string DesignTicket = @"designticket";
        /// <summary>
        /// Whatever its constant name says, the value is the getDesignServiceTicket segment, which
        /// GetUnusedDesignServiceTicketEndpoint appends after the project id.
        /// </summary>
        private const string UnusedDesignServiceTicket = @"getDesignServiceTicket";
        private const string ProjectsPerYear = @"projectsperyear";
        private const string Status = @"status";
        private const string Services = @"services";
        private const string Priorities = @"priorities";
        private const string Country = @"country";
        private const string StateProvince = @"stateprovince";
        private const string User = @"user";
        private const string Current = @"current";
        private const string Attachment = @"attachment";
        private const string Confirm = @"confirm";
        private const string ForwardSlash = @"/";
        private const string Api = @"api";
        private const string Version = @"v";
        private const string CreateDesignTicket = @"CreateDesignTicket";
        private const string Associate = @"associate";
        private const string Manage = @"manage";
        private const string SharedFiles = @"sharedfiles";
        private const string SalesStatus = @"salesStatus";
        private const string UpgradeStatus = @"upgradeStatus";
        /// <summary>
        /// Carries both the question mark and the equals sign, so it can only end a path and must
        /// be followed directly by True or False.
        /// </summary>
        private const string IncludeInactive = @"?includeInactive=";
        private const string True = @"true";
        private const string False = @"false";
       
        private const string GetValidOrgsForUserAndProject = @"getValidOrgsForUserAndProject";

        #endregion Constants

        #region Internal Methods

        private static string GetVersioningPrefix(TalmeRaIntegration_API_Version apiVersion)
        {
            // The enum value becomes the version number, e.g. V7 gives "/api/v7/" with slashes at
            // both ends, so segments append with no leading slash.
            return "/api/v" + ((int)apiVersion).ToString() + "/";
        }

        /// <summary>
        /// Format string with the location id at {0} and the project id at {1}; it has its own
        /// leading slash and no version prefix, and GetSubFoldersEndPoint uses it without
        /// GetVersioningPrefix.
        /// </summary>
        public const string Folder = @"/folder/projectattachmentfolder/{0}/{1}";

        #endregion Internal Methods

        #region End Points

        /// <summary>
        /// Gives country/stateprovince with no leading slash and no version prefix, so it is
        /// relative and shaped differently from the prefixed endpoints.
        /// </summary>
        public static string StateProvinceEndpoint
        {
            get { return Country + ForwardSlash + StateProvince; }
        }

        /// <summary>
        /// Returns TalmeRaStrings.UserRequest unchanged, which is user/current with no leading
        /// slash and no version prefix.
        /// </summary>
        public static string CurrentUserEndPoint
        {
            get
            {
                return TalmeRaStrings.UserRequest;
            }
        }
         
        public static string BuilderStatusTypesEndPoint
        {
            get
            {
                return GetVersioningPrefix(TalmeRaIntegration_API_Version.V7) + Builder + ForwardSlash + Status;
            }
        }

        public static string BuilderProjectsPerYearTypesEndPoint
        {
            get
            {
                return GetVersioningPrefix(TalmeRaIntegration_API_Version.V7) + Builder + ForwardSlash + ProjectsPerYear;
            }
		}

		public static string ProjectTypesEndPoint
		{
            get
            {
                return GetVersioningPrefix(TalmeRaIntegration_API_Version.V7) + Project + ForwardSlash + Type;
            }
		}

		public static string ProjectStatusTypesEndPoint
		{
            get
			{
                return GetVersioningPrefix(TalmeRaIntegration_API_Version.V7) + Project + ForwardSlash + Status;
			}
        }

        /// <summary>
        /// Returns exactly the same path as DesignServicePrioritiesEndPoint, so changing that
        /// property changes this one too.
        /// </summary>
        public static string ProjectPrioritiesEndPoint
        {
            get { return DesignServicePrioritiesEndPoint; }
        }

        public static string DesignServiceStatusTypesEndPoint
        {
            get
            {
                return GetVersioningPrefix(TalmeRaIntegration_API_Version.V7) + ForwardSlash + Project + ForwardSlash + DesignTicket +
                       ForwardSlash + Status;
            }
        }

        public static string DesignServicesTypesEndPoint
        {
            get
            {
                return GetVersioningPrefix(TalmeRaIntegration_API_Version.V7) + Project + ForwardSlash + DesignTicket +
                       ForwardSlash + Services;
            }
        }

        public static string DesignServicePrioritiesEndPoint
        {
            get
            {
                return GetVersioningPrefix(TalmeRaIntegration_API_Version.V7) + Project + ForwardSlash + DesignTicket +
                       ForwardSlash + Priorities;
            }
        }

        /// <summary>
        /// The parameterless form stops at the organization segment with no id: the V7 prefix
        /// followed by organization.
        /// </summary>
        public static string GetLocationEndPoint()
        {
            return GetVersioningPrefix(TalmeRaIntegration_API_Version.V7) + Location;
        }

        /// <summary>
        /// Example: location 12 gives the V7 prefix followed by organization/12. The private
        /// overload below is the base on which most organization-scoped paths here are built.
        /// </summary>
        public static string GetLocationEndPoint(int locationId)
        {            
            return GetLocationEndPoint(locationId, TalmeRaIntegration_API_Version.V7);
        }

        private static string GetLocationEndPoint(int locationId, TalmeRaIntegration_API_Version apiVersion)
        {
            return GetVersioningPrefix(apiVersion) + Location + ForwardSlash + locationId;
        }
            
        public static string GetBuilderEndPoint(int locationId)
        {            
            return GetBuilderEndPoint(locationId, TalmeRaIntegration_API_Version.V7);
        }

        /// <summary>
        /// Appends builder to the organization path, so location 12 gives the prefix then
        /// organization/12/builder; the public two-id overload then adds the builder id, e.g.
        /// organization/12/builder/5.
        /// </summary>
        private static string GetBuilderEndPoint(int locationId, TalmeRaIntegration_API_Version apiVersion)
        {
            return GetLocationEndPoint(locationId, apiVersion) + ForwardSlash + Builder;
        }

        public static string GetBuilderEndPoint(int locationId, int builderId)
        {
            return GetBuilderEndPoint(locationId, TalmeRaIntegration_API_Version.V7) + ForwardSlash + builderId;
        }

        /// <summary>
        /// Location 4 gives the V7 path organization/4/distributordealers.
        /// </summary>
        public static string GetDealersEndPoint(int locationID)
        {   
            return GetLocationEndPoint(locationID, TalmeRaIntegration_API_Version.V7) + ForwardSlash + DistributorDealers;
        }

        public static string GetProjectsForDealerEndPoint(int locationId, int dealerId)
        {            
            string result = GetLocationEndPoint(locationId, TalmeRaIntegration_API_Version.V7) + ForwardSlash + GetProjectsForDealer;
                // UnknownId is 0, so only positive dealer ids add the ?dealerId= filter; 0 and
                // NullId (-1) leave the path unfiltered. Example: location 3 and dealer 8 give the
                // prefix then organization/3/getProjectsForDealer?dealerId=8, while dealer 0 gives
                // the same path without the query.
                if (dealerId > BCCDefaultID.UnknownId)
                {
                    result += string.Format(@"?dealerId={0}", dealerId);
                }

            return result;
        }

        public static string GetProjectsForBuilderEndPoint(int locationId, int builderId)
        {
            string result = GetLocationEndPoint(locationId, TalmeRaIntegration_API_Version.V7) + ForwardSlash + GetProjectsForBuilder;
            // Same rule as for dealers: a builder id of 0 or below adds no ?builderId= query.
            if (builderId > BCCDefaultID.UnknownId)
            {
                result += string.Format(@"?builderId={0}", builderId);
            }

            return result;
        }

        public static string GetAllAttachmentsEndPoint(int locationId, string attachmentType)
        {
            BCCLocationAttachmentType attachment;
            // The name match ignores case, so mmdlattachment and MmdlAttachment both become the
            // enum's numeric value. Enum.TryParse also accepts numeric text, which is then
            // rewritten through the int. Text that does not parse, including null, is used as
            // passed, and a null leaves the path ending in a slash.
            if (System.Enum.TryParse(attachmentType, true, out attachment))
            {
                attachmentType = ((int)attachment).ToString();
            }

            return GetLocationEndPoint(locationId, TalmeRaIntegration_API_Version.V7) + ForwardSlash + GetAttachmentsByType + ForwardSlash + attachmentType;
        }

        public static string GetAllProjectsEndPoint(int locationId, bool includeInactive)
        {            
            // The includeInactive query is always present, so the path ends in either
            // ?includeInactive=true or ?includeInactive=false.
            return GetLocationEndPoint(locationId, TalmeRaIntegration_API_Version.V7) + ForwardSlash + GetProjectsForOrganization +
                                   (includeInactive ? IncludeInactive + True : IncludeInactive + False);
        }

        /// <summary>
        /// The public project path uses V9, but the project-scoped endpoints below call the private
        /// overload with V7, so their paths do not begin with what this method returns.
        /// </summary>
        public static string GetProjectEndPoint(int locationId, int projectId)
        {
            return GetProjectEndPoint(locationId, projectId, TalmeRaIntegration_API_Version.V9);
        }

        /// <summary>
        /// Example: location 3 and project 9 give the chosen prefix followed by
        /// organization/3/project/9; the attachment, status, confirm and association paths extend
        /// this.
        /// </summary>
        private static string GetProjectEndPoint(int locationId, int projectId, TalmeRaIntegration_API_Version apiVersion)
        {
            return GetLocationEndPoint(locationId, apiVersion) + ForwardSlash + Project + ForwardSlash + projectId;
        }

        public static string GetSuperConfirmEndPoint(int locationId, int projectId)
        {            
            // Gives organization/{location}/project/{project}/MiveLor/confirm under the V7 prefix,
            // keeping the capital letters of the MiveLor segment.
            return GetProjectEndPoint(locationId, projectId, TalmeRaIntegration_API_Version.V7) + ForwardSlash + MiveLor + ForwardSlash + Confirm;
        }

        public static string GetConfirmProjectAttachmentEndPoint(int locationId, int projectId)
        {            
            return GetProjectEndPoint(locationId, projectId, TalmeRaIntegration_API_Version.V7) + ForwardSlash + ConfirmProjectAttachment;
        }

        public static string GetProjectStatusEndPoint(int locationId, int projectId)
        {           
            return GetProjectEndPoint(locationId, projectId, TalmeRaIntegration_API_Version.V7) + ForwardSlash + Status;
        }

        /// <summary>
        /// The attachment id comes before the action segment, e.g.
        /// project/9/attachment/21/getAttachmentById under organization/{location}.
        /// </summary>
        public static string GetAttachmentByIdEndPoint(int locationId, int projectId, int attachmentId)
        {            
            return GetAttachmentEndpoint(locationId, projectId, TalmeRaIntegration_API_Version.V7) + ForwardSlash + attachmentId + ForwardSlash + GetAttachmentById;
        }

        public static string GetCreateProjectEndPoint(int locationId)
        {            
            return GetLocationEndPoint(locationId, TalmeRaIntegration_API_Version.V7) + ForwardSlash + CreateProject;
        }

        /// <summary>
        /// Not tied to an organization: the V9 prefix followed by project/salesStatus.
        /// </summary>
        public static string GetProjectSalesStatusEndpoint()
        {
            return GetVersioningPrefix(TalmeRaIntegration_API_Version.V9) + Project + ForwardSlash + SalesStatus;
        }

        public static string GetCreateDesignServiceTicketEndpoint(int locationID)
        {            
            return GetLocationEndPoint(locationID, TalmeRaIntegration_API_Version.V7) + ForwardSlash + CreateDesignTicket;
        }

        public static string GetAttachmentToDesignServiceTicketAssociationEndpoint(int locationId, int projectId, int attachmentID, int designServiceTicketID)
        {           
            // Example: location 3, project 9, attachment 21 and ticket 5 give the V7 prefix then
            // organization/3/project/9/attachment/21/designserviceticketid/5/associate.
            return GetProjectEndPoint(locationId, projectId, TalmeRaIntegration_API_Version.V7) + ForwardSlash + Attachment + ForwardSlash + attachmentID + ForwardSlash +
                   DesignServiceTicketID + ForwardSlash + designServiceTicketID + ForwardSlash + Associate;
        }

        public static string GetDesignServiceTicketEndPoint(int locationId, int designServiceTicketId)
        {
            return GetDesignServiceTicketEndPoint(locationId, designServiceTicketId, TalmeRaIntegration_API_Version.V7);
        }

        private static string GetDesignServiceTicketEndPoint(int locationId, int designServiceTicketId, TalmeRaIntegration_API_Version apiVersion)
        {            
            // Design-service tickets hang off the organization rather than a project:
            // organization/{location}/designServiceTicket/{ticket} under the given prefix.
            return GetLocationEndPoint(locationId, apiVersion) + ForwardSlash + DesignServiceTicket + ForwardSlash + designServiceTicketId;
        }

        public static string GetDesignServiceTicketStatusUpdateEndPoint(int locationId, int designServiceTicketId)
        {            
            return GetDesignServiceTicketEndPoint(locationId, designServiceTicketId, TalmeRaIntegration_API_Version.V7) + ForwardSlash + Status;
        }

        public static string GetUnusedDesignServiceTicketEndpoint(int locationID, int projectID)
        {
            // Builds the project path inline instead of through GetProjectEndPoint, giving the
            // same V7 organization/{location}/project/{project} shape followed by
            // getDesignServiceTicket.
            return GetLocationEndPoint(locationID, TalmeRaIntegration_API_Version.V7) + ForwardSlash + Project + ForwardSlash + projectID + ForwardSlash + UnusedDesignServiceTicket;
        }

        private static string GetAttachmentEndpoint(int locationId, int projectId, TalmeRaIntegration_API_Version apiVersion)
        {
            return GetProjectEndPoint(locationId, projectId, apiVersion) + ForwardSlash + Attachment;
        }

        /// <summary>
        /// Example: location 3 and project 9 give /folder/projectattachmentfolder/3/9.
        /// </summary>
        public static string GetSubFoldersEndPoint(int locationId, int projectId)
        {
            return string.Format(Folder, locationId, projectId);
        }

        public static string GetExternalSharedFilesServiceEndPoint(int locationId)
        {
            return GetLocationEndPoint(locationId, TalmeRaIntegration_API_Version.V7) + ForwardSlash + SharedFiles;
        }

        public static string GetMiscAttachmentServiceEndPoint(int locationId, int projectId)
        {
            // Uses the numeric value of MiscAttachment as the last segment, whereas the
            // material-list and job paths use the text from GetAttachmentString.
            return GetAttachmentEndpoint(locationId, projectId, TalmeRaIntegration_API_Version.V7) + ForwardSlash + (int)BCCLocationAttachmentType.MiscAttachment;
        }

        public static string GetAttachmentCreateServiceEndPoint(int locationId, int projectId)
        {
            return GetProjectEndPoint(locationId, projectId, TalmeRaIntegration_API_Version.V7) + ForwardSlash + CreateProjectAttachment;
        }

        public static string GetAttachmentUpdateServiceEndPoint(int locationId, int projectId)
        {
            return GetProjectEndPoint(locationId, projectId, TalmeRaIntegration_API_Version.V7) + ForwardSlash + UpdateProjectAttachment;
        }

        public static string GetJobServiceEndPoint(int locationId, int projectId)
        {
            return GetJobServiceEndPoint(locationId, projectId, TalmeRaIntegration_API_Version.V7);
        }

        public static string GetMaterialListAttachmentEndPoint(int locationId, int projectId)
        {
            // The segment is the Description attribute of ProdMmdlAttachment if it has one,
            // otherwise its enum name, so renaming the member or its description changes the path.
            return GetAttachmentEndpoint(locationId, projectId, TalmeRaIntegration_API_Version.V7) + ForwardSlash + GetAttachmentString(BCCLocationAttachmentType.ProdMmdlAttachment);
        }

        private static string GetJobServiceEndPoint(int locationId, int projectId, TalmeRaIntegration_API_Version apiVersion)
        {
            // The segment is the Description on MmdlAttachment when it has one, otherwise its enum name.
            return GetAttachmentEndpoint(locationId, projectId, apiVersion) + ForwardSlash + GetAttachmentString(BCCLocationAttachmentType.MmdlAttachment);
        }

        /// <summary>
        /// The job attachment id is appended as text after the MmdlAttachment segment; an empty
        /// string leaves the path ending in a slash.
        /// </summary>
        public static string GetJobServiceEndPoint(int locationId, int projectId, string jobAttachmentId)
        {
            return GetJobServiceEndPoint(locationId, projectId, TalmeRaIntegration_API_Version.V7) + ForwardSlash + jobAttachmentId;
        }

        public static string GetValidOrgsForUserAndProjectEndPoint(string user, int projectID)
        {
            // The user text is inserted as given between the user and project segments; for
            // example, user abc and project 9 give the V7 prefix then
            // user/abc/project/9/getValidOrgsForUserAndProject.
            return GetVersioningPrefix(TalmeRaIntegration_API_Version.V7) + User + ForwardSlash + user + ForwardSlash +  Project + ForwardSlash + projectID + ForwardSlash + GetValidOrgsForUserAndProject;
        }

        #endregion End Points
    }
}
