using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.UI.Controls
{
    /// <summary>
    /// The question a TalmeRa job asks as it closes (TalmeRaCommandHandler.JobAllowedToClose):
    /// save the changes (OK), close without saving (No) or stay (Cancel). A job with a design
    /// service ticket also picks the ticket's new status from the service's statuses (set on the
    /// ticket on OK); a job renamed since its upload says so with its original name.
    /// </summary>
    public class CustomUnsavedChangesDialog : Form
    {
        private readonly IBCCJobInfoProperties _jobInfo;
        private Label labelQuestion;
        private Label labelRenamed;
        private Label labelStatus;
        private ComboBox comboStatus;
        private Button buttonSave;
        private Button buttonDontSave;
        private Button buttonCancel;

        public CustomUnsavedChangesDialog(IBCCJobInfoProperties jobInfo, string jobName, List<string> statusTypes, bool metaDataChanged, string originalName)
        {
            _jobInfo = jobInfo;
            InitializeComponent();
            labelQuestion.Text = string.Format("Save the changes to {0}?", jobName);
            labelRenamed.Visible = metaDataChanged;
            labelRenamed.Text = string.Format("The job was uploaded as {0}.", originalName);

            var ticket = jobInfo?.DesignServiceTicket;
            bool hasTicket = ticket != null && statusTypes != null && statusTypes.Count > 0;
            labelStatus.Visible = comboStatus.Visible = hasTicket;
            if (hasTicket)
            {
                comboStatus.Items.AddRange(statusTypes.ToArray());
                comboStatus.SelectedItem = statusTypes.Contains(ticket.DesignStatus) ? ticket.DesignStatus : statusTypes[0];
            }
        }

        /// <summary>
        /// The ticket status chosen; null when the job has no ticket.
        /// </summary>
        public string SelectedStatus
        {
            get { return comboStatus.Visible ? comboStatus.SelectedItem as string : null; }
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            if (SelectedStatus != null)
            {
                _jobInfo.DesignServiceTicket.DesignStatus = SelectedStatus;
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        private void buttonDontSave_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.No;
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void InitializeComponent()
        {
            this.labelQuestion = new Label();
            this.labelRenamed = new Label();
            this.labelStatus = new Label();
            this.comboStatus = new ComboBox();
            this.buttonSave = new Button();
            this.buttonDontSave = new Button();
            this.buttonCancel = new Button();
            this.SuspendLayout();
            this.labelQuestion.Location = new Point(12, 12);
            this.labelQuestion.Name = "labelQuestion";
            this.labelQuestion.Size = new Size(360, 32);
            this.labelRenamed.Location = new Point(12, 48);
            this.labelRenamed.Name = "labelRenamed";
            this.labelRenamed.Size = new Size(360, 20);
            this.labelStatus.Location = new Point(12, 77);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new Size(120, 20);
            this.labelStatus.Text = "Design status:";
            this.comboStatus.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboStatus.Location = new Point(138, 74);
            this.comboStatus.Name = "comboStatus";
            this.comboStatus.Size = new Size(234, 21);
            this.buttonSave.Location = new Point(135, 110);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new Size(75, 23);
            this.buttonSave.Text = "Save";
            this.buttonSave.Click += new EventHandler(this.buttonSave_Click);
            this.buttonDontSave.Location = new Point(216, 110);
            this.buttonDontSave.Name = "buttonDontSave";
            this.buttonDontSave.Size = new Size(75, 23);
            this.buttonDontSave.Text = "Don't Save";
            this.buttonDontSave.Click += new EventHandler(this.buttonDontSave_Click);
            this.buttonCancel.Location = new Point(297, 110);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(75, 23);
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            this.AcceptButton = this.buttonSave;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(384, 145);
            this.Controls.Add(this.labelQuestion);
            this.Controls.Add(this.labelRenamed);
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.comboStatus);
            this.Controls.Add(this.buttonSave);
            this.Controls.Add(this.buttonDontSave);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CustomUnsavedChangesDialog";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Unsaved Changes";
            this.ResumeLayout(false);
        }
    }
}
