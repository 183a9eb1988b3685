/*
 * Adds a floor panel WUP export to a host menu. The host calls DoMirror with a job portal. It
 * reads data paths from the configuration, sets the working directory to the data path, sends an
 * analytics report, makes sure a Reports folder exists, and then shows a modal StatusForm for the
 * job. The form receives this instance, and Fire raises Changed with StatusEventArgs for any
 * subscriber. Menu text, placement and trigger type come from the interface properties.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Daldaren.Utilities;
using Daldaren.Shared;
using Daldaren.Shared.Analytics.Reporting;
using Daldaren.LocalizedStrings;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.Configuration;
using Daldaren.Shared.DisplayProperties;

namespace LormeNix.PlugIn.FloorPanelWUPGenerator
{
    [OCMAccessComponentIDAttribute("2196901e-4ace-4e84-b43a-24e199f451ac")]
    [Guid("482A80E7-6314-381D-89A6-8E616193AFE7")]
  public class WeinmannWUPGenerator : IRenreRioEx
  {
        public delegate void ChangedEventHandler(object sender, StatusEventArgs e);
        public event ChangedEventHandler Changed;
        private WUPFloorPanelWriterFactory _writerFactory = new WUPFloorPanelWriterFactory();
        private IJobPortal _jobPortal;
        private string _networkDataPath;
        private string _localDataPath;
        private string _dataPath;
        public void Fire(int count, int totalCount, string status)
        {
            StatusEventArgs e = new StatusEventArgs(count, totalCount, status);
            // Changed is invoked without a null check, so Fire may only be called once a handler
            // has subscribed.
            Changed(this, e);
        }
        private bool IsLicenced()
        {
            // Because this returns true, the unlicensed branches in GetLocation and DoMirror never
            // run.
            return true;
        }
        public WUPFloorPanelWriterFactory WriterFactory
        {
            get { return _writerFactory; }
        }
        #region IRenreRioEx INTERFACE
        public string GetDisplayName
        {
            get { return Strings.Text(Strings.ID.kPlatExeMenuItemExportWUP); }
        }
        public Icon GetIcon
        {
            get { return null; }
        }
        public RenreRioPlacement GetLocation
        {
            get
            {
                if (IsLicenced())
                    return RenreRioPlacement.kSHOP_DRAWINGS;
                else
                    return RenreRioPlacement.None;
            }
        }
        public void DoMirror(IJobPortal jobPortal)
        {
            try
            {
                IConfigurationInfo info = ConfigurationInfoFactory.NewInstance();
                _jobPortal = jobPortal;
                if (IsLicenced()==false)
                    return;
                // Without configuration or a Lormenix section the export silently does nothing: no
                // report is sent and no dialog opens.
                if (info != null && info.Lormenix != null)
                {
                    _networkDataPath = info.Lormenix.NetworkDataPath; 
                    _localDataPath = info.Lormenix.LocalDataPath;
                    _dataPath = info.Lormenix.DataPath;
                    // This changes the current directory for the whole host process, so later
                    // relative paths resolve against the data path.
                    Environment.CurrentDirectory = _dataPath; 
                }
                else
                    return;

                // If the portal is not an IJobPortalEx, jpEx is null and the next line throws. The
                // catch below then reports the error.
                IJobPortalEx jpEx = _jobPortal as IJobPortalEx;
                AnalyticReportHelper.CreateAndSendReport(jpEx.AnalyticProviders, jpEx.JobId, jpEx.Job.Name);
                // For example, a data path of C:\Data gives C:\Data\Reports. Create also makes any
                // missing parent folders.
                DirectoryInfo dataPathInfo = new DirectoryInfo(_dataPath.ToString() + "\\Reports");
                if (!dataPathInfo.Exists)
                {
                    dataPathInfo.Create();
                }

                StatusForm form = new StatusForm(this);
                // With CenterOnParent the form centres on its owner. Otherwise it is registered
                // with WindowSaver, and the parent window is brought forward before the dialog
                // opens.
                if (LormeNix.DisplayProperties.ProgramSettings.ViewProperties.DialogDisplaySetting == DialogDisplaySetting.CenterOnParent)
                {
                    form.StartPosition = FormStartPosition.CenterParent;
                }
                else
                {
                    WindowSaver.RegisterWindow(form);
                    WindowWrapper.ShowAndSetFocus(WindowWrapper.ParentWindow);
                }
                form.dataPath = dataPathInfo.ToString();
                // The network Reports path is only built as a string here and is never checked or
                // created.
                form.networkPath = _networkDataPath.ToString() + "\\Reports";
                form.dialogJob = jpEx.Job;
                // ShowDialog blocks until the form closes. A modal form is hidden rather than
                // disposed on close, so Dispose must follow explicitly.
                form.ShowDialog();
                form.Dispose();
            }
            catch (Exception ex)
            {
                     // The full exception text, including the stack trace, is shown to the user
                     // rather than rethrown to the host.
                     MessageBox.Show(ex.ToString(), Strings.Text(Strings.ID.kStudio_ExportFloorPanelDataClick));
            }
        }
            public RenreRioType SupportedTriggerTypes
            {
                get { return RenreRioType.kFloorPanelExport; }
            }

            public string Description
            {
                get { return Strings.Text(Strings.ID.kPlatExeMenuItemExportWUP); }
            }

            public string Name
            {
                get { return Strings.Text(Strings.ID.kWUPPlugInName); }
            }

            #endregion
    }
    /// <summary>
    /// Carries a progress step for Changed: the current count, the total and a status text. The
    /// private setters make it read-only after construction.
    /// </summary>
    public class StatusEventArgs : EventArgs
    {

        public StatusEventArgs(int count, int totalCount, string status)
        {
            Count = count;
            TotalCount = totalCount;
            Status = status;
        }

        public int Count { get; private set; }
        public int TotalCount { get; private set; }
        public string Status { get; private set; }
    }
}
