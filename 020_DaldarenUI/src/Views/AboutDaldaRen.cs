using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;
using System.Security.Principal;
using System.Security;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Daldaren.UI.Views
{
    public class AboutDaldaRen : System.Windows.Forms.Form
	{
		private System.Windows.Forms.PictureBox pctLogo;
		private System.Windows.Forms.Label lblVersion;
		private System.Windows.Forms.Label lblCopyright;
		private System.Windows.Forms.Label lblLicensedTo;
		private System.Windows.Forms.Button btnAdvancedInfo;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Label lblWarning;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label lblOperatingSystem;
		private System.Windows.Forms.Label lblRAM;
		private System.Windows.Forms.Label lblDiskSpace;
		private System.Windows.Forms.Label lblPrintersInstalled;
		private System.Windows.Forms.ListBox lstProductsInstalled;
		private System.Windows.Forms.Label lblPatchesInstalled;
		private System.Windows.Forms.ListBox lstPatchesApplied;
		private System.Windows.Forms.Label lblProcessor;
		private System.Windows.Forms.Panel pnlLicense;
		private System.Windows.Forms.Label lblLicensee;
		private System.Windows.Forms.Label lblProductName;
        private System.Windows.Forms.ListBox lstPrinters;
        private System.Windows.Forms.Label lblProductsInstalled;
        private System.Windows.Forms.Label lblActivationStatus;
        private System.Windows.Forms.ListBox lstActivation;
        private Image logoImage;
        /// <summary>
        /// Whether the dialog is currently widened to show the system-info panel; it starts false,
        /// matching the narrow width set in Load.
        /// </summary>
        private bool AdvancedView;
        /// <summary>
        /// Created once in the constructor and only read when the advanced panel is opened.
        /// </summary>
        private RegData.SystemInfo sysInfo;
        private Label lblBitSize;
        private LinkLabel xBimLicenseLink;
        private LinkLabel esentLicenseLink;
        private LinkLabel log4NetLicenseLink;
        private LinkLabel sharpZipLipLicenseLink;
        private Label contains;
        private Label xBimLabel;
        private Label esentLabel;
        private Label log4netLabel;
        private Label sharpziplipLabel;
        /// <summary>
        /// Shared by SetToolTip and the activation list; it is created inside components, so
        /// disposing components also disposes it.
        /// </summary>
        private ToolTip hoverTip;
        private IContainer components;

	    public AboutDaldaRen()
		{
			InitializeComponent();

			sysInfo = new RegData.SystemInfo();
            RegData.BuildInfo buildInfo = new RegData.BuildInfo();

             
            // The picture box is resized to the image's own size, replacing the designer's
            // 400x123.
            logoImage = Shared.ImageArchiveCustom.GetImage("logoAbout.png");
            pctLogo.Width = logoImage.Width;
            pctLogo.Height = logoImage.Height;
            pctLogo.Image = logoImage;
			
			lblProductName.Text = LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.ABOUT_DALDAREN_TITLE) + " " + LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.BASIC_DALDAREN);

			object[] attribs = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
			if (attribs != null && attribs.Length > 0)
			{
				lblCopyright.Text = ((AssemblyCopyrightAttribute)attribs[0]).Copyright;
			}

			// The Viewer PowerPack does not contain copyrights info
			if (Daldaren.Security.SecurityChecker.IsViewerApplication)
			{
				// The form shrinks by the label's height before Load runs, so Load captures this
				// reduced height as both the minimum and the maximum.
				this.Height -= lblCopyright.Height;
				lblCopyright.Visible = false;
			}

			this.Text = LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.ABOUT_DIALOG); 
			lblVersion.Text = LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.VERSION) + " " + buildInfo.MISHD;
			lblLicensee.Text = sysInfo.Licensee + Environment.NewLine + sysInfo.Organization;
			lblWarning.Text = LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.COPYRIGHT_WARNING);
			lblLicensedTo.Text = LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.LICENSED_TO);
			btnAdvancedInfo.Text = LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.ADVANCED_INFORMATION) + " >>";
			lblOperatingSystem.Text = LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.OPERATING_SYSTEM);
			lblProcessor.Text = LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.PROCESSOR);
			lblRAM.Text = LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.RAM);
			lblDiskSpace.Text = LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.HARD_DISK_SPACE_USED__AVAILABLE);
			lblPrintersInstalled.Text = LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.PRINTERS_INSTALLED);
			lblProductsInstalled.Text = LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.PRODUCTS_INSTALLED);
			lblPatchesInstalled.Text = LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.SOFTWARE_PATCHES_APPLIED);
			lblActivationStatus.Text = LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.ACTIVATION_STATUS);

            if (Daldaren.Security.SecurityChecker.IsStructure)
            {
                xBimLabel.Text = LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.ABOUT_XBIM);
                esentLabel.Text = LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.ABOUT_ESENT);
                log4netLabel.Text = LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.ABOUT_LOG4NET);
                sharpziplipLabel.Text = LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.ABOUT_SHARPZIPLIP);

                xBimLicenseLink.Text = "https://github.com/xBimTeam/XbimEssentials/blob/master/LICENCE.md";
                esentLicenseLink.Text = "https://managedesent.codeplex.com/license";
                log4NetLicenseLink.Text = "http://logging.apache.org/log4net/license.html";
                sharpZipLipLicenseLink.Text = "https://icsharpcode.github.io/SharpZipLib/";

                contains.Text = LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.ABOUT_CONTAINS);

                // Tooltips are set after the texts, because SetToolTip measures the current text.
                SetToolTip(xBimLicenseLink);
                SetToolTip(esentLicenseLink);
                SetToolTip(log4NetLicenseLink);
                SetToolTip(sharpZipLipLicenseLink);
                SetToolTip(xBimLabel);
                SetToolTip(esentLabel);
                SetToolTip(log4netLabel);
                SetToolTip(sharpziplipLabel);
            }
            else
            {
                xBimLabel.Hide();
                xBimLicenseLink.Hide();
                esentLabel.Hide();
                esentLicenseLink.Hide();
                log4netLabel.Hide();
                log4NetLicenseLink.Hide();
                sharpziplipLabel.Hide();
                sharpZipLipLicenseLink.Hide();
                contains.Hide();
            }
		}

        /// <summary>
        /// Measures the label's text in its font and, only when the text is wider than the label,
        /// attaches the full text as a hover tip so that clipped text can still be read; text that
        /// fits gets no tip. Link labels pass through here as well, since LinkLabel derives from
        /// Label.
        /// </summary>
        private void SetToolTip(Label label)
        {
            using (Graphics g = CreateGraphics())
            {
                SizeF labelSize = g.MeasureString(label.Text, label.Font);
                bool widthToHigh = labelSize.Width > label.Width;
                if (widthToHigh)
                {
                    hoverTip.SetToolTip(label, label.Text);
                }
            }
        }

	    protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Designer layout: the left column ends before panel1 at x=419, and the width limits in
		/// the Load handler depend on that X position.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Daldaren.UI.Views.AboutDaldaRen));
            this.pctLogo = new System.Windows.Forms.PictureBox();
            this.lblVersion = new System.Windows.Forms.Label();
            this.lblCopyright = new System.Windows.Forms.Label();
            this.lblLicensedTo = new System.Windows.Forms.Label();
            this.btnAdvancedInfo = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.lblWarning = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblBitSize = new System.Windows.Forms.Label();
            this.lstActivation = new System.Windows.Forms.ListBox();
            this.lblActivationStatus = new System.Windows.Forms.Label();
            this.lstPrinters = new System.Windows.Forms.ListBox();
            this.lstPatchesApplied = new System.Windows.Forms.ListBox();
            this.lblPatchesInstalled = new System.Windows.Forms.Label();
            this.lstProductsInstalled = new System.Windows.Forms.ListBox();
            this.lblProductsInstalled = new System.Windows.Forms.Label();
            this.lblPrintersInstalled = new System.Windows.Forms.Label();
            this.lblDiskSpace = new System.Windows.Forms.Label();
            this.lblRAM = new System.Windows.Forms.Label();
            this.lblProcessor = new System.Windows.Forms.Label();
            this.lblOperatingSystem = new System.Windows.Forms.Label();
            this.pnlLicense = new System.Windows.Forms.Panel();
            this.lblLicensee = new System.Windows.Forms.Label();
            this.lblProductName = new System.Windows.Forms.Label();
            this.xBimLicenseLink = new System.Windows.Forms.LinkLabel();
            this.esentLicenseLink = new System.Windows.Forms.LinkLabel();
            this.log4NetLicenseLink = new System.Windows.Forms.LinkLabel();
            this.sharpZipLipLicenseLink = new System.Windows.Forms.LinkLabel();
            this.contains = new System.Windows.Forms.Label();
            this.xBimLabel = new System.Windows.Forms.Label();
            this.esentLabel = new System.Windows.Forms.Label();
            this.log4netLabel = new System.Windows.Forms.Label();
            this.sharpziplipLabel = new System.Windows.Forms.Label();
            this.hoverTip = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pctLogo)).BeginInit();
            this.panel1.SuspendLayout();
            this.pnlLicense.SuspendLayout();
            this.SuspendLayout();
            // 
            // pctLogo
            // 
            this.pctLogo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pctLogo.Location = new System.Drawing.Point(8, 8);
            this.pctLogo.Name = "pctLogo";
            this.pctLogo.Size = new System.Drawing.Size(400, 123);
            this.pctLogo.TabIndex = 0;
            this.pctLogo.TabStop = false;
            // 
            // lblVersion
            // 
            this.lblVersion.Location = new System.Drawing.Point(8, 153);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(352, 16);
            this.lblVersion.TabIndex = 3;
            this.lblVersion.Text = "Version:";
            // 
            // lblCopyright
            // 
            this.lblCopyright.Location = new System.Drawing.Point(8, 184);
            this.lblCopyright.Name = "lblCopyright";
            this.lblCopyright.Size = new System.Drawing.Size(360, 59);
            this.lblCopyright.TabIndex = 4;
            // 
            // lblLicensedTo
            // 
            this.lblLicensedTo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblLicensedTo.Location = new System.Drawing.Point(8, 338);
            this.lblLicensedTo.Name = "lblLicensedTo";
            this.lblLicensedTo.Size = new System.Drawing.Size(352, 20);
            this.lblLicensedTo.TabIndex = 5;
            this.lblLicensedTo.Text = "This product licensed to:";
            // 
            // btnAdvancedInfo
            // 
            this.btnAdvancedInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnAdvancedInfo.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnAdvancedInfo.Location = new System.Drawing.Point(8, 410);
            this.btnAdvancedInfo.Name = "btnAdvancedInfo";
            this.btnAdvancedInfo.Size = new System.Drawing.Size(144, 24);
            this.btnAdvancedInfo.TabIndex = 2;
            this.btnAdvancedInfo.Text = "Advanced Information >>";
            this.btnAdvancedInfo.Click += new System.EventHandler(this.btnAdvancedInfo_Click);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnOK.Location = new System.Drawing.Point(272, 410);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(88, 24);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // lblWarning
            // 
            this.lblWarning.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblWarning.Location = new System.Drawing.Point(8, 442);
            this.lblWarning.Name = "lblWarning";
            this.lblWarning.Size = new System.Drawing.Size(352, 80);
            this.lblWarning.TabIndex = 10;
            this.lblWarning.Text = resources.GetString("lblWarning.Text");
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this.lblBitSize);
            this.panel1.Controls.Add(this.lstActivation);
            this.panel1.Controls.Add(this.lblActivationStatus);
            this.panel1.Controls.Add(this.lstPrinters);
            this.panel1.Controls.Add(this.lstPatchesApplied);
            this.panel1.Controls.Add(this.lblPatchesInstalled);
            this.panel1.Controls.Add(this.lstProductsInstalled);
            this.panel1.Controls.Add(this.lblProductsInstalled);
            this.panel1.Controls.Add(this.lblPrintersInstalled);
            this.panel1.Controls.Add(this.lblDiskSpace);
            this.panel1.Controls.Add(this.lblRAM);
            this.panel1.Controls.Add(this.lblProcessor);
            this.panel1.Controls.Add(this.lblOperatingSystem);
            this.panel1.Location = new System.Drawing.Point(419, 8);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(352, 508);
            this.panel1.TabIndex = 11;
            // 
            // lblBitSize
            // 
            this.lblBitSize.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblBitSize.Location = new System.Drawing.Point(8, 53);
            this.lblBitSize.Name = "lblBitSize";
            this.lblBitSize.Size = new System.Drawing.Size(336, 16);
            this.lblBitSize.TabIndex = 18;
            this.lblBitSize.Text = "CPU Architecture:";
            // 
            // lstActivation
            // 
            this.lstActivation.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lstActivation.Location = new System.Drawing.Point(8, 405);
            this.lstActivation.Name = "lstActivation";
            this.lstActivation.Size = new System.Drawing.Size(336, 95);
            this.lstActivation.TabIndex = 17;
            // 
            // lblActivationStatus
            // 
            this.lblActivationStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lblActivationStatus.Location = new System.Drawing.Point(6, 386);
            this.lblActivationStatus.Name = "lblActivationStatus";
            this.lblActivationStatus.Size = new System.Drawing.Size(336, 16);
            this.lblActivationStatus.TabIndex = 16;
            this.lblActivationStatus.Text = "Activation Status:";
            this.lblActivationStatus.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // lstPrinters
            // 
            this.lstPrinters.Location = new System.Drawing.Point(8, 96);
            this.lstPrinters.Name = "lstPrinters";
            this.lstPrinters.Size = new System.Drawing.Size(336, 43);
            this.lstPrinters.TabIndex = 14;
            this.lstPrinters.TabStop = false;
            // 
            // lstPatchesApplied
            // 
            this.lstPatchesApplied.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lstPatchesApplied.Location = new System.Drawing.Point(8, 328);
            this.lstPatchesApplied.Name = "lstPatchesApplied";
            this.lstPatchesApplied.Size = new System.Drawing.Size(336, 56);
            this.lstPatchesApplied.TabIndex = 8;
            this.lstPatchesApplied.TabStop = false;
            this.lstPatchesApplied.Visible = false;
            // 
            // lblPatchesInstalled
            // 
            this.lblPatchesInstalled.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lblPatchesInstalled.Location = new System.Drawing.Point(5, 308);
            this.lblPatchesInstalled.Name = "lblPatchesInstalled";
            this.lblPatchesInstalled.Size = new System.Drawing.Size(336, 16);
            this.lblPatchesInstalled.TabIndex = 7;
            this.lblPatchesInstalled.Text = "Software Patches Applied:";
            this.lblPatchesInstalled.Visible = false;
            // 
            // lstProductsInstalled
            // 
            this.lstProductsInstalled.Location = new System.Drawing.Point(9, 164);
            this.lstProductsInstalled.Name = "lstProductsInstalled";
            this.lstProductsInstalled.Size = new System.Drawing.Size(336, 69);
            this.lstProductsInstalled.TabIndex = 6;
            this.lstProductsInstalled.TabStop = false;
            // 
            // lblProductsInstalled
            // 
            this.lblProductsInstalled.Location = new System.Drawing.Point(8, 145);
            this.lblProductsInstalled.Name = "lblProductsInstalled";
            this.lblProductsInstalled.Size = new System.Drawing.Size(336, 16);
            this.lblProductsInstalled.TabIndex = 5;
            this.lblProductsInstalled.Text = "Products Installed:";
            // 
            // lblPrintersInstalled
            // 
            this.lblPrintersInstalled.Location = new System.Drawing.Point(8, 80);
            this.lblPrintersInstalled.Name = "lblPrintersInstalled";
            this.lblPrintersInstalled.Size = new System.Drawing.Size(336, 16);
            this.lblPrintersInstalled.TabIndex = 4;
            this.lblPrintersInstalled.Text = "Printers Installed:";
            // 
            // lblDiskSpace
            // 
            this.lblDiskSpace.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDiskSpace.Location = new System.Drawing.Point(8, 40);
            this.lblDiskSpace.Name = "lblDiskSpace";
            this.lblDiskSpace.Size = new System.Drawing.Size(336, 16);
            this.lblDiskSpace.TabIndex = 3;
            this.lblDiskSpace.Text = "Hard Disk Space Used/Available:";
            // 
            // lblRAM
            // 
            this.lblRAM.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRAM.Location = new System.Drawing.Point(8, 27);
            this.lblRAM.Name = "lblRAM";
            this.lblRAM.Size = new System.Drawing.Size(336, 16);
            this.lblRAM.TabIndex = 2;
            this.lblRAM.Text = "RAM:";
            // 
            // lblProcessor
            // 
            this.lblProcessor.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblProcessor.Location = new System.Drawing.Point(8, 14);
            this.lblProcessor.Name = "lblProcessor";
            this.lblProcessor.Size = new System.Drawing.Size(336, 16);
            this.lblProcessor.TabIndex = 1;
            this.lblProcessor.Text = "Processor:";
            // 
            // lblOperatingSystem
            // 
            this.lblOperatingSystem.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblOperatingSystem.Location = new System.Drawing.Point(8, 0);
            this.lblOperatingSystem.Name = "lblOperatingSystem";
            this.lblOperatingSystem.Size = new System.Drawing.Size(336, 16);
            this.lblOperatingSystem.TabIndex = 0;
            this.lblOperatingSystem.Text = "Operating System:";
            // 
            // pnlLicense
            // 
            this.pnlLicense.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.pnlLicense.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlLicense.Controls.Add(this.lblLicensee);
            this.pnlLicense.Location = new System.Drawing.Point(8, 354);
            this.pnlLicense.Name = "pnlLicense";
            this.pnlLicense.Size = new System.Drawing.Size(352, 40);
            this.pnlLicense.TabIndex = 6;
            // 
            // lblLicensee
            // 
            this.lblLicensee.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblLicensee.Location = new System.Drawing.Point(9, 4);
            this.lblLicensee.Name = "lblLicensee";
            this.lblLicensee.Size = new System.Drawing.Size(336, 32);
            this.lblLicensee.TabIndex = 13;
            // 
            // lblProductName
            // 
            this.lblProductName.Location = new System.Drawing.Point(8, 137);
            this.lblProductName.Name = "lblProductName";
            this.lblProductName.Size = new System.Drawing.Size(352, 16);
            this.lblProductName.TabIndex = 2;
            this.lblProductName.Text = "Product:";
            // 
            // xBimLicenseLink
            // 
            this.xBimLicenseLink.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.xBimLicenseLink.Location = new System.Drawing.Point(86, 274);
            this.xBimLicenseLink.Name = "xBimLicenseLink";
            this.xBimLicenseLink.Size = new System.Drawing.Size(322, 13);
            this.xBimLicenseLink.TabIndex = 12;
            this.xBimLicenseLink.TabStop = true;
            this.xBimLicenseLink.Text = "xbim";
            this.xBimLicenseLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkClicked);
            // 
            // esentLicenseLink
            // 
            this.esentLicenseLink.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.esentLicenseLink.Location = new System.Drawing.Point(86, 287);
            this.esentLicenseLink.Name = "esentLicenseLink";
            this.esentLicenseLink.Size = new System.Drawing.Size(322, 13);
            this.esentLicenseLink.TabIndex = 13;
            this.esentLicenseLink.TabStop = true;
            this.esentLicenseLink.Text = "esent";
            this.esentLicenseLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkClicked);
            // 
            // log4NetLicenseLink
            // 
            this.log4NetLicenseLink.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.log4NetLicenseLink.Location = new System.Drawing.Point(86, 300);
            this.log4NetLicenseLink.Name = "log4NetLicenseLink";
            this.log4NetLicenseLink.Size = new System.Drawing.Size(322, 13);
            this.log4NetLicenseLink.TabIndex = 14;
            this.log4NetLicenseLink.TabStop = true;
            this.log4NetLicenseLink.Text = "log4net";
            this.log4NetLicenseLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkClicked);
            // 
            // sharpZipLipLicenseLink
            // 
            this.sharpZipLipLicenseLink.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sharpZipLipLicenseLink.Location = new System.Drawing.Point(86, 313);
            this.sharpZipLipLicenseLink.Name = "sharpZipLipLicenseLink";
            this.sharpZipLipLicenseLink.Size = new System.Drawing.Size(322, 13);
            this.sharpZipLipLicenseLink.TabIndex = 15;
            this.sharpZipLipLicenseLink.TabStop = true;
            this.sharpZipLipLicenseLink.Text = "sharpziplip";
            this.sharpZipLipLicenseLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkClicked);
            // 
            // contains
            // 
            this.contains.Location = new System.Drawing.Point(5, 257);
            this.contains.Name = "contains";
            this.contains.Size = new System.Drawing.Size(396, 17);
            this.contains.TabIndex = 16;
            this.contains.Text = "contains";
            // 
            // xBimLabel
            // 
            this.xBimLabel.Location = new System.Drawing.Point(5, 274);
            this.xBimLabel.Name = "xBimLabel";
            this.xBimLabel.Size = new System.Drawing.Size(75, 13);
            this.xBimLabel.TabIndex = 17;
            this.xBimLabel.Text = "xbim";
            // 
            // esentLabel
            // 
            this.esentLabel.Location = new System.Drawing.Point(5, 287);
            this.esentLabel.Name = "esentLabel";
            this.esentLabel.Size = new System.Drawing.Size(75, 13);
            this.esentLabel.TabIndex = 18;
            this.esentLabel.Text = "esent";
            // 
            // log4netLabel
            // 
            this.log4netLabel.Location = new System.Drawing.Point(5, 300);
            this.log4netLabel.Name = "log4netLabel";
            this.log4netLabel.Size = new System.Drawing.Size(75, 13);
            this.log4netLabel.TabIndex = 19;
            this.log4netLabel.Text = "log4net";
            // 
            // sharpziplipLabel
            // 
            this.sharpziplipLabel.Location = new System.Drawing.Point(5, 313);
            this.sharpziplipLabel.Name = "sharpziplipLabel";
            this.sharpziplipLabel.Size = new System.Drawing.Size(75, 13);
            this.sharpziplipLabel.TabIndex = 20;
            this.sharpziplipLabel.Text = "sharpziplip";
            // 
            // AboutDaldaRen
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(779, 524);
            this.ControlBox = false;
            this.Controls.Add(this.sharpziplipLabel);
            this.Controls.Add(this.log4netLabel);
            this.Controls.Add(this.esentLabel);
            this.Controls.Add(this.xBimLabel);
            this.Controls.Add(this.contains);
            this.Controls.Add(this.sharpZipLipLicenseLink);
            this.Controls.Add(this.log4NetLicenseLink);
            this.Controls.Add(this.esentLicenseLink);
            this.Controls.Add(this.xBimLicenseLink);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.lblWarning);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnAdvancedInfo);
            this.Controls.Add(this.pnlLicense);
            this.Controls.Add(this.lblLicensedTo);
            this.Controls.Add(this.lblCopyright);
            this.Controls.Add(this.lblVersion);
            this.Controls.Add(this.lblProductName);
            this.Controls.Add(this.pctLogo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutDaldaRen";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Load += new System.EventHandler(this.AboutDaldaRen_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pctLogo)).EndInit();
            this.panel1.ResumeLayout(false);
            this.pnlLicense.ResumeLayout(false);
            this.ResumeLayout(false);

		}

		private void btnAdvancedInfo_Click(object sender, System.EventArgs e)
		{
			// Each time the panel opens, all three lists are cleared and filled again, so toggling
			// repeatedly never duplicates entries; closing the panel leaves them as they are.
			if (AdvancedView == false)
			{
				AdvancedView = true;
				Cursor cursorHold = this.Cursor;
				this.Cursor = Cursors.WaitCursor;


				lblOperatingSystem.Text = LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.OPERATING_SYSTEM) + sysInfo.OperatingSystem;
				lblProcessor.Text = LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.PROCESSOR) + " " + sysInfo.Processor;
				lblRAM.Text = LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.RAM) + " " + sysInfo.RAM.ToString() + "MB";

				lblDiskSpace.Text = LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.HARD_DISK_SPACE_USED__AVAILABLE) + " " +sysInfo.HDDUsed + " / " +  sysInfo.HDDFree;
                lblBitSize.Text = string.Format(LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.CPU_ARCHITECTURE), sysInfo.BitSize);

				lstPrinters.Items.Clear();
				for (int i=0; i<sysInfo.Printers.Count; i++)
				{
					lstPrinters.Items.Add(sysInfo.Printers[i].ToString());
				}


				lstProductsInstalled.Items.Clear();
				for (int i=0; i<sysInfo.ALMEDEX_Products.Count; i++)
				{
					lstProductsInstalled.Items.Add(sysInfo.ALMEDEX_Products[i].ToString());
				}

				// The activation text is split into lines. A line with a colon becomes a heading
				// "name:" followed by one entry per comma-separated value, for example "Modules:
				// A,B" gives "Modules:", " A", "B", with the leading space kept. Only the first
				// two colon parts are used, and a line without a colon is added whole.
				string[] strLicense = Daldaren.Security.SecurityChecker.ActivationDescription.Split('\n');
				System.Windows.Forms.ToolTip tt = hoverTip;
				tt.SetToolTip(lstActivation, Daldaren.Security.SecurityChecker.ActivationDescription);
				lstActivation.Items.Clear();
				foreach (string str in strLicense)
				{
					string[] sections = str.Split(':');
					if (sections.Length >1)
					{
						lstActivation.Items.Add(sections[0] + ":");
						string[] items = sections[1].Split(',');
						foreach( var item in items)
						{
							lstActivation.Items.Add(item);
						}
					}
					else
					{
						lstActivation.Items.Add(sections[0]);
					}
				}


				// MaximumSize.Width is the full width recorded in Load, so this reveals panel1.
				this.Width = this.MaximumSize.Width;
				btnAdvancedInfo.Text = "<< " + LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.ADVANCED_INFORMATION);
				this.Cursor = cursorHold;
			}
			else
			{
				AdvancedView = false;
				// Narrowing to MinimumSize.Width hides panel1 again without clearing its contents.
				this.Width = this.MinimumSize.Width;
				btnAdvancedInfo.Text = LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.ADVANCED_INFORMATION) + " >>";
			}
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void AboutDaldaRen_Load(object sender, System.EventArgs e)
		{
			// Width minus client width is the total left-plus-right border, and half of that is
			// one side. For example, if Width is 787 and the client width is 779, diff becomes 4,
			// and the minimum width is 419 + 4 = 423, just up to panel1's left edge.
			int diff = this.Width - this.ClientSize.Width;
			diff /= 2;
			// Minimum and maximum share the current height, so the height cannot change after
			// this.
			this.MinimumSize = new Size(this.panel1.Location.X + diff, this.Height);
			this.MaximumSize = new Size(this.Width, this.Height);

			this.Width = this.MinimumSize.Width;

		    if (Daldaren.Security.SecurityChecker.IsStructure)
		    {
                // Each link's target is its whole Text, which the constructor set to a URL;
                // LinkClicked reads it back as LinkData.
                xBimLicenseLink.Links.Add(0, xBimLicenseLink.Text.Length, xBimLicenseLink.Text);
		        esentLicenseLink.Links.Add(0, esentLicenseLink.Text.Length, esentLicenseLink.Text);
		        log4NetLicenseLink.Links.Add(0, log4NetLicenseLink.Text.Length, log4NetLicenseLink.Text);
		        sharpZipLipLicenseLink.Links.Add(0, sharpZipLipLicenseLink.Text.Length, sharpZipLipLicenseLink.Text);
            }
		}

	    private void LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
	    {
	        // Opens the link target through the shell, then marks the link as visited so it is
	        // drawn in the visited color.
	        System.Diagnostics.Process.Start((string)e.Link.LinkData);
	        e.Link.Visited = true;
	    }
	}
}
