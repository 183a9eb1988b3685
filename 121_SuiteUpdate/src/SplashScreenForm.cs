/*
 * A small window with a fixed border and no control box, kept on top and centred on screen,
 * showing a small image beside a status line that callers replace through SetStatusInfo while work
 * runs.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SuiteUpdate
{
    public class SplashScreenForm : Form, ISplashForm
    {
        #region Class Variables
        private PictureBox pictureBox1;
        private Label lbStatusInfo;
        private System.ComponentModel.IContainer components = null;
        #endregion

        #region Constructors

        public SplashScreenForm()
        {
            InitializeComponent();
        }

        #endregion

        #region Public Method
        /// <summary>
        /// The label auto-sizes to the new text. As with any WinForms control, call this from the
        /// thread that created the form.
        /// </summary>
        public void SetStatusInfo(string newStatusText)
        {
            lbStatusInfo.Text = newStatusText;
        }
        #endregion

        #region Private Methods

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SplashScreenForm));
            pictureBox1 = new System.Windows.Forms.PictureBox();
            lbStatusInfo = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)pictureBox1).BeginInit();
            SuspendLayout();
            // 
            // pictureBox1
            // 
            pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            pictureBox1.InitialImage = ((System.Drawing.Image)(resources.GetObject("pictureBox1.InitialImage")));
            pictureBox1.Location = new System.Drawing.Point(12, 12);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new System.Drawing.Size(32, 32);
            pictureBox1.TabIndex = 0;
            pictureBox1.TabStop = false;
            // 
            // lbStatusInfo
            // 
            lbStatusInfo.AutoSize = true;
            lbStatusInfo.Location = new System.Drawing.Point(50, 22);
            lbStatusInfo.Name = "lbStatusInfo";
            lbStatusInfo.Size = new System.Drawing.Size(59, 13);
            lbStatusInfo.TabIndex = 1;
            lbStatusInfo.Text = "Updating...";
            // 
            // SplashScreenForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.Color.White;
            BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            ClientSize = new System.Drawing.Size(329, 54);
            ControlBox = false;
            Controls.Add( lbStatusInfo );
            Controls.Add(pictureBox1);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            Name = "SplashScreenForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "Software Update Utility";
            TopMost = true;
            ((System.ComponentModel.ISupportInitialize)pictureBox1).EndInit();
            ResumeLayout(false);
            PerformLayout();

        }
        #endregion



    }
}
