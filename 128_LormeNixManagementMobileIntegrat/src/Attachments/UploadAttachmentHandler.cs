/*
 * Stores the message's bytes at the given path for an owner through the metadata API, and reports
 * the boolean outcome.
 */
using LormeNix.Management.MobileIntegration.DTO.Attachments;

namespace LormeNix.Management.MobileIntegration.Attachments
{
    public class UploadAttachmentHandler : LormeNix.MessengerService.Client.BaseMessageHandler<UploadAttachmentMessage, UploadAttachmentResponse>
    {
        protected override UploadAttachmentResponse ProcessMessage(UploadAttachmentMessage query)
        {
            UploadAttachmentResponse response = new UploadAttachmentResponse();

            var api = ManagementApp.Interfaces.ManagementAPIFactory.Create<ManagementApp.Interfaces.Metadata.IManagementMetadataAPI>();

            //set the response
            response.Success = api.UploadAttachment(query.UserId, query.Owner, query.Path, query.Content);

            // Success mirrors UploadAttachment's return value, and Errors stays unset, so a false
            // result comes back without a reason.
            return response;
        }
    }
}
