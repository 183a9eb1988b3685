/*
 * Plugin entry point that a host reaches through IRenreRio and IRenreRioEx. When the host calls
 * DoMirror with a job portal, it reads the configured data paths and makes the data path the
 * working directory. It then makes sure a Reports folder exists, hands the paths and job to the
 * subclass's StatusForm, and shows that form modally. Fire turns progress counts into Changed
 * events for whoever displays them. IsLicenced controls both whether the plugin appears in the
 * dynamic menu and whether DoMirror does anything.
 */
namespace LormeNix.Plugin.MaterialExportBase
{
    using Daldaren.Configuration;
    using Daldaren.Interfaces;
    using Daldaren.ServiceInterfaces;
    using Daldaren.Shared.Analytics.Reporting;
    using System;
    using System.Drawing;


    public abstract class MaterialExporter : IRenreRioEx, IRenreRio
    {
        public delegate void ChangedEventHandler(object sender, StatusEventArgs e);

        private IJobPortal _jobPortal;
        private string _networkDataPath;
        private string _dataPath;
        public Icon GetIcon => null;
        /// <summary>
        /// An unlicensed exporter has placement None and so no menu entry.
        /// </summary>
        public RenreRioPlacement GetLocation => this.IsLicenced ? RenreRioPlacement.DynamicMenu : RenreRioPlacement.None;
        public abstract string PreferenceFileName { get; }
        public event ChangedEventHandler Changed;

        /// <summary>
        /// Defaults to true; a subclass overrides it to hide the menu entry and turn DoMirror into
        /// a no-op.
        /// </summary>
        protected virtual bool IsLicenced => true;
        /// <summary>
        /// Returns 0 in every case, which matches the Func&lt;int, int, string, int&gt; that
        /// MmdlGetDataCollection receives as FireFunc.
        /// </summary>
        public int Fire(int count, int totalCount, string status)
        {
            var arg = new StatusEventArgs(count, totalCount, status);
            this.Changed(this, arg);
            return 0;
        }

        public abstract string GetDisplayName { get; }
        protected abstract StatusForm StatusForm { get; }
        public abstract string Description { get; }
        public abstract string Name { get; }

        public void DoMirror(IJobPortal jobPortal)
        {
            try
            {
                var configInfo = ConfigurationInfoFactory.NewInstance();
                // The portal is stored before any early return, so it is kept even when nothing is
                // shown.
                this._jobPortal = jobPortal;

                // This early return and the two below it leave silently, with no message.
                if (!this.IsLicenced)
                {
                    return;
                }
                if (configInfo == null)
                {
                    return;
                }

                var lormenixPath = configInfo.Lormenix;

                if (lormenixPath == null)
                {
                    return;
                }
                this._networkDataPath = lormenixPath.NetworkDataPath;
                this._dataPath = lormenixPath.DataPath;

                // This changes the working directory for the whole process, so later relative
                // paths resolve against the data path.
                System.Environment.CurrentDirectory = this._dataPath;

                if (!System.IO.Directory.Exists(System.IO.Path.Combine(this._dataPath, "Reports")))
                {
                    System.IO.Directory.CreateDirectory(System.IO.Path.Combine(this._dataPath, "Reports"));
                }

                // The form gets two Reports folders, one under the local data path and one under
                // the network data path.
                var Status = this.StatusForm;
                Status.DataPath = (System.IO.Path.Combine(this._dataPath, "Reports"));
                Status.NetworkPath = System.IO.Path.Combine(this._networkDataPath, "Reports");
                // Only an IJobPortalEx supplies the job and analytics providers; with a plain
                // portal, the form gets no DialogJob and no report is sent.
                var dialogJob = this._jobPortal as IJobPortalEx;
                if (dialogJob != null)
                {
                    Status.DialogJob = dialogJob.Job;
                    AnalyticReportHelper.CreateAndSendReport(dialogJob.AnalyticProviders, dialogJob.JobId, dialogJob.Job.Name);
                }

                if (LormeNix.DisplayProperties.ProgramSettings.ViewProperties.DialogDisplaySetting == Daldaren.Shared.DisplayProperties.DialogDisplaySetting.CenterOnParent)
                {
                    Status.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
                }
                else
                {
                    Daldaren.Utilities.WindowSaver.RegisterWindow(Status);
                    Daldaren.Shared.DisplayProperties.WindowWrapper.ShowAndSetFocus(Daldaren.Shared.DisplayProperties.WindowWrapper.ParentWindow);
                }
                // ShowDialog blocks until the user closes the form, so the form is disposed only
                // after the export work it drives has finished.
                Status.ShowDialog();
                Status.Dispose();
            }
            catch (Exception ex)
            {
                // Any failure, including a failure in the form, is shown with its full exception
                // text.
                System.Windows.Forms.MessageBox.Show(ex.ToString(), "Reporting failure");
            }
        }

        public RenreRioType SupportedTriggerTypes => RenreRioType.Metal;
    }
}
