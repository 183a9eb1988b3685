using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces;

// The document portal's dialogs that the file commands' portal check-in and check-out show
// (written from their callers, FileCommandHandler.PortalAndRecentJobs; no part declares them).
namespace Daldaren.UI.Controls
{
    /// <summary>
    /// Asks for the portal's address and the user's name and password.
    /// </summary>
    public class PortalLoginForm : Form
    {
        private readonly TextBox addressBox = new TextBox();
        private readonly TextBox userNameBox = new TextBox();
        private readonly TextBox passwordBox = new TextBox { UseSystemPasswordChar = true };

        /// <summary>
        /// A login to the portal of the address (empty: the user types it).
        /// </summary>
        public PortalLoginForm(Form owner, string portalAddress)
        {
            Owner = owner;
            Text = Strings.Text(Strings.ID.PORTAL_LOGIN).Replace("&", string.Empty);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(360, 140);

            addressBox.Text = portalAddress ?? string.Empty;
            AddRow("Portal", addressBox, 10);
            AddRow("User name", userNameBox, 40);
            AddRow("Password", passwordBox, 70);

            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(194, 105), Size = new Size(75, 25) };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(275, 105), Size = new Size(75, 25) };
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        private void AddRow(string caption, TextBox box, int top)
        {
            Controls.Add(new Label { Text = caption, Location = new Point(10, top + 3), Size = new Size(80, 20) });
            box.Location = new Point(95, top);
            box.Size = new Size(255, 20);
            Controls.Add(box);
        }

        public string PortalAddress => addressBox.Text.Trim();

        public string UserName => userNameBox.Text.Trim();

        public string Password => passwordBox.Text;
    }

    /// <summary>
    /// Lists the portal's jobs and the documents of the job picked: the user picks a job (to check
    /// a new document in under it) or one of its documents (to check it out).
    /// </summary>
    public class PortalJobsForm : Form
    {
        private readonly IPortalIntegrationAddIn portal;
        private readonly ListBox jobsList = new ListBox();
        private readonly ListBox documentsList = new ListBox();

        public PortalJobsForm(IPortalIntegrationAddIn portal)
        {
            this.portal = portal;
            Text = Strings.Text(Strings.ID.PORTAL_SERVICES).Replace("&", string.Empty);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(520, 320);

            jobsList.Location = new Point(10, 10);
            jobsList.Size = new Size(245, 265);
            documentsList.Location = new Point(265, 10);
            documentsList.Size = new Size(245, 265);
            jobsList.DisplayMember = documentsList.DisplayMember = "Value";
            jobsList.SelectedIndexChanged += (s, e) => ShowDocumentsOfJob();
            documentsList.DoubleClick += (s, e) => { if (SelectedDocumentID != 0) { DialogResult = DialogResult.OK; Close(); } };
            Controls.Add(jobsList);
            Controls.Add(documentsList);

            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(354, 285), Size = new Size(75, 25) };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(435, 285), Size = new Size(75, 25) };
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;

            foreach (KeyValuePair<int, string> job in (portal?.GetJobs() ?? new Dictionary<int, string>()).OrderBy(j => j.Value, StringComparer.CurrentCultureIgnoreCase))
                jobsList.Items.Add(job);
        }

        private void ShowDocumentsOfJob()
        {
            documentsList.Items.Clear();
            if (SelectedJobID == 0)
                return;
            foreach (KeyValuePair<int, string> document in (portal.GetDocumentsForJob(SelectedJobID) ?? new Dictionary<int, string>()).OrderBy(d => d.Value, StringComparer.CurrentCultureIgnoreCase))
                documentsList.Items.Add(document);
        }

        /// <summary>The job picked; 0 when none is.</summary>
        public int SelectedJobID => jobsList.SelectedItem is KeyValuePair<int, string> job ? job.Key : 0;

        /// <summary>The document picked; 0 when none is.</summary>
        public int SelectedDocumentID => documentsList.SelectedItem is KeyValuePair<int, string> document ? document.Key : 0;

        /// <summary>The file name of the document picked; null when none is.</summary>
        public string SelectedDocumentName => documentsList.SelectedItem is KeyValuePair<int, string> document ? document.Value : null;
    }
}
