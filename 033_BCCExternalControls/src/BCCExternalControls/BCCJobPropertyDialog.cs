using System;
using System.Drawing;
using System.Windows.Forms;
using Daldaren.Shared.DisplayProperties;
using LormeNix.DisplayProperties;
using LormeNix.TalmeRa.WebIntegration;

namespace BCCExternalControls
{
    /// <summary>
    /// The job property dialog of a new or saved-as TalmeRa job (part 020's TalmeRa commands): the
    /// job's TalmeRa properties in a property grid, a new builder or project by name (made for the
    /// job's location; part 020 posts them), a new design service ticket, and whether the job is
    /// kept in the TalmeRa database. OK gives the edited properties and what was made.
    /// </summary>
    public class BCCJobPropertyDialog : Form
    {
        private readonly DisplayBCCJobInformationProperties _props;
        private readonly IBCCIntegrationService _service;
        private PropertyGrid gridJob;
        private Label labelBuilder;
        private TextBox textBuilder;
        private Label labelProject;
        private TextBox textProject;
        private CheckBox checkTicket;
        private CheckBox checkSaveToDB;
        private Button buttonOK;
        private Button buttonCancel;

        public BCCJobPropertyDialog(DisplayBCCJobInformationProperties props, TalmeRaProperties settings)
        {
            _props = props ?? throw new ArgumentNullException("props");
            _service = settings?.BCCIntegrationService as IBCCIntegrationService;
            InitializeComponent();
            gridJob.SelectedObject = _props;
            checkSaveToDB.Checked = settings != null && settings.SaveMMDLFileToDB;
            // A ticket can be made only through the service, for a job of a location.
            checkTicket.Enabled = _service != null && _props.ContainedProperties.LocationId >= 0;
        }

        /// <summary>
        /// The job's TalmeRa properties as the dialog left them.
        /// </summary>
        public DisplayBCCJobInformationProperties DisplayBCCJobInformationProperties
        {
            get { return _props; }
        }

        /// <summary>
        /// Whether the job is to be kept in the TalmeRa database.
        /// </summary>
        public bool SaveJobToDB { get; private set; }

        /// <summary>
        /// The job's builder is a new one of the name typed (not yet posted).
        /// </summary>
        public bool NewBuilderCreated { get; private set; }

        /// <summary>
        /// The job's project is a new one of the name typed (not yet posted).
        /// </summary>
        public bool NewProjectCreated { get; private set; }

        /// <summary>
        /// The job's ticket is a new default one of the service (not yet posted).
        /// </summary>
        public bool NewDSTCreated { get; private set; }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            BCCJobInformationProperties job = _props.ContainedProperties;
            SaveJobToDB = checkSaveToDB.Checked;

            string builderName = textBuilder.Text.Trim();
            if (builderName.Length > 0)
            {
                BuilderData builder = _service != null ? BuilderData.From(_service.NewBuilder()) : new BuilderData();
                builder.Name = builderName;
                builder.OwningOrganizationId = job.LocationId;
                job.Builder = builder;
                NewBuilderCreated = true;
            }

            string projectName = textProject.Text.Trim();
            if (projectName.Length > 0)
            {
                job.Project = new ProjectData
                {
                    ProjectId = TalmeRaDefaultId,
                    Name = projectName,
                    ProjectName = projectName,
                    OwningOrganizationId = job.LocationId,
                    BuilderId = job.BuilderNumber,
                    DealerId = job.DealerOrganizationID >= 0 ? job.DealerOrganizationID : (int?)null,
                };
                NewProjectCreated = true;
            }

            if (checkTicket.Checked && checkTicket.Enabled)
            {
                job.DesignServiceTicket = _service.NewDefaultDesignServiceTicket(job.LocationId, job.BuilderNumber, job.ProjectId);
                NewDSTCreated = job.DesignServiceTicket != null;
            }

            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// The id a project has until the service gives it one.
        /// </summary>
        private static int TalmeRaDefaultId
        {
            get { return LormeNix.Common.TalmeRaAPIAccess.TalmeRaHelper.BCCDefaultID.UnknownId; }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void InitializeComponent()
        {
            this.gridJob = new PropertyGrid();
            this.labelBuilder = new Label();
            this.textBuilder = new TextBox();
            this.labelProject = new Label();
            this.textProject = new TextBox();
            this.checkTicket = new CheckBox();
            this.checkSaveToDB = new CheckBox();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.SuspendLayout();
            this.gridJob.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.gridJob.Location = new Point(12, 12);
            this.gridJob.Name = "gridJob";
            this.gridJob.Size = new Size(360, 240);
            this.gridJob.ToolbarVisible = false;
            this.labelBuilder.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.labelBuilder.Location = new Point(12, 263);
            this.labelBuilder.Name = "labelBuilder";
            this.labelBuilder.Size = new Size(100, 20);
            this.labelBuilder.Text = "New builder:";
            this.textBuilder.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.textBuilder.Location = new Point(118, 260);
            this.textBuilder.Name = "textBuilder";
            this.textBuilder.Size = new Size(254, 20);
            this.labelProject.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.labelProject.Location = new Point(12, 289);
            this.labelProject.Name = "labelProject";
            this.labelProject.Size = new Size(100, 20);
            this.labelProject.Text = "New project:";
            this.textProject.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.textProject.Location = new Point(118, 286);
            this.textProject.Name = "textProject";
            this.textProject.Size = new Size(254, 20);
            this.checkTicket.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.checkTicket.Location = new Point(12, 314);
            this.checkTicket.Name = "checkTicket";
            this.checkTicket.Size = new Size(360, 20);
            this.checkTicket.Text = "Create a design service ticket";
            this.checkSaveToDB.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.checkSaveToDB.Location = new Point(12, 338);
            this.checkSaveToDB.Name = "checkSaveToDB";
            this.checkSaveToDB.Size = new Size(360, 20);
            this.checkSaveToDB.Text = "Save the job to TalmeRa";
            this.buttonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonOK.Location = new Point(216, 368);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new Size(75, 23);
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            this.buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonCancel.Location = new Point(297, 368);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(75, 23);
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(384, 403);
            this.Controls.Add(this.gridJob);
            this.Controls.Add(this.labelBuilder);
            this.Controls.Add(this.textBuilder);
            this.Controls.Add(this.labelProject);
            this.Controls.Add(this.textProject);
            this.Controls.Add(this.checkTicket);
            this.Controls.Add(this.checkSaveToDB);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.Name = "BCCJobPropertyDialog";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "TalmeRa Job Properties";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
