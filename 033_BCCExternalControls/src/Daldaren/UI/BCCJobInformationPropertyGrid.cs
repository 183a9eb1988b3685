using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.Serialization;

using BCCExternalControls;
using Daldaren.Shared;
using Daldaren.ServiceInterfaces;
using Daldaren.LocalizedStrings;
using LormeNix.UI.Grids;
using LormeNix.Settings;
using LormeNix.Foundation.Utilities;
using LormeNix.TalmeRa.WebIntegration;
using LormeNix.DisplayProperties;
using Daldaren.Utilities;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Utilities.TalmeRaWebServiceInterface;
using LormeNix.WebAPIAccess.Interfaces;
using BCC = Daldaren.Shared.DisplayProperties.BCCJobInformationProperties;

namespace Daldaren.UI
{
    /// <summary>
    /// Docked panel that shows the current job's design-service properties in a property grid,
    /// hosted inside a borderless child form exposed through ControlToRegister.
    /// </summary>
    public class BCCJobInformationPropertyGrid : UserControl
    {
        private IJobPortalEx _jobPortal;
        private PropertyGridSingleObject propertyGrid;
        private BCCJobInformationProperties _jobInfoProps;
        private BCCJobInformationPropertyGridForm bCCJobInformationPaneDialog;

        public PropertyGridSingleObject PropertyGrid
        {
            get
            {
                return this.propertyGrid;
            }
        }

        public BCCJobInformationPropertyGrid()
        {
            this.InitializePropertyGrid();
            // The grid must exist before the form is built, because the form adds this grid
            // instance as its only child control.
            InitializeForm(this.PropertyGrid);
        }

        private void InitializePropertyGrid()
        {
            this.propertyGrid = new PropertyGridSingleObject(false, false);
            this.propertyGrid.ShowToolBar = true;
            this.propertyGrid.grid.PropertyValueChanged += new PropertyValueChangedEventHandler(this.PropertyValueChanged);

            // The refresh toolbar button and its handler are wired only when the connection is
            // active at construction time; toggling the setting later does not add or remove them.
            bool showGenericButton = ProgramSettings.TalmeRaProperties.TalmeRaActive;
            if (showGenericButton)
            {
                this.propertyGrid.InitializeGenericToolBarButton(Strings.Text(Strings.ID.GET_DESIGN_DATA), "refreshPropertiesButton", showGenericButton, ImageArchive.GetImage("refreshjobinfo.ico"));
                this.propertyGrid.GenericToolBarEvent += new EventHandler(this.RefreshProperties);
            }
        }
        private void InitializeForm(PropertyGridSingleObject propertyGrid)
        {
            this.bCCJobInformationPaneDialog = new BCCJobInformationPropertyGridForm(propertyGrid);
            this.bCCJobInformationPaneDialog.Initialize(GetBCCJobInformationPropertyGridSingleObjectStyle(null));

            // TopLevel false and no border let the form be embedded as a pane inside another
            // container instead of showing as its own window.
            this.bCCJobInformationPaneDialog.TopLevel = false;
            this.bCCJobInformationPaneDialog.FormBorderStyle = FormBorderStyle.None;

            this.bCCJobInformationPaneDialog.Name = "BCCJobInformationControl";
        }
        private static PropertyGridSingleObjectStyle GetBCCJobInformationPropertyGridSingleObjectStyle(DisplayPropertiesBase props)
        {
            PropertyGridSingleObjectStyle style = new PropertyGridSingleObjectStyle(Strings.Text(Strings.ID.BCC_JOB_INFORMATION), props);
            style.ShowOk = false;
            style.ShowCancel = false;
            return style;
        }
        /// <summary>
        /// Rebuilds the grid's style only when the job's contained properties object changes by
        /// reference, so repeated calls for the same job keep the current grid state.
        /// </summary>
        public void UpdateBCCJobInformationPropertyGrid(IJobPortalEx jobPortal)
        {
            bool isNewJobInfoProps = false;
            PropertyGridSingleObjectStyle style = null;
            if (jobPortal != null)
            {
                IBCCJobInfoProperties jobInfoProps = jobPortal.Job.BCCJobInfoProperties;
                // Reference comparison: a new properties object for the same job still counts as
                // new and reinitializes the grid.
                if (jobInfoProps.ContainedProperties != _jobInfoProps)
                {
                    _jobInfoProps = jobInfoProps.ContainedProperties;
                    style = GetBCCJobInformationPropertyGridSingleObjectStyle(new DisplayBCCJobInformationProperties(jobInfoProps.ContainedProperties, true));
                    isNewJobInfoProps = true;
                }
                this.propertyGrid.Dock = DockStyle.Fill;
            }
            else
            {
                // With no job, the grid is cleared at once, and this empty style is never applied
                // because isNewJobInfoProps stays false.
                style = GetBCCJobInformationPropertyGridSingleObjectStyle(null);
                this.propertyGrid.SetSelectedGridObject(null);
                _jobInfoProps = null;
            }
            if (isNewJobInfoProps)
            {
                bCCJobInformationPaneDialog.Initialize(style);
            }
            if (jobPortal != _jobPortal)
            {
                _jobPortal = jobPortal;
            }
        }

