/*
 * Handles the create-or-open-job message by downloading the referenced model file from the cloud
 * and opening it in the model reader. It reports progress for the download and the open steps. The
 * work runs as an async lambda queued on the UI thread, and progress is cleared at the end whether
 * or not a file was obtained.
 */
using System.Threading.Tasks;
using LormeNix.Integration.Nimbus.Manager;
using LormeNix.Integration.Nimbus.Resources;
using LormeNix.Integration.Nimbus.Utilities;
using BelvoDex.Gateways.Designer.Client.UI.Messages;

namespace LormeNix.Integration.Nimbus.UI.Messages
{
    public class CreateOrOpenJobCommand : CreateOrOpenJobMessage
    {
        private readonly IMessageHelper _messageHelper;
        private readonly ProgressHelper _progressHelper;

        public CreateOrOpenJobCommand(IMessageHelper messageHelper)
        {
            _messageHelper = messageHelper;
            // Built with 2, matching the two UpdateProgress calls in Execute: download, then open.
            _progressHelper = new ProgressHelper(2);
        }

        public override void Execute(CreateOrOpenJobMessageArgs messageData)
        {
            _messageHelper.QueueActionOnUIThread(async () =>
            {
                _progressHelper.UpdateProgress(NimbusStrings.NimbusProgress_DownloadModel);
                string modelFile = await DownloadModelFile(messageData.Reference, messageData.ModelFileName);
                // A null or empty path, as when GetModelFile returns no result, skips the open
                // step.
                if (!string.IsNullOrEmpty(modelFile))
                {
                    _progressHelper.UpdateProgress(NimbusStrings.NimbusProgress_OpenModel);
                    ModelFileReader.DisplayModel(modelFile);
                }

                _progressHelper.ClearProgress();
            });
        }

        /// <summary>
        /// Works the same way as MessageHelper.DownloadModelFile. It fetches with the third
        /// argument false and shows a warning naming the lock owner when the file is locked, but it
        /// still returns the path. The path is null only when no result came back.
        /// </summary>
        private async Task<string> DownloadModelFile(string reference, string modelFileName)
        {
            var cloudExporter = _messageHelper.GetCloudExporter();
            var result = await cloudExporter.GetModelFile(reference, modelFileName, false);
            if (result?.IsLocked == true)
            {
                _messageHelper.ShowErrorMessage(NimbusStrings.NimbusOpenJob_OpenFailed_Caption, NimbusStrings.NimbusOpenJob_ModelFileLocked, result.FileLock.LockOwnerName);
            }

            return result?.ModelFilePath;
        }
    }
}
