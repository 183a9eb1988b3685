/*
 * Handles the import-attachment message. It fetches the attachment by id, downloads the model of
 * its sales item, and stores both in static fields of NimbusManager. The next step depends on the
 * open job. With no open job, the model is opened. When the open job's path matches the downloaded
 * model, the manager is asked to check for the import. Otherwise the stored import is cleared and
 * an error is shown. Progress is cleared on each return path.
 */
using LormeNix.Integration.Nimbus.Manager;
using LormeNix.Integration.Nimbus.Resources;
using Daldaren.ServiceInterfaces;
using LormeNix.Integration.Nimbus.Utilities;
using BelvoDex.Gateways.Designer.Client.UI.Messages;

namespace LormeNix.Integration.Nimbus.UI.Messages
{
    public class ImportAttachmentCommand : ImportAttachmentMessage
    {
        private readonly IMessageHelper _messageHelper;
        private readonly ProgressHelper _progressHelper;

        public ImportAttachmentCommand(IMessageHelper messageHelper)
        {
            _messageHelper = messageHelper;
            // Built with 3 because one pass makes at most three UpdateProgress calls: the
            // attachment, the model, then the open or import step.
            _progressHelper = new ProgressHelper(3);
        }

        public override void Execute(IdMessageArgs args)
        {
            _messageHelper.QueueActionOnUIThread(async () =>
            {
                var cloudExporter = _messageHelper.GetCloudExporter();

                _progressHelper.UpdateProgress(NimbusStrings.NimbusProgress_DownloadAttachment);
                var attachment = await cloudExporter.GetAttachment(args.Id, true);
                if (attachment == null)
                {
                    _progressHelper.ClearProgress();
                    return;
                }

                _progressHelper.UpdateProgress(NimbusStrings.NimbusProgress_DownloadModel);
                var modelPath = await _messageHelper.DownloadModelFile(attachment.SalesItemReference, null);
                if (string.IsNullOrWhiteSpace(modelPath))
                {
                    _progressHelper.ClearProgress();
                    return;
                }

                // These are set before branching. Only the mismatch branch below clears them, so
                // in the other two branches they stay set for whatever reads them next.
                NimbusManager.ImportAttachment = attachment;
                NimbusManager.ImportToModelPath = modelPath;

                IJobPortalEx activeJobPortal = _messageHelper.ActiveJobPortal;
                if (activeJobPortal?.Job == null)
                {
                    _progressHelper.UpdateProgress(NimbusStrings.NimbusProgress_OpenModel);
                    // handle when user import attachment from optics home screen by launching software first then opening the model
                    ModelFileReader.DisplayModel(modelPath);
                }
                else if (string.Compare(activeJobPortal.Job.FullPath, modelPath, true) == 0)
                {
                    // The comparison ignores case, so paths that differ only in letter case count
                    // as the same job.
                    _progressHelper.UpdateProgress(NimbusStrings.NimbusProgress_OpenAttachment);
                    // handle when user import attachment from job screen
                    _messageHelper.GetNimbusManager(activeJobPortal)?.CheckForImport();
                }
                else
                {
                    _messageHelper.ShowErrorMessage(NimbusStrings.NimbusImport_ImportFailed_Caption, NimbusStrings.NimbusImport_CannotImportToDifferentProject);
                    NimbusManager.ImportAttachment = null;
                    NimbusManager.ImportToModelPath = null;
                }

                _progressHelper.ClearProgress();
            });
        }
    }
}
