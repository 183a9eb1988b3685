namespace Daldaren.Entity
{
  partial class MirroredNameConflict
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.buttonOK = new System.Windows.Forms.Button();
      this.buttonCancel = new System.Windows.Forms.Button();
      this.textBoxComponentName1 = new System.Windows.Forms.TextBox();
      this.labelComponentName1 = new System.Windows.Forms.Label();
      this.labelMirroredName1 = new System.Windows.Forms.Label();
      this.textBoxMirroredName1 = new System.Windows.Forms.TextBox();
      this.labelComponentName2 = new System.Windows.Forms.Label();
      this.textBoxComponentName2 = new System.Windows.Forms.TextBox();
      this.labelMirroredName2 = new System.Windows.Forms.Label();
      this.textBoxMirroredName2 = new System.Windows.Forms.TextBox();
      this.labelCategory1 = new System.Windows.Forms.Label();
      this.labelCategory2 = new System.Windows.Forms.Label();
      this.labelMessage = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // buttonOK
      // 
      this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.buttonOK.Location = new System.Drawing.Point(387, 320);
      this.buttonOK.Name = "buttonOK";
      this.buttonOK.Size = new System.Drawing.Size(75, 23);
      this.buttonOK.TabIndex = 0;
      this.buttonOK.Text = "OK";
      this.buttonOK.UseVisualStyleBackColor = true;
      // 
      // buttonCancel
      // 
      this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.buttonCancel.Location = new System.Drawing.Point(492, 320);
      this.buttonCancel.Name = "buttonCancel";
      this.buttonCancel.Size = new System.Drawing.Size(75, 23);
      this.buttonCancel.TabIndex = 1;
      this.buttonCancel.Text = "Cancel";
      this.buttonCancel.UseVisualStyleBackColor = true;
      // 
      // textBoxComponentName1
      // 
      this.textBoxComponentName1.Location = new System.Drawing.Point(199, 98);
      this.textBoxComponentName1.Name = "textBoxComponentName1";
      this.textBoxComponentName1.Size = new System.Drawing.Size(368, 20);
      this.textBoxComponentName1.TabIndex = 2;
      // 
      // labelComponentName1
      // 
      this.labelComponentName1.Location = new System.Drawing.Point(23, 104);
      this.labelComponentName1.Name = "labelComponentName1";
      this.labelComponentName1.Size = new System.Drawing.Size(170, 14);
      this.labelComponentName1.TabIndex = 3;
      this.labelComponentName1.Text = "label1";
      // 
      // labelMirroredName1
      // 
      this.labelMirroredName1.Location = new System.Drawing.Point(23, 137);
      this.labelMirroredName1.Name = "labelMirroredName1";
      this.labelMirroredName1.Size = new System.Drawing.Size(168, 13);
      this.labelMirroredName1.TabIndex = 5;
      this.labelMirroredName1.Text = "label2";
      // 
      // textBoxMirroredName1
      // 
      this.textBoxMirroredName1.Location = new System.Drawing.Point(199, 131);
      this.textBoxMirroredName1.Name = "textBoxMirroredName1";
      this.textBoxMirroredName1.Size = new System.Drawing.Size(368, 20);
      this.textBoxMirroredName1.TabIndex = 4;
      // 
      // labelComponentName2
      // 
      this.labelComponentName2.Location = new System.Drawing.Point(23, 233);
      this.labelComponentName2.Name = "labelComponentName2";
      this.labelComponentName2.Size = new System.Drawing.Size(165, 13);
      this.labelComponentName2.TabIndex = 7;
      this.labelComponentName2.Text = "label3";
      // 
      // textBoxComponentName2
      // 
      this.textBoxComponentName2.Location = new System.Drawing.Point(199, 226);
      this.textBoxComponentName2.Name = "textBoxComponentName2";
      this.textBoxComponentName2.Size = new System.Drawing.Size(368, 20);
      this.textBoxComponentName2.TabIndex = 6;
      // 
      // labelMirroredName2
      // 
      this.labelMirroredName2.Location = new System.Drawing.Point(23, 265);
      this.labelMirroredName2.Name = "labelMirroredName2";
      this.labelMirroredName2.Size = new System.Drawing.Size(162, 13);
      this.labelMirroredName2.TabIndex = 9;
      this.labelMirroredName2.Text = "label4";
      // 
      // textBoxMirroredName2
      // 
      this.textBoxMirroredName2.Location = new System.Drawing.Point(199, 259);
      this.textBoxMirroredName2.Name = "textBoxMirroredName2";
      this.textBoxMirroredName2.Size = new System.Drawing.Size(368, 20);
      this.textBoxMirroredName2.TabIndex = 8;
      // 
      // labelCategory1
      // 
      this.labelCategory1.AutoSize = true;
      this.labelCategory1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.labelCategory1.Location = new System.Drawing.Point(26, 67);
      this.labelCategory1.Name = "labelCategory1";
      this.labelCategory1.Size = new System.Drawing.Size(98, 16);
      this.labelCategory1.TabIndex = 10;
      this.labelCategory1.Text = "Component 1";
      // 
      // labelCategory2
      // 
      this.labelCategory2.AutoSize = true;
      this.labelCategory2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.labelCategory2.Location = new System.Drawing.Point(26, 201);
      this.labelCategory2.Name = "labelCategory2";
      this.labelCategory2.Size = new System.Drawing.Size(98, 16);
      this.labelCategory2.TabIndex = 11;
      this.labelCategory2.Text = "Component 2";
      // 
      // labelMessage
      // 
      this.labelMessage.AutoSize = true;
      this.labelMessage.Location = new System.Drawing.Point(26, 22);
      this.labelMessage.Name = "labelMessage";
      this.labelMessage.Size = new System.Drawing.Size(35, 13);
      this.labelMessage.TabIndex = 12;
      this.labelMessage.Text = "label1";
      // 
      // MirroredNameConflict
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(584, 355);
      this.Controls.Add(this.labelMessage);
      this.Controls.Add(this.labelCategory2);
      this.Controls.Add(this.labelCategory1);
      this.Controls.Add(this.labelMirroredName2);
      this.Controls.Add(this.textBoxMirroredName2);
      this.Controls.Add(this.labelComponentName2);
      this.Controls.Add(this.textBoxComponentName2);
      this.Controls.Add(this.labelMirroredName1);
      this.Controls.Add(this.textBoxMirroredName1);
      this.Controls.Add(this.labelComponentName1);
      this.Controls.Add(this.textBoxComponentName1);
      this.Controls.Add(this.buttonCancel);
      this.Controls.Add(this.buttonOK);
      this.Name = "MirroredNameConflict";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "Resolve Mirrored Name Conflict";
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion
    private System.Windows.Forms.Button buttonOK;
    private System.Windows.Forms.Button buttonCancel;
    public System.Windows.Forms.TextBox textBoxComponentName1;
    public System.Windows.Forms.TextBox textBoxMirroredName1;
    public System.Windows.Forms.TextBox textBoxComponentName2;
    public System.Windows.Forms.TextBox textBoxMirroredName2;
    public System.Windows.Forms.Label labelCategory1;
    public System.Windows.Forms.Label labelCategory2;
    private System.Windows.Forms.Label labelMirroredName1;
    private System.Windows.Forms.Label labelComponentName2;
    private System.Windows.Forms.Label labelMirroredName2;
    private System.Windows.Forms.Label labelMessage;
    private System.Windows.Forms.Label labelComponentName1;
  }
}
