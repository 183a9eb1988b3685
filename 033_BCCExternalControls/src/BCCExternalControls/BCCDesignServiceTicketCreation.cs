using System;
using System.Drawing;
using System.Windows.Forms;
using Daldaren.Shared.DisplayProperties;
using LormeNix.TalmeRa.WebIntegration;

namespace BCCExternalControls
{
    /// <summary>
    /// The dialog that makes a new design service ticket for the job's project (part 033's job
    /// information pane): the service's default ticket for the job's location, builder and
    /// project, edited in a property grid; OK makes it the job's ticket (not yet posted).
    /// </summary>
    public class BCCDesignServiceTicketCreation : Form
    {
        private readonly DisplayBCCJobInformationProperties _props;
        private readonly IDesignServiceTicketData _ticket;
        private PropertyGrid gridTicket;
        private Button buttonOK;
        private Button buttonCancel;

        public BCCDesignServiceTicketCreation(DisplayBCCJobInformationProperties props)
            : this(props, LormeNix.DisplayProperties.ProgramSettings.TalmeRaProperties.BCCIntegrationService as IBCCIntegrationService)
        {
        }

        public BCCDesignServiceTicketCreation(DisplayBCCJobInformationProperties props, IBCCIntegrationService service)
        {
            _props = props ?? throw new ArgumentNullException("props");
            BCCJobInformationProperties job = props.ContainedProperties;
            _ticket = service.NewDefaultDesignServiceTicket(job.LocationId, job.BuilderNumber, job.ProjectId);
            InitializeComponent();
            gridTicket.SelectedObject = _ticket;
        }

        /// <summary>
        /// The ticket being made.
        /// </summary>
        public IDesignServiceTicketData Ticket
        {
            get { return _ticket; }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            _props.ContainedProperties.DesignServiceTicket = _ticket;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void InitializeComponent()
        {
            this.gridTicket = new PropertyGrid();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.SuspendLayout();
            this.gridTicket.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.gridTicket.Location = new Point(12, 12);
            this.gridTicket.Name = "gridTicket";
            this.gridTicket.Size = new Size(360, 300);
            this.gridTicket.ToolbarVisible = false;
            this.buttonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonOK.Location = new Point(216, 324);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new Size(75, 23);
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            this.buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonCancel.Location = new Point(297, 324);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(75, 23);
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(384, 359);
            this.Controls.Add(this.gridTicket);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.Name = "BCCDesignServiceTicketCreation";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Design Service Ticket";
            this.ResumeLayout(false);
        }
    }
}
