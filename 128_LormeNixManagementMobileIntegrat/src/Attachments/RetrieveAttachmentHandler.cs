/*
 * Answers a single-attachment request with that file's bytes. It creates a metadata API through
 * the factory, passes the message's user id, owner and path to GetAttachment, and copies the
 * returned sequence into the response's Content array.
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
    public class RetrieveAttachmentHandler : LormeNix.MessengerService.Client.BaseMessageHandler<GetAttachmentMessage, GetAttachmentResponse>
    {
        protected override GetAttachmentResponse ProcessMessage(GetAttachmentMessage query)
        {
            GetAttachmentResponse response = new GetAttachmentResponse();

            // A new API instance is created for every message, so nothing is shared between calls.
            var api = ManagementApp.Interfaces.ManagementAPIFactory.Create<ManagementApp.Interfaces.Metadata.IManagementMetadataAPI>();

            //set the response
            response.Content = api.GetAttachment(query.UserId, query.Owner, query.Path).ToArray();

            // Errors is never filled here, so any failure from the API call leaves ProcessMessage
            // as an exception.
            return response;
        }
    }
}
