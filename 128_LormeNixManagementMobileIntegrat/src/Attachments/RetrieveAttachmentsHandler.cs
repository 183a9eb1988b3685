/*
 * Answers a request for an owner's attachment list. It calls the metadata API's GetAttachments,
 * keeps the items, the root folder path and an error string, and discards three further out
 * values. Any non-blank error is passed back in Errors.
 */
using System.Linq;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.ManagementApp.Interfaces.Attachments;
using LormeNix.ManagementApp.Interfaces.Metadata;
using LormeNix.ManagementApp.Interfaces.ObjectManagers;
using LormeNix.ManagementApp.Interfaces.SearchObjects;

using LormeNix.Management.MobileIntegration.DTO.Attachments;

namespace LormeNix.Management.MobileIntegration.Attachments
{
    public class RetrieveAttachmentsHandler : LormeNix.MessengerService.Client.BaseMessageHandler<GetAttachmentsMessage, GetAttachmentsResponse>
    {
        protected override GetAttachmentsResponse ProcessMessage(GetAttachmentsMessage query)
        {
            GetAttachmentsResponse response = new GetAttachmentsResponse();

            var api = ManagementApp.Interfaces.ManagementAPIFactory.Create<ManagementApp.Interfaces.Metadata.IManagementMetadataAPI>();

            //set the response
            string root, error;
            // The discards drop three out values that the response has no field for, and
            // ParentBOMDId is passed last to narrow the lookup.
            response.Attachments = api.GetAttachments(query.UserId, query.Owner, out root, out error, out _, out _, out _, query.ParentBOMDId).ToArray();
            // The root path is copied even when an error is reported.
            response.RootFolderPath = root;
            // Null, empty or whitespace-only text counts as no error and leaves Errors unset. Any
            // other text becomes a one-element array.
            if (!string.IsNullOrWhiteSpace(error))
            {
                response.Errors = new[] { error };
            }
            return response;
        }
    }
}
