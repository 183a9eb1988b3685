/*
 * Host plugin that, when a license option is set, reads the local, network and data paths from
 * configuration. It makes the process work in the data path and ensures a Reports folder exists
 * beneath it, then shows a modal StatusForm with the local and network report folders. The form
 * receives this instance, and the Progress method turns count, total and status text into a
 * StatusEventArgs raised through Changed. Exceptions thrown anywhere in DoMirror are shown in a
 * message box.
 */
using Daldaren.Configuration;
using Daldaren.LocalizedStrings;
using Daldaren.Security;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Utilities;
using Daldaren.ServiceInterfaces;
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace LormeNix.Plugin.PanelLineVirtekGenerator
{
    [OCMAccessComponentID("2196901e-4ace-4e84-b43a-24e199f451ac")]

    public class RenreRio : Daldaren.Interfaces.IRenreRioEx, Daldaren.Interfaces.IRenreRio
    {
        #region PRIVATE_CLASS_MEMBERS
        /// <summary>
        /// These three paths stay null until DoMirror reads them from the Lormenix configuration
        /// section.
        /// </summary>
        private string networkDataPath;
        private string localDataPath;
        private string dataPath;
        /// <summary>
        /// Set with an as-cast, so it holds null when the host's portal does not implement
        /// IJobPortalEx.
        /// </summary>
        private IJobPortalEx _jobPortal;
        #endregion PRIVATE_CLASS_MEMBERS

        #region PUBLIC_EVENT_HANDLER_TYPES
        public delegate void ChangedEventHandler(object sender, StatusEventArgs e);
        #endregion PUBLIC_EVENT_HANDLER_TYPES

        #region EVENTS
        public event ChangedEventHandler Changed;
        #endregion EVENTS

        #region METHODS
        /// <summary>
        /// Raises Changed directly without a null check, so at least one handler must be attached
        /// before this is called or it throws.
        /// </summary>
        public void Progress(int count, int totalCount, String status)
        {
            StatusEventArgs e = new StatusEventArgs(count, totalCount, status);
            Changed(this, e);
        }
        #endregion METHODS

        #region INTERFACES
        /// <summary>
        /// Re-queried on every access, so GetLocation and DoMirror each see the current license
        /// state.
        /// </summary>
        private bool IsLicensed
        {
            get
            {                
                return SecurityChecker.IsOptionSelected(Daldaren.Security.LicenseCategory.PanelPlantMod_BackupManager);
            }
        }

        /// <summary>
        /// No icon is supplied; the host gets null.
        /// </summary>
        public Icon GetIcon
        {
            get { return null; }
        }

        /// <summary>
        /// Unlicensed installs get None, which places the entry nowhere; licensed ones place it
        /// under File_PanelPlant.
        /// </summary>
        public Daldaren.Interfaces.RenreRioPlacement GetLocation
        {
            get
            {
                if (IsLicensed)
                {
                    return Daldaren.Interfaces.RenreRioPlacement.File_PanelPlant;
                }
                else
                {
                    return Daldaren.Interfaces.RenreRioPlacement.None;
                }
            }
        }

        public String GetDisplayName
        {
            get { return Strings.Text(Strings.ID.RenreRio_DisplayName); }
        }

        /// <summary>
        /// Only manual triggering is advertised.
        /// </summary>
        public Daldaren.Interfaces.RenreRioType SupportedTriggerTypes
        {
            get { return Daldaren.Interfaces.RenreRioType.Manual; }
        }

        /// <summary>
        /// Reuses the localized display name rather than a separate string.
        /// </summary>
        public String Name
        {
            get { return GetDisplayName; }
        }

        public String Description
        {
            get { return Strings.Text(Strings.ID.RenreRio_Description); }
        }

        /// <summary>
        /// Returns silently when unlicensed or when configuration or its Lormenix section is null;
        /// any later exception is shown in a message box instead of propagating to the host.
        /// </summary>
        public void DoMirror(IJobPortal jobPortal)
        {
            try
            {
                if (!IsLicensed)
                    return;

                IConfigurationInfo configurationInfo = ConfigurationInfoFactory.NewInstance();

                // A portal that is not IJobPortalEx becomes null here and is still passed on to
                // StatusForm.
                _jobPortal = jobPortal as IJobPortalEx;

                if (configurationInfo != null)
                {
                    ILormenixInfo lormenixInfo = configurationInfo.Lormenix;

                    if (lormenixInfo != null)
                    {
                        networkDataPath = lormenixInfo.NetworkDataPath;
                        localDataPath = lormenixInfo.LocalDataPath;
                        dataPath = lormenixInfo.DataPath;

                        // Changes the working directory for the whole process, so every later
                        // relative path resolves against the data path.
                        Environment.CurrentDirectory = dataPath;
                    }
                    else
                        return;
                }
                else
                    return;

                // Appends a backslash and "Reports" to the data path, e.g. a data path P gives
                // P\Reports; a null DataPath throws here and lands in the catch.
                DirectoryInfo directoryInfo = new DirectoryInfo(dataPath.ToString() + "\\Reports");

                if (!directoryInfo.Exists)
                {
                    directoryInfo.Create();
                }

                StatusForm statusForm = new StatusForm(this, _jobPortal);

                // With centre-on-parent selected the form simply centres; otherwise its position
                // is handled by WindowSaver and the parent window is shown and focused first.
                if (DisplayProperties.ProgramSettings.ViewProperties.DialogDisplaySetting == DialogDisplaySetting.CenterOnParent)
                {
                    statusForm.StartPosition = FormStartPosition.CenterParent;
                }
                else
                {
                    WindowSaver.RegisterWindow( statusForm );
                    WindowWrapper.ShowAndSetFocus( WindowWrapper.ParentWindow );
                }

                statusForm.dataPath = directoryInfo.ToString();
                // Built the same way as the local path; a null NetworkDataPath throws here and is
                // reported through the catch.
                statusForm.networkPath = networkDataPath.ToString() + "\\Reports";
                
                statusForm.ShowDialog();
                // Runs only after the modal dialog closes, releasing the form.
                statusForm.Dispose();
            }
            catch (Exception ex)
            {
                MessageBox.Show( ex.ToString(), Strings.Text( Strings.ID.Shared_BackupModel ) );
            }
        }
        #endregion INTERFACES
    }
}
