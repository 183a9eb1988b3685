namespace Daldaren.UI.Controls
{
    partial class QuickInputControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelTop = new System.Windows.Forms.Panel();
            this.buttonCustomizeQuickInput = new System.Windows.Forms.Button();
            this.panelMain = new System.Windows.Forms.Panel();
            this.panelTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.buttonCustomizeQuickInput);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(246, 34);
            this.panelTop.TabIndex = 0;
            // 
            // buttonCustomizeQuickInput
            // 
            this.buttonCustomizeQuickInput.FlatAppearance.BorderSize = 0;
            this.buttonCustomizeQuickInput.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonCustomizeQuickInput.Location = new System.Drawing.Point(1, 1);
            this.buttonCustomizeQuickInput.Name = "buttonCustomizeQuickInput";
            this.buttonCustomizeQuickInput.Size = new System.Drawing.Size(32, 32);
            this.buttonCustomizeQuickInput.TabIndex = 0;
            this.buttonCustomizeQuickInput.UseVisualStyleBackColor = true;
            // 
            // panelMain
            // 
            this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelMain.Location = new System.Drawing.Point(0, 33);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(246, 414);
            this.panelMain.TabIndex = 1;
            // 
            // QuickInputControl
            // 
            this.Controls.Add(this.panelMain);
            this.Controls.Add(this.panelTop);
            this.Name = "QuickInputControl";
            this.Size = new System.Drawing.Size(246, 447);
            this.panelTop.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.Button buttonCustomizeQuickInput;
        private System.Windows.Forms.Panel panelMain;
    }
}
