/*
 * Wraps a remote REST service for attachments, builders, dealers, design service tickets,
 * locations, projects, the current user, type lists and state/province codes, and also uploads
 * files to Amazon S3 with session credentials the service hands out. Nearly every call follows the
 * same path: probe the service location with TalmeRaHelper.InternetCheckConnection, open a new
 * ConnectClient, build the route with TalmeRaEndPoints, fetch a token through
 * AcquireAuthentication from the five settings held since construction, then Get or Post and
 * unwrap ReturnObject. A missing service, a failed sign-in or an empty reply shows up as null,
 * false, -1, an empty string or an empty sequence. Methods written with yield do none of this work
 * until the caller enumerates them. The only state kept between calls is the cached current user.
 * Uploads take an IFileRequestDTO whose bucket, key and credentials the upload methods read;
 * PostNewAttachment, PostUpdateAttachment and GetJobAttachment each return that type.
 */
using Amazon.Runtime;
using Amazon.S3;
using Amazon.S3.Transfer;
using Microsoft.IdentityModel.Clients.ActiveDirectory;
using LormeNix.Common.WebAPIAccess;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace LormeNix.Common.TalmeRaAPIAccess
{
    /// <summary>
    /// Holds sign-in settings and one cached user; each request method builds its own
    /// ConnectClient, so no connection or client settings carry over from one call to the next.
    /// </summary>
    public class TalmeRaRequester
    {
        #region Fields

        /// <summary>
        /// These five values go unchanged to ActiveDirectoryAuthentication.MakeRequest whenever a
        /// token is needed; they are set only in the constructor and never change afterwards.
        /// </summary>
        private readonly string _aadInstance;
        private readonly string _tenant;
        private readonly string _resourceId;
        private readonly string _clientId;
        private readonly Uri _redirectUri;
        /// <summary>
        /// Set by GetCurrentUser once a lookup returns a user, then reused for every later call
        /// whatever service location is passed; while it is null the lookup is tried again on each
        /// call.
        /// </summary>
        private CurrentUserResponse _currentUser;

        #endregion

        #region Ctors

        /// <summary>
        /// Only stores the settings, with no validation and no network use, so a bad value first
        /// shows up as a failed AcquireAuthentication on the first request that needs a token.
        /// </summary>
        public TalmeRaRequester(string aadInstance, string tenant, string resourceId, string clientId, Uri redirectUri)
        {
            this._aadInstance = aadInstance;
            this._tenant = tenant;
            this._resourceId = resourceId;
            this._clientId = clientId;
            this._redirectUri = redirectUri;
        }

        /// <summary>
        /// Copies the same five settings out of the helper; helper must not be null, or reading its
        /// properties throws NullReferenceException before the other constructor runs.
        /// </summary>
        public TalmeRaRequester(AuthenticationHelper helper) : this(helper.AadInstance, helper.Tenant, helper.ResourceId, helper.ClientId, helper.RedirectUri)
        {

        }

        #endregion

        #region Private Methods

        /// <summary>
        /// A token is requested on every call, with no caching in this class; a null result is the
        /// only failure signal, and every caller reacts by skipping its request.
        /// </summary>
        private bool AcquireAuthentication(out AuthenticationResult authenticationResult)
        {
            // The whole AuthenticationResult is handed back so callers can read AccessToken from
            // it for the Authorization of their Get or Post.
            authenticationResult = ActiveDirectoryAuthentication.MakeRequest(_aadInstance, _tenant, _resourceId, _clientId, _redirectUri);
            return authenticationResult != null;
        }

        #endregion

        #region Accessors

        /// <summary>
        /// Reachability probe run before almost every request; the two number arguments are passed
        /// through as given. A false result makes callers return their empty value without trying
        /// to sign in.
        /// </summary>
        public bool IsTalmeRaAvailable(string serviceLocation)
        {
            return TalmeRaHelper.InternetCheckConnection(serviceLocation, 1, 0);
        }

        #endregion

        #region TalmeRa Attachments

        /// <summary>
        /// Lazy: the probe, sign-in and GET run only when enumeration starts, and run again on each
        /// new enumeration. The foreach casts each element to ProjectAttachmentDTO, so an element
        /// of another concrete type throws InvalidCastException.
        /// </summary>
        public IEnumerable<IProjectAttachmentDTO> ListLocationAttachments(int locationId, string attachmentType, string serviceLocation, TextWriter myLog)
        {
            if (IsTalmeRaAvailable(serviceLocation))
            {
                ConnectClient bccConnectClient = new ConnectClient(serviceLocation);
                string serviceEndPoint = TalmeRaEndPoints.GetAllAttachmentsEndPoint(locationId, attachmentType);
                if (AcquireAuthentication(out AuthenticationResult authenticationResult))
                {
                    var attachmentResponse = bccConnectClient.Get<ProjectAttachmentsResponse>(serviceEndPoint, authenticationResult.AccessToken, myLog);
                    // yield break ends the sequence, so the caller sees an empty enumeration
                    // rather than null when no reply arrives.
                    if (attachmentResponse is null) yield break;
                    foreach (ProjectAttachmentDTO data in attachmentResponse.ReturnObject)
                    {
                        yield return data;
                    }
                }
                // Reached both after the last item and when sign-in fails; either way the sequence
                // simply ends.
                yield break;
            }

            yield break;
        }

        /// <summary>
        /// Returns the first element of ReturnObject, or null when the service is unreachable,
        /// sign-in fails, or the reply or its ReturnObject is null or empty.
        /// </summary>
        public IFileRequestDTO GetAttachmentById(string serviceLocation, int locationId, int projectId, int attachmentId, TextWriter myLog)
        {
            if (IsTalmeRaAvailable(serviceLocation))
            {
                ConnectClient bccConnectClient = new ConnectClient(serviceLocation);
                string serviceEndPoint = TalmeRaEndPoints.GetAttachmentByIdEndPoint(locationId, projectId, attachmentId);
                if (AcquireAuthentication(out AuthenticationResult authenticationResult))
                {
                    var attachmentResponse = bccConnectClient.Get<FileRequestResponse>(serviceEndPoint, authenticationResult.AccessToken, myLog);
                    if (attachmentResponse?.ReturnObject != null && attachmentResponse.ReturnObject.Any())
                    {
                        return attachmentResponse.ReturnObject.First();
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Posts attachmentID as the request body to a route built from all four ids; the result is
        /// true only when a reply came back with Success set, and false on every other path.
        /// </summary>
        public bool PostAttachmentToDesignServiceTicketAssociation(int locationId, int projectId, int attachmentID, int designServiceTicketID, string serviceLocation, TextWriter myLog)
        {
            bool success = false;

            if (IsTalmeRaAvailable(serviceLocation))
            {
                ConnectClient bccConnectClient = new ConnectClient(serviceLocation);
                // All four ids are placed in the route, even though attachmentID is also sent as
                // the body.
                string serviceEndPoint = TalmeRaEndPoints.GetAttachmentToDesignServiceTicketAssociationEndpoint(locationId, projectId, attachmentID, designServiceTicketID);
                if (AcquireAuthentication(out var authenticationResult))
                {
                    var associationResponse = bccConnectClient.Post<AttachmentAssociationResponse>(serviceEndPoint, authenticationResult.AccessToken, attachmentID, myLog);
                    return associationResponse != null && associationResponse.Success;
                }
            }
            return success;
        }

        /// <summary>
        /// Builds a body with only FileName and AttachmentType set, then shares PostAttachment with
        /// the update and job paths, which differ only in route and body.
        /// </summary>
        public IFileRequestDTO PostNewAttachment(string serviceLocation, int orgId, int projId, string attachType, string fileName, string bccSubDir, string description, TextWriter myLog)
        {
            string serviceEndPoint = TalmeRaEndPoints.GetAttachmentCreateServiceEndPoint(orgId, projId);
            FileRequestDTO filePost = GetFileRequestDto(fileName, attachType, null, null, null);
            return PostAttachment(filePost, serviceLocation, serviceEndPoint, bccSubDir, description, myLog);
        }

        /// <summary>
        /// No FileName is sent; the existing attachment is named by attachId together with collId
        /// and overwriteToken, each copied only when non-empty.
        /// </summary>
        public IFileRequestDTO PostUpdateAttachment(string serviceLocation, int orgId, int projId, string attachType, string fileName, string bccSubDir, string collId, string attachId, string description, string overwriteToken, TextWriter myLog)
        {
            string serviceEndPoint = TalmeRaEndPoints.GetAttachmentUpdateServiceEndPoint(orgId, projId);
            FileRequestDTO filePost = GetFileRequestDto(null, attachType, collId, attachId, overwriteToken);
            return PostAttachment(filePost, serviceLocation, serviceEndPoint, bccSubDir, description, myLog);
        }

        /// <summary>
        /// Same body shape as an update but posted to the job route built from attachId; the
        /// sub-directory is passed as an empty string, so FolderPath is never set here.
        /// </summary>
        public IFileRequestDTO GetJobAttachment(string serviceLocation, int orgId, int projId, string attachId, string attachType, string description, string collId, string overwriteToken, TextWriter myLog)
        {
            string serviceEndPoint = TalmeRaEndPoints.GetJobServiceEndPoint(orgId, projId, attachId);
            FileRequestDTO filePost = GetFileRequestDto(null, attachType, collId, attachId, overwriteToken);
            return PostAttachment(filePost, serviceLocation, serviceEndPoint, string.Empty, description, myLog);
        }

        /// <summary>
        /// Builds the route and hands back the private iterator directly, so no request is made
        /// until the caller enumerates the result.
        /// </summary>
        public IEnumerable<IFileRequestDTO> GetMaterialListAttachments(string serviceLocation, int locationId, int projectId)
        {
            string serviceEndPoint = TalmeRaEndPoints.GetMaterialListAttachmentEndPoint(locationId, projectId);
            return GetMaterialListAttachments(serviceLocation, serviceEndPoint);
        }

        /// <summary>
        /// Unlike the other readers it skips the reachability probe and calls the Get overload that
        /// takes no log writer; a null reply or null ReturnObject yields nothing.
        /// </summary>
        private IEnumerable<IFileRequestDTO> GetMaterialListAttachments(string serviceLocation, string serviceEndPoint)
        {
            ConnectClient bccConnectClient = new ConnectClient(serviceLocation);
            if (AcquireAuthentication(out AuthenticationResult authenticationResult))
            {
                var attachmentResponse = bccConnectClient.Get<FileRequestResponse>(serviceEndPoint, authenticationResult.AccessToken);
                if (attachmentResponse?.ReturnObject != null)
                {
                    foreach (var returnObject in attachmentResponse.ReturnObject)
                    {
                        yield return returnObject;
                    }
                }
            }
        }

        /// <summary>
        /// Shared by the three attachment posts; description is passed to Post as its final
        /// argument. Returns the first element of the reply, or null after any failed step.
        /// </summary>
        private IFileRequestDTO PostAttachment(FileRequestDTO filePost, string serviceLocation, string serviceEndPoint, string bccSubDir, string description, TextWriter myLog)
        {
            if (IsTalmeRaAvailable(serviceLocation))
            {
                ConnectClient bccConnectClient = new ConnectClient(serviceLocation);
                if (AcquireAuthentication(out AuthenticationResult authenticationResult))
                {
                    // For a null bccSubDir the lifted comparison is false, so FolderPath keeps its
                    // default. Otherwise the first three characters are dropped: "abcDrawings"
                    // gives "Project Attachments\Drawings", while a value of exactly three
                    // characters is skipped.
                    if (bccSubDir?.Length > 3)
                    {
                        filePost.FolderPath = "Project Attachments\\" + bccSubDir.Substring(3);
                    }
                    var attachmentResponse = bccConnectClient.Post<FileRequestResponse>(serviceEndPoint, authenticationResult.AccessToken, filePost, myLog, description);
                    if (attachmentResponse?.ReturnObject != null && attachmentResponse.ReturnObject.Any())
                    {
                        return attachmentResponse.ReturnObject.First();
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Sets only the properties whose arguments are neither null nor empty, so an argument of
        /// "" leaves its property at the DTO's default exactly as null does.
        /// </summary>
        private FileRequestDTO GetFileRequestDto(string fileName, string attachType, string collId, string attachId, string overwriteToken)
        {
            FileRequestDTO fileRequestDto = new FileRequestDTO();
            if (!string.IsNullOrEmpty(fileName)) fileRequestDto.FileName = fileName;
            if (!string.IsNullOrEmpty(attachType)) fileRequestDto.AttachmentType = attachType;
            if (!string.IsNullOrEmpty(collId)) fileRequestDto.CollisionId = collId;
            if (!string.IsNullOrEmpty(attachId)) fileRequestDto.AttachmentId = attachId;
            if (!string.IsNullOrEmpty(overwriteToken)) fileRequestDto.OverwriteToken = overwriteToken;
            return fileRequestDto;
        }

        /// <summary>
        /// Uploads the local file at path prodName to the bucket and key in data.FileAccessDto,
        /// signing with the session key id, secret and token carried there, then posts request to
        /// serviceEndPoint to confirm. An upload exception propagates and skips the confirmation;
        /// otherwise the first confirmation object, or null, is returned.
        /// </summary>
        public IConfirmResponseDTO DoUpload(string serviceLocation, string serviceEndPoint, IFileRequestDTO data, string prodName, string description, TextWriter myLog, IConfirmRequestDTO request)
        {
            IConfirmResponseDTO confirmation = null;
            // TalmeRaHelper.MapRegionEndPoint sets the region here and in InitiateUpload, so both
            // upload paths reach the same region for a given data object.
            using (AmazonS3Client s3Client = new AmazonS3Client(new SessionAWSCredentials(data.FileAccessDto.AccessKeyId, data.FileAccessDto.SecretAccessKey, data.FileAccessDto.Token), TalmeRaHelper.MapRegionEndPoint))
            {
                // TransferUtility wraps the S3 client; its three-string Upload reads the file from
                // disk and blocks until the transfer ends.
                TransferUtility fileUpload = new TransferUtility(s3Client);
                // specify overload so of this well-defined API we match a sub-class of the overload
#pragma warning disable UR1121 // Invoking an ambiguously defined API. Description: The invocation could be bound to multiple overloads at runtime.
                fileUpload.Upload(prodName, data.FileAccessDto.Bucket, data.FileAccessDto.Key);
#pragma warning restore UR1121 // Invoking an ambiguously defined API. Description: The invocation could be bound to multiple overloads at runtime.

                // Runs only after Upload has returned, and still inside the using block, so the
                // service is told about the file once it is fully stored.
                confirmation = GetUploadConfirmation(serviceLocation, serviceEndPoint, description, myLog, request);

                // TransferUtility is disposed here by hand; the S3 client is disposed by the using
                // statement immediately after.
                fileUpload.Dispose();
            }
            return confirmation;
        }
        /// <summary>
        /// Upload only, with no confirmation step. Credentials come from FileAccessDto while bucket
        /// and key come from FileAccess, reached by casting data to FileRequestDTO; any other
        /// implementation throws InvalidCastException.
        /// </summary>
        public void InitiateUpload(IFileRequestDTO data, string prodName)
        {
            using (AmazonS3Client s3Client = new AmazonS3Client(new SessionAWSCredentials(data.FileAccessDto.AccessKeyId, data.FileAccessDto.SecretAccessKey, data.FileAccessDto.Token), TalmeRaHelper.MapRegionEndPoint))
            {
                TransferUtility fileUpload = new TransferUtility(s3Client);
                // The bare throw rethrows the same exception with its stack trace, and the using
                // block still disposes the S3 client on the way out.
                try
                {
                    fileUpload.Upload(prodName, ((FileRequestDTO)data).FileAccess.Bucket, ((FileRequestDTO)data).FileAccess.Key);
                }
                catch
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// request must be a ConfirmRequestDTO or the cast throws InvalidCastException. Returns the
        /// first confirmation, or null when the service is unreachable, sign-in fails or the reply
        /// is empty.
        /// </summary>
        private IConfirmResponseDTO GetUploadConfirmation(string serviceLocation, string serviceEndPoint, string description, TextWriter myLog, IConfirmRequestDTO request)
        {
            if (IsTalmeRaAvailable(serviceLocation))
            {
                ConnectClient bccConnectClient = new ConnectClient(serviceLocation);
                if (AcquireAuthentication(out AuthenticationResult authenticationResult))
                {
                    // description goes in as Post's last argument, in the same position the
                    // attachment posts use.
                    var confirmResponse = bccConnectClient.Post<ConfirmResponse>(serviceEndPoint, authenticationResult.AccessToken, (ConfirmRequestDTO)request, myLog, description);
                    if (confirmResponse?.ReturnObject != null && confirmResponse.ReturnObject.Any())
                    {
                        return confirmResponse.ReturnObject.First();
                    }
                }
            }
            return null;
        }

        #endregion

        #region TalmeRa Builders

        /// <summary>
        /// Lazy like the other list methods; the route comes from locationId alone, and a null
        /// reply yields an empty sequence.
        /// </summary>
        public IEnumerable<IBuilderDTO> ListBuilders(int locationId, string serviceLocation, TextWriter myLog)
        {
            if (IsTalmeRaAvailable(serviceLocation))
            {
                ConnectClient bccConnectClient = new ConnectClient(serviceLocation);
                string serviceEndpoint = TalmeRaEndPoints.GetBuilderEndPoint(locationId);
                if (AcquireAuthentication(out AuthenticationResult authenticationResult))
                {
                    var buildersReponse = bccConnectClient.Get<BuildersResponse>(serviceEndpoint, authenticationResult.AccessToken, myLog);
                    if (buildersReponse is null) yield break;
                    foreach (BuilderDTO data in buildersReponse.ReturnObject)
                    {
                        yield return data;
                    }
                }
                yield break;
            }

            yield break;
        }

        /// <summary>
        /// Not an iterator: the request runs at call time and the whole ReturnObject collection is
        /// returned, which may be null. The route uses builderData.OwningOrganizationId.
        /// </summary>
        public IEnumerable<IBuilderDTO> PostBuilder(string serviceLocation, IBuilderDTO builderData, TextWriter myLog)
        {
            if (IsTalmeRaAvailable(serviceLocation))
            {
                // The caller's builder is converted to the wire type before the client is created,
                // so conversion runs even if sign-in later fails.
                BuilderDTO builder = TalmeRaDTOConversionHelper.ConvertBuilder(builderData);
                ConnectClient bccConnectClient = new ConnectClient(serviceLocation);
                string serviceEndpoint = TalmeRaEndPoints.GetBuilderEndPoint(builderData.OwningOrganizationId);
                if (AcquireAuthentication(out AuthenticationResult authenticationResult))
                {
                    var buildersReponse = bccConnectClient.Post<BuildersResponse>(serviceEndpoint, authenticationResult.AccessToken, builder, myLog);
                    return buildersReponse?.ReturnObject;
                }
            }
            return null;
        }

        /// <summary>
        /// Uses the same route helper as ListBuilders with builderId added; returns the first
        /// builder in the reply, or null.
        /// </summary>
        public IBuilderDTO GetBuilder(string serviceLocation, int locationId, int builderId, TextWriter myLog)
        {
            if (IsTalmeRaAvailable(serviceLocation))
            {
                ConnectClient bccConnectClient = new ConnectClient(serviceLocation);
                string serviceEndpoint = TalmeRaEndPoints.GetBuilderEndPoint(locationId, builderId);
                if (AcquireAuthentication(out AuthenticationResult authenticationResult))
                {
                    var buildersReponse = bccConnectClient.Get<BuildersResponse>(serviceEndpoint, authenticationResult.AccessToken, myLog);
                    var buildersReturnObject = buildersReponse?.ReturnObject != null && buildersReponse.ReturnObject.Any() ? buildersReponse.ReturnObject.First() : null;
                    if(buildersReturnObject != null)
                    {
                        return buildersReturnObject;
                    }
                }
            }
            return null;
        }

        #endregion

        #region TalmeRa Dealers

        /// <summary>
        /// Lazy list of dealers for one location; a null reply ends the sequence at once.
        /// </summary>
        public IEnumerable<IDealerDTO> ListDealers(int locationId, string serviceLocation, TextWriter myLog)
        {
            if (IsTalmeRaAvailable(serviceLocation))
            {
                ConnectClient bccConnectClient = new ConnectClient(serviceLocation);
                string serviceEndpoint = TalmeRaEndPoints.GetDealersEndPoint(locationId);
                if (AcquireAuthentication(out AuthenticationResult authenticationResult))
                {
                    DealersResponse dealersResponse = bccConnectClient.Get<DealersResponse>(serviceEndpoint, authenticationResult.AccessToken, myLog);
                    if (dealersResponse is null) yield break;
                    foreach (DealerDTO data in dealersResponse.ReturnObject)
                    {
                        yield return data;
                    }
                }
                yield break;
            }

            yield break;
        }

        #endregion

        #region TalmeRa Design Service Tickets

        /// <summary>
        /// Skips every ticket whose DisplayId is null or empty; a reply holding DisplayIds "A1", ""
        /// and null yields only the first ticket.
        /// </summary>
        public IEnumerable<ITempDesignServiceTicketDTO> ListUnusedDesignServiceTickets(int locationId, int projectId, string serviceLocation, TextWriter myLog)
        {
            if (IsTalmeRaAvailable(serviceLocation))
            {
                ConnectClient bccConnectClient = new ConnectClient(serviceLocation);
                string serviceEndpoint = TalmeRaEndPoints.GetUnusedDesignServiceTicketEndpoint(locationId, projectId);
                if (AcquireAuthentication(out AuthenticationResult authenticationResult))
                {
                    TempDesignServiceTicketsResponse designServiceTicketsResponse = bccConnectClient.Get<TempDesignServiceTicketsResponse>(serviceEndpoint, authenticationResult.AccessToken, myLog);
                    if (designServiceTicketsResponse is null) yield break;
                    foreach (TempDesignServiceTicketDTO data in designServiceTicketsResponse.ReturnObject)
                    {
                        if (string.IsNullOrEmpty(data.DisplayId) == false)
                        {
                            yield return data;
                        }
                    }
                }
                yield break;
            }

            yield break;
        }

        /// <summary>
        /// Returns the first ticket of the reply, or null when the service is unreachable, sign-in
        /// fails or nothing came back.
        /// </summary>
        public IDesignServiceTicketDTO GetDesignServiceTicket(int locationId, int designServiceTicketId, string serviceLocation, TextWriter myLog)
        {
            if (IsTalmeRaAvailable(serviceLocation))
            {
                ConnectClient bccConnectClient = new ConnectClient(serviceLocation);
                string serviceEndPoint = TalmeRaEndPoints.GetDesignServiceTicketEndPoint(locationId, designServiceTicketId);
                if (AcquireAuthentication(out AuthenticationResult authenticationResult))
                {
                    var tiketResponse = bccConnectClient.Get<DesignServiceTicketsResponse>(serviceEndPoint, authenticationResult.AccessToken, myLog);
                    if (tiketResponse?.ReturnObject != null && tiketResponse.ReturnObject.Any())
                    {
                        return tiketResponse.ReturnObject.First();
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Converts the caller's ticket with the private GetDesignServiceTicket before posting, and
        /// returns the service's first ticket rather than the object passed in.
        /// </summary>
        public IDesignServiceTicketDTO PostDesignServiceTicket(IDesignServiceTicketDTO dstData, string serviceLocation, TextWriter myLog)
        {
            if (IsTalmeRaAvailable(serviceLocation))
            {
                DesignServiceTicketDTO dstDto = GetDesignServiceTicket(dstData);

                ConnectClient bccConnectClient = new ConnectClient(serviceLocation);
                // The create route takes the converted OwningOrganizationId, which the conversion
                // copies straight across from dstData.
                string serviceEndPoint = TalmeRaEndPoints.GetCreateDesignServiceTicketEndpoint(dstDto.OwningOrganizationId);
                if (AcquireAuthentication(out AuthenticationResult authenticationResult))
                {
                    var tiketsResponse = bccConnectClient.Post<DesignServiceTicketsResponse>(serviceEndPoint, authenticationResult.AccessToken, dstDto, myLog);
                    if (tiketsResponse?.ReturnObject != null && tiketsResponse.ReturnObject.Any())
                    {
                        return tiketsResponse.ReturnObject.First();
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Posts the converted ticket to the per-ticket route and returns that converted object.
        /// Only RequestedFinishPeriod is copied back from the reply's first ticket; on failed
        /// sign-in or an empty reply the converted ticket is returned unchanged, and null comes
        /// back only when the service is unreachable.
        /// </summary>
        public IDesignServiceTicketDTO PostDesignServiceTicketAdditionalPropsUpdate(int locationId, int designServiceTicketId, IDesignServiceTicketDTO dstData, string serviceLocation, TextWriter myLog)
        {
            if (IsTalmeRaAvailable(serviceLocation))
            {
                DesignServiceTicketDTO dstDto = GetDesignServiceTicket(dstData);

                ConnectClient bccConnectClient = new ConnectClient(serviceLocation);
                string serviceEndPoint = TalmeRaEndPoints.GetDesignServiceTicketEndPoint(locationId, designServiceTicketId);
                if (AcquireAuthentication(out AuthenticationResult authenticationResult))
                {
                    // not interested in return, except grab RequestedFinishPeriod
                    var tiketsResponse = bccConnectClient.Post<DesignServiceTicketsResponse>(serviceEndPoint, authenticationResult.AccessToken, dstDto, myLog);
                    // Stays null when the reply is null or empty, which leaves the
                    // RequestedFinishPeriod sent in the request in place.
                    DesignServiceTicketDTO dstReturnObject = null;
                    if (tiketsResponse?.ReturnObject != null && tiketsResponse.ReturnObject.Any())
                    {
                        dstReturnObject = tiketsResponse.ReturnObject.First();
                    }
                    if (dstReturnObject != null)
                    {
                        dstDto.RequestedFinishPeriod = dstReturnObject.RequestedFinishPeriod;
                    }
                }

                // return the original dst DTO that the add on knows about
                return dstDto;
            }
            return null;
        }

        /// <summary>
        /// Builds the wire DTO from the caller's ticket. Null strings become empty strings,
        /// ProjectId and TicketId become text, and ActualFinish is run through
        /// TalmeRaHelper.ParseDate.
        /// </summary>
        private DesignServiceTicketDTO GetDesignServiceTicket(IDesignServiceTicketDTO dstData)
        {
            return new DesignServiceTicketDTO
            {
                OwningOrganizationId = dstData.OwningOrganizationId,
                BuilderId = dstData.BuilderId,
                ProjectId = dstData.ProjectId.ToString(),
                TicketId = dstData.TicketId.ToString(),
                DisplayId = dstData.DisplayId != null ? dstData.DisplayId : string.Empty,
                ServiceRequest = dstData.ServiceRequest != null ? dstData.ServiceRequest : string.Empty,
                DesignStatus = dstData.DesignStatus != null ? dstData.DesignStatus : string.Empty,
                DesignerName = dstData.DesignerName != null ? dstData.DesignerName : string.Empty,
                RequestedFinish = dstData.RequestedFinish,
                RequestedFinishPeriod = dstData.RequestedFinishPeriod,
                ActualFinish = dstData.ActualFinish != null ? TalmeRaHelper.ParseDate(dstData.ActualFinish, true) : string.Empty,
                Notes = dstData.Notes != null ? dstData.Notes : string.Empty,
                TicketPriority = dstData.TicketPriority != null ? dstData.TicketPriority : string.Empty,
                ActualDesignHours = dstData.ActualDesignHours != null ? dstData.ActualDesignHours : string.Empty,
                ActualSquareFootage = dstData.ActualSquareFootage.ToString() != null ? dstData.ActualSquareFootage.ToString() : string.Empty,
            };
        }

        #endregion

        #region TalmeRa Locations

        /// <summary>
        /// Lazy; yields only locations with OrganizationUpgraded set, so a reply of five locations
        /// with two upgraded gives a two-item sequence.
        /// </summary>
        public IEnumerable<ILocationDTO> ListLocations(string serviceLocation, TextWriter myLog)
        {
            if (IsTalmeRaAvailable(serviceLocation))
            {
                ConnectClient bccConnectClient = new ConnectClient(serviceLocation);
                string serviceEndPoint = TalmeRaEndPoints.GetLocationEndPoint();
                if (AcquireAuthentication(out AuthenticationResult authenticationResult))
                {
                    LocationsResponse locationResponse = bccConnectClient.Get<LocationsResponse>(serviceEndPoint, authenticationResult.AccessToken, myLog);
                    if (locationResponse is null) yield break;
                    foreach (LocationDTO data in locationResponse.ReturnObject)
                    {
                        if (data.OrganizationUpgraded) // old location that haven't been upgraded should not be listed. (those with less features than prior releases). 
                            yield return data;
                    }
                }
                yield break;
            }

            yield break;
        }

        /// <summary>
        /// The route is built from the user name and projectID, and every returned location is
        /// yielded, with no OrganizationUpgraded filter.
        /// </summary>
        public IEnumerable<ILocationDTO> ListOwningLocations(int projectID, string user, string serviceLocation, TextWriter myLog)
        {
            if (IsTalmeRaAvailable(serviceLocation))
            {
                ConnectClient bccConnectClient = new ConnectClient(serviceLocation);
                string serviceEndPoint = TalmeRaEndPoints.GetValidOrgsForUserAndProjectEndPoint(user, projectID);


                if (AcquireAuthentication(out AuthenticationResult authenticationResult))
                {
                    LocationsResponse locationResponse = bccConnectClient.Get<LocationsResponse>(serviceEndPoint, authenticationResult.AccessToken, myLog);
                    if (locationResponse is null) yield break;
                    foreach (ILocationDTO data in locationResponse.ReturnObject)
                    {
                        yield return data;
                    }
                }
                yield break;
            }

            yield break;
        }




        /// <summary>
        /// Targets a single location's route but still returns a sequence, yielding whatever the
        /// reply holds: one, several or none.
        /// </summary>
        public IEnumerable<ILocationDTO> GetLocation(int locationId, string serviceLocation, TextWriter myLog)
        {
            if (IsTalmeRaAvailable(serviceLocation))
            {
                ConnectClient bccConnectClient = new ConnectClient(serviceLocation);
                string serviceEndPoint = TalmeRaEndPoints.GetLocationEndPoint(locationId);
                if (AcquireAuthentication(out AuthenticationResult authenticationResult))
                {
                    var locationResponse = bccConnectClient.Get<LocationsResponse>(serviceEndPoint, authenticationResult.AccessToken, myLog);
                    if (locationResponse?.ReturnObject != null)
                    {
                        foreach (ILocationDTO data in locationResponse.ReturnObject)
                        {
                            yield return data;
                        }
                    }
                }
                yield break;
            }

            yield break;
        }

        #endregion

        #region TalmeRa Projects

        /// <summary>
        /// Lazy list of one builder's projects at a location; a null reply or null ReturnObject
        /// yields nothing.
        /// </summary>
        public IEnumerable<IProjectDTO> ListProjects(int locationId, int builderId, string serviceLocation, TextWriter myLog)
        {
            if (IsTalmeRaAvailable(serviceLocation))
            {
                ConnectClient bccConnectClient = new ConnectClient(serviceLocation);
                string serviceEndpoint = TalmeRaEndPoints.GetProjectsForBuilderEndPoint(locationId, builderId);
                if (AcquireAuthentication(out AuthenticationResult authenticationResult))
                {
                    ProjectsResponse projectsResponse = bccConnectClient.Get<ProjectsResponse>(serviceEndpoint, authenticationResult.AccessToken, myLog);
                    if (projectsResponse?.ReturnObject != null)
                    {
                        foreach (ProjectDTO data in projectsResponse.ReturnObject)
                        {
                            yield return data;
                        }
                    }
                }
                yield break;
            }

            yield break;
        }

        /// <summary>
        /// Same pattern as ListProjects, but the client gets a longer Timeout for this request;
        /// because the client is new, the change touches no other call.
        /// </summary>
        public IEnumerable<IProjectDTO> ListAllProjects(int locationId, string serviceLocation, bool includeInactive, TextWriter myLog)
        {
            if (IsTalmeRaAvailable(serviceLocation))
            {
                ConnectClient bccConnectClient = new ConnectClient(serviceLocation);

                // Keeps the client's starting Timeout so it can be written back afterwards.
                int tempTimeout = bccConnectClient.Timeout;

                // Set before the request so the single GET below runs with the longer limit.
                bccConnectClient.Timeout = 200000;
                string serviceEndpoint = TalmeRaEndPoints.GetAllProjectsEndPoint(locationId, includeInactive);
                if (AcquireAuthentication(out AuthenticationResult authenticationResult))
                {
                    ProjectsResponse projectsResponse = bccConnectClient.Get<ProjectsResponse>(serviceEndpoint, authenticationResult.AccessToken, myLog);
                    if (projectsResponse?.ReturnObject != null)
                    {
                        foreach (ProjectDTO data in projectsResponse.ReturnObject)
                        {
                            yield return data;
                        }
                    }
                }
                // Reached only once the caller has enumerated past the last project, because the
                // yield loop must finish first.
                bccConnectClient.Timeout = tempTimeout;
            }

            yield break;
        }

        /// <summary>
        /// Lazy list of projects tied to one dealer at a location; a null reply or null
        /// ReturnObject yields nothing.
        /// </summary>
        public IEnumerable<IProjectDTO> ListProjectsForDealer(int locationId, int dealerId, string serviceLocation, TextWriter myLog)
        {
            if (IsTalmeRaAvailable(serviceLocation))
            {
                ConnectClient bccConnectClient = new ConnectClient(serviceLocation);
                string serviceEndpoint = TalmeRaEndPoints.GetProjectsForDealerEndPoint(locationId, dealerId);
                if (AcquireAuthentication(out AuthenticationResult authenticationResult))
                {
                    ProjectsResponse projectsResponse = bccConnectClient.Get<ProjectsResponse>(serviceEndpoint, authenticationResult.AccessToken, myLog);
                    if (projectsResponse?.ReturnObject != null)
                    {
                        foreach (ProjectDTO data in projectsResponse.ReturnObject)
                        {
                            yield return data;
                        }
                    }
                }
                yield break;
            }

            yield break;
        }

        /// <summary>
        /// Returns the first project in the reply, or null on any failed step.
        /// </summary>
        public IProjectDTO GetProject(int locationId, int projectId, string serviceLocation, TextWriter myLog)
        {
            if (IsTalmeRaAvailable(serviceLocation))
            {
                ConnectClient bccConnectClient = new ConnectClient(serviceLocation);
                string serviceEndPoint = TalmeRaEndPoints.GetProjectEndPoint(locationId, projectId);
                if (AcquireAuthentication(out AuthenticationResult authenticationResult))
                {
                    var projectsResponse = bccConnectClient.Get<ProjectsResponse>(serviceEndPoint, authenticationResult.AccessToken, myLog);
                    if (projectsResponse?.ReturnObject != null && projectsResponse.ReturnObject.Any())
                    {
                        return projectsResponse.ReturnObject.First();
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Converts first, then takes the create route from the converted OwningOrganizationId;
        /// returns the service's first project, or null.
        /// </summary>
        public IProjectDTO PostProject(string serviceLocation, IProjectDTO projectData, TextWriter myLog)
        {
            if (IsTalmeRaAvailable(serviceLocation))
            {
                ProjectDTO project = TalmeRaDTOConversionHelper.ConvertProject(projectData);
                ConnectClient bccConnectClient = new ConnectClient(serviceLocation);
                string serviceEndPoint = TalmeRaEndPoints.GetCreateProjectEndPoint(project.OwningOrganizationId);
                if (AcquireAuthentication(out AuthenticationResult authenticationResult))
                {
                    var projectsResponse = bccConnectClient.Post<ProjectsResponse>(serviceEndPoint, authenticationResult.AccessToken, project, myLog);
                    if (projectsResponse?.ReturnObject != null && projectsResponse.ReturnObject.Any())
                    {
                        return projectsResponse.ReturnObject.First();
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Builds a ProjectDTO locally with no network call; the address text is converted only
        /// when non-empty, so Address keeps its default for null or "".
        /// </summary>
        public IProjectDTO CreateProject(string projName, string address, int orgId)
        {
            ProjectDTO project = new ProjectDTO();
            project.Name = projName;
            project.OwningOrganizationId = orgId;
            if (!string.IsNullOrEmpty(address))
            {
                project.Address = TalmeRaDTOConversionHelper.ConvertAddress(address);
            }
            return project;
        }

        /// <summary>
        /// The reply is a list of wrappers, each with its own ReturnObject; these are flattened in
        /// order, skipping null wrappers and null inner lists. Wrappers holding 2 and 3 statuses
        /// yield 5.
        /// </summary>
        public IEnumerable<IProjectSalesStatusDTO> ListProjectSalesStatus(string serviceLocation, TextWriter myLog)
        {
            if (IsTalmeRaAvailable(serviceLocation))
            {
                ConnectClient bccConnectClient = new ConnectClient(serviceLocation);
                string serviceEndPoint = TalmeRaEndPoints.GetProjectSalesStatusEndpoint();
                if (AcquireAuthentication(out AuthenticationResult authenticationResult))
                {
                    List<ProjectSalesStatusResponse> projectListResultResponse = bccConnectClient.Get<List<ProjectSalesStatusResponse>>(serviceEndPoint, authenticationResult.AccessToken, myLog);
                    if (projectListResultResponse != null)
                        foreach (ProjectSalesStatusResponse responseUnit in projectListResultResponse)
                        {
                            if (responseUnit?.ReturnObject != null)
                            {
                                foreach (ProjectSalesStatusDTO returnObject in responseUnit.ReturnObject)
                                {
                                    yield return returnObject;
                                }
                            }
                        }
                }
                yield break;
            }

            yield break;
        }

        /// <summary>
        /// Posts newProjectStatus as the body to the route for locationId and projectId. Returns
        /// the reply's success flag, and false when the service is unreachable, sign-in fails or no
        /// reply arrives.
        /// </summary>
        public bool PostProjectStatus(int locationId, int builderId, int projectId, string newProjectStatus, string serviceLocation, TextWriter myLog)
        {
            bool success = false;
            if (IsTalmeRaAvailable(serviceLocation))
            {
                ConnectClient bccConnectClient = new ConnectClient(serviceLocation);
                string serviceEndPoint = TalmeRaEndPoints.GetProjectStatusEndPoint(locationId, projectId);
                if (AcquireAuthentication(out AuthenticationResult authenticationResult))
                {
                    var response = bccConnectClient.Post<PostResult>(serviceEndPoint, authenticationResult.AccessToken, newProjectStatus, myLog);
                    if (response != null)
                    {
                        success = response.success;
                    }
                }
            }
            return success;
        }

        #endregion

        #region User Methods

        /// <summary>
        /// Reads the cached user when one is held; otherwise it starts the lookup with a null log
        /// writer.
        /// </summary>
        public int GetCurrentOwningOrganizationId(string serviceLocation)
        {
            CurrentUserResponse currentUser = GetCurrentUser(serviceLocation, null);
            if (currentUser?.DefaultOrganization != null)
            {
                return currentUser.DefaultOrganization.OrganizationId;
            }
            // -1 stands for no user or no default organisation found, and callers must test for it
            // before using the value as an id.
            return -1;
        }

        /// <summary>
        /// Fetches once and keeps the first user of the reply in _currentUser; later calls get that
        /// cached user even for a different serviceLocation. With no result the cache stays null
        /// and the next call goes to the network again.
        /// </summary>
        private CurrentUserResponse GetCurrentUser(string serviceLocation, TextWriter myLog)
        {
            if (_currentUser == null)
            {
                List<CurrentUserResponse> users = null;
                if (IsTalmeRaAvailable(serviceLocation))
                {
                    string serviceEndPoint = TalmeRaEndPoints.CurrentUserEndPoint;
                    ConnectClient bccConnectClient = new ConnectClient(serviceLocation);
                    if (AcquireAuthentication(out AuthenticationResult authenticationResult))
                    {
                        // The user endpoint answers with a list; only its first entry is used
                        // below.
                        users = bccConnectClient.Get<List<CurrentUserResponse>>(serviceEndPoint, authenticationResult.AccessToken, myLog);
                    }
                }
                // FirstOrDefault gives null for an empty list, and the null-conditional gives null
                // when no list came back, so either case leaves the cache unset.
                _currentUser = users?.FirstOrDefault();
            }
            return _currentUser;
        }


        /// <summary>
        /// With no known user, success stays false and an empty string is returned; otherwise first
        /// and last names are joined by one space, so "A" and "B" give "A B", and a null first name
        /// gives " B".
        /// </summary>
        public string GetCurrentUserName(string serviceLocation, TextWriter myLog, out bool success)
        {
            success = false;
            CurrentUserResponse currentUser = GetCurrentUser(serviceLocation, myLog);
            if (currentUser is null) return string.Empty;
            success = true;
            return currentUser.FirstName + " " + currentUser.LastName;
        }

        /// <summary>
        /// Returns the default organization's Name, or an empty string when there is no user or the
        /// user has no default organization.
        /// </summary>
        public string GetDefaultOrganization(string serviceLocation, TextWriter myLog)
        {
            string defaultOrg = string.Empty;
            CurrentUserResponse currentUser = GetCurrentUser(serviceLocation, myLog);
            if (currentUser?.DefaultOrganization != null)
            {
                defaultOrg = currentUser.DefaultOrganization.Name;
            }
            return defaultOrg;
        }

        #endregion

        #region Type Methods

        /// <summary>
        /// The caller supplies the whole endpoint, unlike the other methods. A list is always
        /// returned, empty on any failure; on success it is the reply's own ReturnObject list, not
        /// a copy.
        /// </summary>
        public IEnumerable<string> ListTypes(string serviceEndPoint, string serviceLocation, TextWriter myLog)
        {
            List<string> typeList = new List<string>();
            if (IsTalmeRaAvailable(serviceLocation))
            {
                ConnectClient bccConnectClient = new ConnectClient(serviceLocation);
                if (AcquireAuthentication(out AuthenticationResult authenticationResult))
                {
                    var typeResponse = bccConnectClient.Get<TypeReturnObject>(serviceEndPoint, authenticationResult.AccessToken, myLog);
                    if (typeResponse?.ReturnObject != null)
                    {
                        typeList = typeResponse.ReturnObject;
                    }
                }
            }
            return typeList;
        }

        #endregion

        #region StateProvince Methods

        /// <summary>
        /// The ref list acts as a cache and must not be null: if it already holds entries nothing
        /// is fetched and true is returned. An unreachable service clears it and returns false; a
        /// failed sign-in or null reply still returns true with the list unchanged.
        /// </summary>
        public bool ListStateProvince(ref List<string> stateProvinceList, int countryID, string serviceLocation, TextWriter myLog)
        {
            if (IsTalmeRaAvailable(serviceLocation))
            {
                // The cache test sits after the reachability probe, so an unreachable service
                // clears even a filled list.
                if (!stateProvinceList.Any())
                {
                    ConnectClient bccConnectClient = new ConnectClient(serviceLocation);
                    string serviceEndPoint = TalmeRaEndPoints.StateProvinceEndpoint;
                    if (AcquireAuthentication(out AuthenticationResult authenticationResult))
                    {
                        var typeResponse = bccConnectClient.Get<List<StateProvinceDTO>>(serviceEndPoint, authenticationResult.AccessToken, myLog);
                        if (typeResponse != null)
                        {
                            foreach (StateProvinceDTO item in typeResponse)
                            {
                                // Only codes for the requested country are appended; items for
                                // countries 1, 2 and 2 with countryID 2 add two codes.
                                if (item.CountryId == countryID)
                                {
                                    stateProvinceList.Add(item.Code);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                stateProvinceList.Clear();
                return false;
            }
            return true;
        }

        #endregion

        /// <summary>
        /// Posts the status text to the ticket's status route and counts it a success only when the
        /// first returned ticket's DesignStatus equals the text sent, with no change of case.
        /// </summary>
        public bool UpdateStatusAfterUpload(int org, int dst, string status, string serviceLocation, TextWriter myLog)
        {
            bool success = false;
            if (IsTalmeRaAvailable(serviceLocation))
            {
                ConnectClient bccConnectClient = new ConnectClient(serviceLocation);
                string serviceEndPoint = TalmeRaEndPoints.GetDesignServiceTicketStatusUpdateEndPoint(org, dst);
                if (AcquireAuthentication(out AuthenticationResult authenticationResult))
                {
                    var tiketsResponse = bccConnectClient.Post<DesignServiceTicketsResponse>(serviceEndPoint, authenticationResult.AccessToken, status, myLog);
                    DesignServiceTicketDTO dstReturnObject = null;
                    if (tiketsResponse?.ReturnObject != null && tiketsResponse.ReturnObject.Any())
                    {
                        dstReturnObject = tiketsResponse.ReturnObject.First();
                    }
                    if (dstReturnObject != null)
                    {
                        // string.Equals compares ordinally and is case-sensitive, so sending
                        // "Done" and getting "done" back gives false.
                        success = dstReturnObject.DesignStatus.Equals(status);
                    }
                }
            }
            return success;
        }
    }
}
