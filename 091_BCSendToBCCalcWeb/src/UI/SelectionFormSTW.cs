/*
 * A dialog that collects the target site, the organization, builder and project IDs, and a file
 * name for a send. Each control's TextChanged handler copies its text into a public property,
 * which the caller reads after ShowDialog returns OK. A numeric box whose text stops parsing is
 * reset to the last valid value. The constructor replaces the designer defaults with its own
 * starting values and fills the site list.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BCSendToBCCalcWeb.UI
{
    public class SelectionFormSTW : Form
    {
        public SelectionFormSTW()
        {
            // InitializeComponent must run first because it creates the controls and attaches the
            // handlers. Setting cboSite.Text below therefore also updates SitePath through
            // cboSite_TextChanged and replaces the designer's starting site text.
            InitializeComponent();

            this.OrganizationID = 1000;
            this.BuilderID = 2;
            this.ProjectID = 1;
            txtOrgID.Text = this.OrganizationID.ToString();
            this.SitePath = calcconnectSite;
            cboSite.Text = this.SitePath;

            // Entries appear in the order debug, calcconnect, int. Picking one changes the text,
            // which raises TextChanged, and that text becomes SitePath.
            cboSite.Items.Add( debugSite );
            cboSite.Items.Add( calcconnectSite );
            cboSite.Items.Add( intSite );
        }

        public int OrganizationID { get; set; }
        public int BuilderID { get; set; }

        public int ProjectID { get; set; }

        public string SitePath { get; set; }

        /// <summary>
        /// Stays null until the file name box is edited; DoSend treats null as empty.
        /// </summary>
        public string FileName { get; set; }

        public string debugSite = "https://localhost:44300/";
        public string calcconnectSite = "https://calc-connect.example/";
        public string intSite = "https://calc-int.example/";

        /// <summary>
        /// Reverting inside the handler raises TextChanged again, this time with text that parses.
        /// An empty box also fails to parse, so deleting 1000 one digit at a time goes 100, 10, 1
        /// and then snaps back to 1.
        /// </summary>
        private void txtOrgID_TextChanged( object sender, EventArgs e )
        {
            int orgID;
            if (int.TryParse( txtOrgID.Text, out orgID ))
            {
                OrganizationID = orgID;
            }
            else
            {
                txtOrgID.Text = OrganizationID.ToString();
            }
        }

        private void cboSite_TextChanged( object sender, EventArgs e )
        {
            this.SitePath = cboSite.Text;
        }

        private void btnOK_Click( object sender, EventArgs e )
        {
            // Closing with the title bar button instead leaves DialogResult as Cancel, so the
            // caller skips the send.
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Follows the same parse-or-revert rule as the organization ID.
        /// </summary>
        private void txtBuilderID_TextChanged( object sender, EventArgs e )
        {
            int result;
            if (int.TryParse( txtBuilderID.Text, out result ))
            {
                BuilderID = result;
            }
            else
            {
                txtBuilderID.Text = BuilderID.ToString();
            }
        }

        private void txtProjectID_TextChanged( object sender, EventArgs e )
        {
            int result;
            if (int.TryParse( txtProjectID.Text, out result ))
            {
                ProjectID = result;
            }
            else
            {
                txtProjectID.Text = ProjectID.ToString();
            }
        }

        private void txtFileName_TextChanged( object sender, EventArgs e )
        {
            FileName = txtFileName.Text;
        }

        private IContainer components = null;

        protected override void Dispose( bool disposing )
        {
            if (disposing && ( components != null ))
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Lays out the controls. AcceptButton makes Enter act as OK, and the handlers attached
        /// here keep the properties in sync from construction on.
        /// </summary>
        private void InitializeComponent()
        {
            this.cboSite = new ComboBox();
            this.label1 = new Label();
            this.label2 = new Label();
            this.txtOrgID = new TextBox();
            this.label3 = new Label();
            this.label4 = new Label();
            this.btnOK = new Button();
            this.txtBuilderID = new TextBox();
            this.label5 = new Label();
            this.txtProjectID = new TextBox();
            this.label6 = new Label();
            this.txtFileName = new TextBox();
            this.label7 = new Label();
            this.SuspendLayout();
            // 
            // cboSite
            // 
            this.cboSite.FormattingEnabled = true;
            this.cboSite.Location = new Point( 100, 10 );
            this.cboSite.Name = "cboSite";
            this.cboSite.Size = new Size( 360, 21 );
            this.cboSite.TabIndex = 0;
            this.cboSite.Text = "https://localhost:44300/";
            this.cboSite.TextChanged += new EventHandler( this.cboSite_TextChanged );
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point( 13, 13 );
            this.label1.Name = "label1";
            this.label1.Size = new Size( 53, 13 );
            this.label1.TabIndex = 1;
            this.label1.Text = "Site Parh:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point( 16, 42 );
            this.label2.Name = "label2";
            this.label2.Size = new Size( 83, 13 );
            this.label2.TabIndex = 2;
            this.label2.Text = "Organization ID:";
            // 
            // txtOrgID
            // 
            this.txtOrgID.Location = new Point( 100, 39 );
            this.txtOrgID.Name = "txtOrgID";
            this.txtOrgID.Size = new Size( 63, 20 );
            this.txtOrgID.TabIndex = 3;
            this.txtOrgID.Text = "1000";
            this.txtOrgID.TextChanged += new EventHandler( this.txtOrgID_TextChanged );
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point( 170, 34 );
            this.label3.Name = "label3";
            this.label3.Size = new Size( 57, 13 );
            this.label3.TabIndex = 4;
            this.label3.Text = "1000 = CA";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point( 170, 52 );
            this.label4.Name = "label4";
            this.label4.Size = new Size( 58, 13 );
            this.label4.TabIndex = 5;
            this.label4.Text = "1007 = US";
            // 
            // btnOK
            // 
            this.btnOK.Location = new Point( 385, 42 );
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size( 75, 23 );
            this.btnOK.TabIndex = 6;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler( this.btnOK_Click );
            // 
            // txtBuilderID
            // 
            this.txtBuilderID.Location = new Point( 100, 68 );
            this.txtBuilderID.Name = "txtBuilderID";
            this.txtBuilderID.Size = new Size( 63, 20 );
            this.txtBuilderID.TabIndex = 8;
            this.txtBuilderID.Text = "2";
            this.txtBuilderID.TextChanged += new EventHandler( this.txtBuilderID_TextChanged );
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new Point( 16, 71 );
            this.label5.Name = "label5";
            this.label5.Size = new Size( 56, 13 );
            this.label5.TabIndex = 7;
            this.label5.Text = "Builder ID:";
            // 
            // txtProjectID
            // 
            this.txtProjectID.Location = new Point( 100, 97 );
            this.txtProjectID.Name = "txtProjectID";
            this.txtProjectID.Size = new Size( 63, 20 );
            this.txtProjectID.TabIndex = 10;
            this.txtProjectID.Text = "1";
            this.txtProjectID.TextChanged += new EventHandler( this.txtProjectID_TextChanged );
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new Point( 16, 100 );
            this.label6.Name = "label6";
            this.label6.Size = new Size( 57, 13 );
            this.label6.TabIndex = 9;
            this.label6.Text = "Project ID:";
            // 
            // txtFileName
            // 
            this.txtFileName.Location = new Point( 100, 126 );
            this.txtFileName.Name = "txtFileName";
            this.txtFileName.Size = new Size( 360, 20 );
            this.txtFileName.TabIndex = 12;
            this.txtFileName.TextChanged += new EventHandler( this.txtFileName_TextChanged );
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new Point( 16, 129 );
            this.label7.Name = "label7";
            this.label7.Size = new Size( 55, 13 );
            this.label7.TabIndex = 11;
            this.label7.Text = "File name:";
            // 
            // SelectionFormSTW
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF( 6F, 13F );
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size( 471, 171 );
            this.Controls.Add( this.txtFileName );
            this.Controls.Add( this.label7 );
            this.Controls.Add( this.txtProjectID );
            this.Controls.Add( this.label6 );
            this.Controls.Add( this.txtBuilderID );
            this.Controls.Add( this.label5 );
            this.Controls.Add( this.btnOK );
            this.Controls.Add( this.label4 );
            this.Controls.Add( this.label3 );
            this.Controls.Add( this.txtOrgID );
            this.Controls.Add( this.label2 );
            this.Controls.Add( this.label1 );
            this.Controls.Add( this.cboSite );
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectionFormSTW";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Send The Web";
            this.ResumeLayout( false );
            this.PerformLayout();
        }

        private ComboBox cboSite;
        private Label label1;
        private Label label2;
        private TextBox txtOrgID;
        private Label label3;
        private Label label4;
        private Button btnOK;
        private TextBox txtBuilderID;
        private Label label5;
        private TextBox txtProjectID;
        private Label label6;
        private TextBox txtFileName;
        private Label label7;
    }
}
