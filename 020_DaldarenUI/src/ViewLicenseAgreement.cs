/*
 * Shows the license agreement as localized RTF in a read-only box, with an optional logo above it
 * and a Close button; clicked links are opened through Process.Start.
 */
using Daldaren.Shared;
using Daldaren.Shared.UI;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;

namespace Daldaren.UI {
  public class ViewLicenseAgreement : System.Windows.Forms.Form {

    private Button btnClose;
    private RichTextBox EULADisplay;
    private PictureBox pctLogo;
    private System.ComponentModel.Container components = null;

    /// <summary>
    /// Displays the end user license agreement
    /// </summary>
    /// <param name="brand"></param>
    public ViewLicenseAgreement(Daldaren.RegData.Brand brand) {
      InitializeComponent();

      var strHeading = LocalizedStrings.Strings.ID.EulaHeading;
      var strEULA = LocalizedStrings.Strings.ID.EulaRTF;
      Icon = ImageArchiveCustom.GetCommonIcon("app.ico");
      var aboutLogo = ImageArchiveCustom.GetImage("logoAbout.png");
      if (aboutLogo != null) {
        pctLogo.Visible = true;
        pctLogo.Width = aboutLogo.Width;
        pctLogo.Height = aboutLogo.Height;
        pctLogo.Image = aboutLogo;
      }
      else {
        pctLogo.Height = 0;
        pctLogo.Visible = false;
      }

      // Moves the text box below the logo and shrinks it by the same amount so its bottom edge
      // stays put. For example, a 50-pixel logo at Top 8 gives logoBottom 66, a Top of 74 and a
      // height of 416 - 66 = 350. With no logo the box moves to Top 24 and loses 16 pixels.
      int logoBottom = pctLogo.Height + 16;
      EULADisplay.Top = pctLogo.Top + logoBottom;
      EULADisplay.Height = EULADisplay.Height - logoBottom;
      this.Text = LocalizedStrings.Strings.Text(strHeading) + " License Agreement";
      EULADisplay.Rtf = LocalizedStrings.Strings.Text(strEULA);
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing) {
      if (disposing) {
        if (components != null) {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Windows designer code")]
    private void InitializeComponent() {
      this.EULADisplay = new System.Windows.Forms.RichTextBox();
      this.btnClose = new System.Windows.Forms.Button();
      this.pctLogo = new System.Windows.Forms.PictureBox();
      this.SuspendLayout();
      // 
      // EULADisplay
      // 
      this.EULADisplay.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.EULADisplay.Location = new System.Drawing.Point(8, 8);
      this.EULADisplay.Name = "EULADisplay";
      this.EULADisplay.ReadOnly = true;
      this.EULADisplay.Size = new System.Drawing.Size(676, 416);
      this.EULADisplay.TabIndex = 0;
      this.EULADisplay.Text = "";
      this.EULADisplay.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.EULADisplay_LinkClicked);
      // 
      // btnClose
      // 
      this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.btnClose.Location = new System.Drawing.Point(608, 432);
      this.btnClose.Name = "btnClose";
      this.btnClose.TabIndex = 1;
      this.btnClose.Text = "Close";
      this.btnClose.Click += new System.EventHandler(this.BtnAccept_Click);
      // 
      // pctLogo
      // 
      this.pctLogo.Location = new System.Drawing.Point(8, 8);
      this.pctLogo.Name = "pctLogo";
      this.pctLogo.TabIndex = 2;
      this.pctLogo.TabStop = false;
      // 
      // ViewLicenseAgreement
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.ClientSize = new System.Drawing.Size(692, 466);
      this.Controls.Add(this.pctLogo);
      this.Controls.Add(this.btnClose);
      this.Controls.Add(this.EULADisplay);
      this.MinimumSize = new System.Drawing.Size(600, 400);
      this.Name = "ViewLicenseAgreement";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "LicenseAgreementDialog";
      this.TopMost = true;
      this.Load += new System.EventHandler(this.LicenseAgreementDialog_Load);
      this.ResumeLayout(false);

    }

    private void LicenseAgreementDialog_Load(object sender, System.EventArgs e) {

    }

    private void BtnAccept_Click(object sender, System.EventArgs e) {
      this.Close();
    }

    private void EULADisplay_LinkClicked(object sender, System.Windows.Forms.LinkClickedEventArgs e) {
      // Hands the clicked link text to Process.Start, which opens it with the program associated
      // with it.
      System.Diagnostics.Process.Start(e.LinkText);
    }
  }
}