        //this function is meant to take in the props that are in BCCJobInformationProperties and pass them off to a dialog that creates the new design service ticket. Only done via the job info window
        private void CreateNewDesignServiceTicket(DisplayBCCJobInformationProperties props)
        {
            props.JobInfoDisplayedInDSTCreationDialog = true;

            // Keep the current ticket so it can be put back if the dialog is cancelled; it is
            // cleared so the dialog starts without it.
            IDesignServiceTicketData tempDataTicket = props.ContainedProperties.DesignServiceTicket;
            props.ContainedProperties.DesignServiceTicket = null;

            BCCDesignServiceTicketCreation designDataDlg = new BCCDesignServiceTicketCreation(props);
            if (designDataDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // If the post returns null, the picker is discarded and the previous ticket is
                // put back.
                BCCJobInformationPicker dstPicker = new BCCJobInformationPicker();
                IDesignServiceTicketData dstData = props.ContainedProperties.DesignServiceTicket;
                dstData.DisplayId = "";//reset the display id to nothing to prevent throwing the action log off. New dsts do not need an id upon posting.

                dstData = ((IBCCIntegrationService)ProgramSettings.TalmeRaProperties.BCCIntegrationService).PostDesignServiceTicket(dstData);
                if (dstData != null)
                {
                    //if we posted and got a successfull response back, update our grid/edit picker to reflect changes.
                    props.ContainedProperties.DesignServiceTicket = dstData;
                    //update the displayid for the picker
                    props.ContainedProperties.DesignServiceTicket.DisplayId += " " + Strings.Text(Strings.ID.DST_TEMP_ID);
                    // The picker entry's text is the posted display id plus the temporary-id
                    // suffix, e.g. "1234" becomes "1234 " followed by that localized text.
                    dstPicker.Contents.Add(new StringPickerNode(props.ContainedProperties.DesignServiceTicket.DisplayId, props.ContainedProperties.DesignServiceTicket));
                    dstPicker.SelectString(props.ContainedProperties.DesignServiceTicket.DisplayId, false);
                    //now that we have the new view created, slam it into our view
                    props.DesignServiceTicket = dstPicker;
                    //turn the attatch button back off
                    props.ContainedProperties.DesignTicketAttatchmentStatus = false;
                }
                else
                {
                    props.ContainedProperties.DesignServiceTicket = tempDataTicket;
                }
            }
            else
            {
                //reset our temp data so our existing wont be gone. This was done in the 2 lines of code above this if statement
                props.ContainedProperties.DesignServiceTicket = tempDataTicket;
            }

            // Both flags are reset on every path, including cancel and a failed post, so the next
            // grid edit does not reopen the dialog.
            props.JobInfoDisplayedInDSTCreationDialog = false;
            props.ContainedProperties.DesignServiceTicketCreationInJobInfo = false;
        }

        public Control ControlToRegister
        {
            get
            {
                return this.bCCJobInformationPaneDialog;
            }
        }

        /// <summary>
        /// Any edit is saved through the job's template as a fresh wrapper around the selected
        /// object's contained properties; when the creation flag is set, the ticket dialog runs
        /// first.
        /// </summary>
        private void PropertyValueChanged(object sender, EventArgs e)
        {
            if (_jobPortal != null)
            {
                DisplayBCCJobInformationProperties selectedProps = (this.propertyGrid.grid.SelectedObject as DisplayBCCJobInformationProperties);
                if (selectedProps != null)
                {
                    DisplayBCCJobInformationProperties props = new DisplayBCCJobInformationProperties(selectedProps.ContainedProperties, true);
                    if (props != null)
                    {
                        if (props.ContainedProperties.DesignServiceTicketCreationInJobInfo == true)
                        {
                            //TalmeRa Design Service Ticket Functionality
                            //below gets the design service ticket drop down menu and returns it in a object based format. We need it to be type BCCDesignServiceTicketCreation to usa all the fancy methods and fuctionalties within this object. Once we get that we update the joba with our posted object, assuming we get a seccess code back. 

                            CreateNewDesignServiceTicket(props);
                            (this.propertyGrid.grid.SelectedObject as DisplayBCCJobInformationProperties).ContainedProperties.DesignServiceTicket = props.ContainedProperties.DesignServiceTicket;
                            this.propertyGrid.RefreshGrid();//i want to refresh the grid so the value will take affect
                            selectedProps.ContainedProperties.DesignServiceTicketCreationInJobInfo = false;//set this back to false so the next time the grid is refreshed, it will not accidentally create another popup
                        }
                        // Runs on every edit, not just ticket creation.
                        _jobPortal.Job.TemplateInstance.SavePropertiesType(props);
                    }
                }
            }
        }

        /// <summary>
        /// Pulls fresh data from the service into the job's contained properties, stores both
        /// display settings, then reloads the grid. When the connection is inactive or no job is
        /// loaded, only the reload happens.
        /// </summary>
        private void RefreshProperties(object sender, EventArgs e)
        {
            if (ProgramSettings.TalmeRaProperties.TalmeRaActive)
            {
                IJob job = _jobPortal != null ? _jobPortal.Job : null;
                
                if (job != null)
                {
                    BCC.UpdateJobInfoProperties(job.BCCJobInfoProperties.ContainedProperties, job.TemplateInstance, null);

                    job.SetSettings<DisplayBCCJobInformationProperties>(new DisplayBCCJobInformationProperties(job.BCCJobInfoProperties.ContainedProperties));
                    job.SetSettings<DisplayBCCAnnotationProperties>(new DisplayBCCAnnotationProperties(job.BCCJobInfoProperties.ContainedProperties));
                    _jobInfoProps = null;
                }
            }
            // Contained properties are updated in place, so the cached reference is cleared above
            // to make the update reinitialize the grid.
            this.UpdateBCCJobInformationPropertyGrid(_jobPortal);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();

            // 
            // BCCJobInformationPropertyGrid
            // 
            this.Name = "BCCJobInformationPropertyGrid";
            this.ResumeLayout(false);
        }
    }
}
