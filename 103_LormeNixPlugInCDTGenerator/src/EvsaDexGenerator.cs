/*
 * Adds a licence-gated job context-menu command that reads the data and network folders from the
 * configuration, makes sure a Reports folder exists under the data folder, and opens a modal
 * StatusForm for the current job. The host reads GetLocation to place the command and calls
 * DoMirror when it is chosen. Both go through IsLicenced, so without the CloudXLServer2 option the
 * entry is placed nowhere and DoMirror returns at once. StatusForm is given this generator, and
 * Fire raises Changed with a count, a total and a status text. Errors inside DoMirror end in a
 * message box rather than reaching the host.
 */
using System;
using System.Windows.Forms;

using Daldaren.Configuration;
using Daldaren.Interfaces;
using Daldaren.ObjectComponent;
using Daldaren.Security;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Utilities;
using System.IO;
using Daldaren.Drawing;
using Daldaren.Panel.Model;
using Daldaren.LocalizedStrings;

namespace LormeNix.PlugIn.CDTGenerator
{
    [OCMAccessComponentID("2196901e-4ace-4e84-b43a-24e199f451ac")]
    public class EvsaDexGenerator : IRenreRioEx
    {
        /// <summary>
        /// Set on each DoMirror call and used only within that call to reach the job.
        /// </summary>
        private IJobPortal _jobPortal;

        #region Constructor

        public EvsaDexGenerator()
        {
        }

        #endregion

        public delegate void ChangedEventHandler(object sender, StatusEventArgs e);
        public event ChangedEventHandler Changed;

        /// <summary>
        /// Wraps the three values in a StatusEventArgs and invokes the Changed handlers on the
        /// calling thread.
        /// </summary>
        public void Fire(int count, int totalCount, string status)
        {
            StatusEventArgs e = new StatusEventArgs(count, totalCount, status);
            Changed(this, e);
        }

        private bool IsLicenced()
        {
            if (SecurityChecker.IsOptionSelected(LicenseCategory.CloudXLServer2))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public string GetDisplayName => Strings.Text(Strings.ID.CDT_MENU);

        public System.Drawing.Icon GetIcon => null;

        /// <summary>
        /// Without the licence option the command gets RenreRioPlacement.None instead of the user
        /// job context menu.
        /// </summary>
        public RenreRioPlacement GetLocation
        {
            get
            {
                if (IsLicenced())
                {
                    return RenreRioPlacement.JobMenuContextUser;
                }
                else
                {
                    return RenreRioPlacement.None;
                }
            }
        }

        /// <summary>
        /// Filled from the Lormenix configuration on each DoMirror call, before the dialog paths
        /// are built from them.
        /// </summary>
        string networkDataPath;
        string localDataPath;
        string dataPath;

        public void DoMirror(IJobPortal jobPortal)
        {
            try
            {
                IConfigurationInfo configurationInfo = ConfigurationInfoFactory.NewInstance();
                _jobPortal = jobPortal;
                if (!IsLicenced())
                {
                    return;
                }
                // Missing configuration or Lormenix info returns silently, without a dialog or a
                // message.
                if (configurationInfo != null)
                {
                    ILormenixInfo LormenixInfo = configurationInfo.Lormenix;
                    if (LormenixInfo != null)
                    {
                        networkDataPath = LormenixInfo.NetworkDataPath;
                        localDataPath = LormenixInfo.LocalDataPath;
                        dataPath = LormenixInfo.DataPath;
                        // Switches the process working directory to the data folder, which changes
                        // how every relative path in the process resolves from here on.
                        System.Environment.CurrentDirectory = dataPath;
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    return;
                }

                IJobPortalEx ijpe = _jobPortal as IJobPortalEx;

                // A data path of D:\Data gives D:\Data\Reports, and the folder is created when
                // absent so the path handed to the dialog exists.
                DirectoryInfo tempDataPath = new DirectoryInfo(dataPath.ToString() + @"\Reports");
                if (!tempDataPath.Exists)
                {
                    tempDataPath.Create();
                }

                StatusForm sfDialog = new StatusForm(this);
                // A display setting of 1 centers the dialog on its parent; any other value
                // registers the dialog with WindowSaver and calls ShowAndSetFocus on the parent
                // window before it opens.
                if ((int)LormeNix.DisplayProperties.ProgramSettings.ViewProperties.DialogDisplaySetting == 1)
                {
			        sfDialog.StartPosition = FormStartPosition.CenterParent;
                }
                else
                {
			        WindowSaver.RegisterWindow(sfDialog);
			        WindowWrapper.ShowAndSetFocus(WindowWrapper.ParentWindow);
		        }
		        sfDialog.dataPath = tempDataPath.ToString();
		        sfDialog.networkPath = networkDataPath.ToString() + @"\Reports";
                sfDialog.dialogJob = ijpe.Job;
		        // ShowDialog blocks until the dialog closes, so Dispose runs only afterwards; an
		        // exception before this point skips Dispose and goes to the message box.
		        sfDialog.ShowDialog();
		        sfDialog.Dispose();
	        }
	        catch (Exception ex)
	        {
		        // Any exception, including configuration or folder failures, is shown with its
		        // full text and stack trace under a localized caption.
		        MessageBox.Show(ex.ToString(), Strings.Text(Strings.ID.CDT_ERROR));
	        }
            
        }

        public RenreRioType SupportedTriggerTypes => RenreRioType.EndOfSelect;

        public string Description => Strings.Text(Strings.ID.CDT_DESC_MENU);
        public string Name => Strings.Text(Strings.ID.CDT_MENU);
    }

    public class StatusEventArgs : EventArgs
    {
        public int count;
        public int totalCount;
        public string status;

        public StatusEventArgs(int count, int totalCount, string status)
        {
            this.count = count;
            this.totalCount = totalCount;
            this.status = status;
        }

    }
}
