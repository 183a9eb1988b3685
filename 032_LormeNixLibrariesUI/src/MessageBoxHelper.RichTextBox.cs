/*
 * Shows text in a read-only, unwrapped rich text box inside a modal dialog and reports how it was
 * closed. Show builds a fresh form in a shared static field, fills caption, text and export path,
 * blocks on ShowDialog and returns the shared result, which stays Cancel unless OK is pressed. The
 * Export button appears only for a non-empty path.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;

namespace LormeNix.Libraries.UI
{
  public class RichTextMessageBox : Form
  {
    private static DialogResult returnValue = DialogResult.Cancel;
    private static RichTextMessageBox box;
    private IContainer components;
    private RichTextBox richTextBox_Message;
    private Button button_Ok;
    private Button button_Export;
    private string errorLogPath;

    private RichTextMessageBox()
    {
      this.InitializeComponent();
      this.FormClosing += ErrorMessageBox_FormClosing;
      this.Load += ErrorMessageBox_Load;
    }

    private void ErrorMessageBox_Load(object sender, EventArgs e)
    {
    }

    private void ErrorMessageBox_FormClosing(object sender, FormClosingEventArgs e)
    {
    }

    public static DialogResult Show(string caption, string msgText, string filePath)
    {
      // Reset before each showing, so closing without OK yields Cancel even after an earlier OK.
      RichTextMessageBox.returnValue = DialogResult.Cancel;
      RichTextMessageBox.box = new RichTextMessageBox();
      RichTextMessageBox.box.Text = caption;
      RichTextMessageBox.box.richTextBox_Message.Text = msgText;
      RichTextMessageBox.box.errorLogPath = filePath;
      RichTextMessageBox.box.button_Export.Visible = !string.IsNullOrEmpty(filePath);
      RichTextMessageBox.box.ShowDialog();
      RichTextMessageBox.box.Dispose();

      return RichTextMessageBox.returnValue;
    }

    private void button_Ok_Click(object sender, EventArgs e)
    {
      // Disposing the modal form ends ShowDialog in Show, which then returns this OK.
      RichTextMessageBox.returnValue = DialogResult.OK;
      RichTextMessageBox.box.Dispose();
    }

    private void button_Export_Click(object sender, EventArgs e)
    {
      // Joining the Lines array writes the box's line breaks as the platform newline.
      string contents = String.Join(Environment.NewLine, this.richTextBox_Message.Lines);
      try
      {
        File.WriteAllText(this.errorLogPath, contents);

        // Open the text file
        Process.Start(this.errorLogPath);
      }
      catch (Exception ex)
      {
        // Write or open failures are shown here and the dialog stays open.
        MessageBox.Show(this, ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (this.components != null))
        this.components.Dispose();
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.richTextBox_Message = new RichTextBox();
      this.button_Ok = new Button();
      this.button_Export = new Button();
      this.SuspendLayout();
      // 
      // richTextBox_Message
      // 
      this.richTextBox_Message.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
                  | AnchorStyles.Left)
                  | AnchorStyles.Right));
      this.richTextBox_Message.BackColor = SystemColors.Window;
      this.richTextBox_Message.Cursor = Cursors.Default;
      this.richTextBox_Message.Location = new Point(13, 13);
      this.richTextBox_Message.Name = "richTextBox_Message";
      this.richTextBox_Message.ReadOnly = true;
      this.richTextBox_Message.Size = new Size(398, 179);
      this.richTextBox_Message.TabIndex = 0;
      this.richTextBox_Message.TabStop = false;
      this.richTextBox_Message.Text = "";
      this.richTextBox_Message.WordWrap = false;
      // 
      // button_Ok
      // 
      this.button_Ok.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
      this.button_Ok.Location = new Point(255, 198);
      this.button_Ok.Name = "button_Ok";
      this.button_Ok.Size = new Size(75, 23);
      this.button_Ok.TabIndex = 1;
      this.button_Ok.Text = "OK";
      this.button_Ok.UseVisualStyleBackColor = true;
      this.button_Ok.Click += new EventHandler(this.button_Ok_Click);
      // 
      // button_Export
      // 
      this.button_Export.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
      this.button_Export.Location = new Point(336, 198);
      this.button_Export.Name = "button_Export";
      this.button_Export.Size = new Size(75, 23);
      this.button_Export.TabIndex = 2;
      this.button_Export.Text = "Export...";
      this.button_Export.UseVisualStyleBackColor = true;
      this.button_Export.Click += new EventHandler(this.button_Export_Click);
      // 
      // RichTextMessageBox
      // 
      this.AcceptButton = this.button_Ok;
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.ClientSize = new Size(423, 233);
      this.Controls.Add((Control)this.button_Export);
      this.Controls.Add((Control)this.button_Ok);
      this.Controls.Add((Control)this.richTextBox_Message);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.MinimumSize = new Size(225, 151);
      this.Name = nameof(RichTextMessageBox);
      this.ShowIcon = false;
      this.SizeGripStyle = SizeGripStyle.Show;
      this.StartPosition = FormStartPosition.CenterParent;
      this.Text = "Error";
      this.ResumeLayout(false);
    }
  }
}
