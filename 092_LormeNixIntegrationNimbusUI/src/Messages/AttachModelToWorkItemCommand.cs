/*
 * Handles the attach-model-to-work-item message by queuing its work on the UI thread through the
 * injected helper. The work checks that a job is open in the active portal, then passes the sales
 * item id and model file name to that portal's first NimbusManager. With no open job, it shows a
 * publish-failed error instead.
 */
using BelvoDex.Gateways.Designer.Client.UI.Messages;
using System.Linq;
using LormeNix.Integration.Nimbus.Manager;
using LormeNix.Integration.Nimbus.Resources;
using Daldaren.ServiceInterfaces;

namespace LormeNix.Integration.Nimbus.UI.Messages
{
    public class AttachModelToWorkItemCommand : AttachModelToWorkItemMessage
    {
        private readonly IMessageHelper _messageHelper;

        public AttachModelToWorkItemCommand(IMessageHelper messageHelper)
        {
            _messageHelper = messageHelper;
        }

        public override void Execute(AttachModelToWorkItemArgs messageData)
        {
            _messageHelper.QueueActionOnUIThread(() =>
                {
                    IJobPortalEx activeJobPortal = _messageHelper.ActiveJobPortal;
                    if (activeJobPortal?.Job == null)
                    {
                        _messageHelper.ShowErrorMessage(NimbusStrings.PUBLISH_FAILED_HEADER, NimbusStrings.PUBLISH_FAILED_NO_ACTIVE_JOB_ERROR);
                    }
                    else
                    {
                        var nimbusManager = activeJobPortal.Managers.OfType<NimbusManager>().FirstOrDefault();
                        // If the portal holds no NimbusManager, the call is skipped without any
                        // message.
                        nimbusManager?.AttachModelToWorkItem(messageData.SalesItemId, messageData.ModelFileName);
                    }
                }
            );
        }
    }
}
