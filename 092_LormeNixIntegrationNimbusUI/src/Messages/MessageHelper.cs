/*
 * Defines the services the message commands depend on and implements them on top of
 * NimbusCloudControl. The services are: the active job portal, error dialogs, queuing work on the
 * control's UI thread, creating cloud exporters from the control's settings, downloading model
 * files and finding a portal's NimbusManager. Commands take the interface rather than the class,
 * so they can be given another implementation.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using LormeNix.Integration.Nimbus.Manager;
using LormeNix.Integration.Nimbus.Resources;
using LormeNix.Integration.Nimbus.UI.WebBrowser;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;

namespace LormeNix.Integration.Nimbus.UI.Messages
{
    public interface IMessageHelper
    {
        IJobPortalEx ActiveJobPortal { get; }
        void ShowErrorMessage(NimbusStrings caption, NimbusStrings message, params string[] messageArgs);
        void QueueActionOnUIThread(Action action);
        Task<string> DownloadModelFile(string reference, string modelFileName);
        NimbusManager GetNimbusManager(IJobPortalEx jobPortal);
        ICloudExporter GetCloudExporter();
    }

    internal class MessageHelper : IMessageHelper
    {
        private readonly NimbusCloudControl _control;

        public MessageHelper(NimbusCloudControl control)
        {
            _control = control;
        }

        public IJobPortalEx ActiveJobPortal => _control.ActiveJobPortal;

        public void ShowErrorMessage(NimbusStrings caption, NimbusStrings message, params string[] messageArgs)
        {
            // Format arguments are applied only when some are passed. With none, the text is used
            // as it is, so braces in it are not read as placeholders.
            var messageDisplay = messageArgs.Any() ? string.Format(message.Text(), messageArgs) : message.Text();
            var step = new CommandStep();
            // The dialog is a high-priority warning with only an OK button. The enum member's name
            // is passed as the last argument.
            step.UserMessage.SetMessage(Daldaren.Shared.DisplayProperties.WarningProperties.PriorityLevel.High, messageDisplay, caption.Text(),
                CommandStep.MessageSettings.MessageButtons.OK, message.ToString());
            _control.ShowUserMessage(step);
        }

        public void QueueActionOnUIThread(Action action)
        {
            // BeginInvoke returns without waiting, so a command's Execute returns before its
            // queued work runs.
            _control.BeginInvoke(action);
        }

        /// <summary>
        /// A new exporter is created on every call. Its credentials come from a fresh settings
        /// object, because the control's Settings property builds one on each read.
        /// </summary>
        public ICloudExporter GetCloudExporter() => CloudExporterFactory.Create(_control.Settings.Url.AbsoluteUri, _control.Settings.UserName, _control.Settings.Password);

        public async Task<string> DownloadModelFile(string reference, string modelFileName)
        {
            var cloudExporter = GetCloudExporter();
            var result = await cloudExporter.GetModelFile(reference, modelFileName, false);
            // A locked file triggers a warning naming the lock owner, but the path is still
            // returned. Null comes back only when there is no result.
            if (result?.IsLocked == true)
            {
                ShowErrorMessage(NimbusStrings.NimbusOpenJob_OpenFailed_Caption, NimbusStrings.NimbusOpenJob_ModelFileLocked, result.FileLock.LockOwnerName);
            }

            return result?.ModelFilePath;
        }

        public NimbusManager GetNimbusManager(IJobPortalEx jobPortal)
        {
            // Returns null when the portal holds no NimbusManager.
            return jobPortal.Managers.OfType<NimbusManager>().FirstOrDefault();
        }
    }
}
