/*
 * Handles an attach-model request by queuing work to the UI thread, which then checks for an
 * active job and passes the message's reference to the portal's first NimbusManager, or shows a
 * publish-failed error.
 */
using LormeNix.Integration.Nimbus.Manager;
using LormeNix.Integration.Nimbus.Resources;
using BelvoDex.Gateways.Designer.Client.UI.Messages;
using System.Linq;

namespace LormeNix.Integration.Nimbus.UI.Messages
{
    public class AttachModelToSalesItemCommand : AttachModelToSalesItemMessage
    {
        // Fields
        private readonly IMessageHelper _messageHelper;

        // Constructors
        public AttachModelToSalesItemCommand(IMessageHelper messageHelper)
        {
            _messageHelper = messageHelper;
        }

        // Methods
        public override void Execute(AttachModelToSalesItemArgs messageData)
        {
            // The portal and job are read inside the queued action, so they reflect state when it
            // runs, not when Execute was called.
            _messageHelper.QueueActionOnUIThread(() =>
            {
                var jobPortal = _messageHelper.ActiveJobPortal;
                // Covers both a missing portal and a portal with no job.
                if (jobPortal?.Job == null)
                {
                    _messageHelper.ShowErrorMessage(NimbusStrings.PUBLISH_FAILED_HEADER, NimbusStrings.PUBLISH_FAILED_NO_ACTIVE_JOB_ERROR);
                    return;
                }

                // With no NimbusManager present, the request is dropped without any message.
                var nimbusManager = jobPortal.Managers.OfType<NimbusManager>().FirstOrDefault();
                nimbusManager?.AttachModelToSalesItem(messageData.Reference);
            });
        }
    }
}
