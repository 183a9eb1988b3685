namespace LormeNix.Plugin.PanelLineVirtekGenerator
{
    using System;
    using System.Linq;
    using System.Xml;
    using System.ComponentModel;
    using System.Windows.Forms;
    using LormeNix.PlugIn.PanelExportShared.Forms;

    /// <summary>
    /// Virtek PNL Output Form
    /// </summary>
    public class StatusForm : Form
    {
        #region Member variables
        /// <summary>
        /// Contains scheme data loaded from VirtekPNLScheme.xml.
        /// </summary>
        private XmlDocument dom = new XmlDocument();

        /// <summary>
        /// Full path to VirtekPNLScheme.xml.
        /// </summary>
        private string frmFileLocation;

        /// <summary>
        /// Currently selected scheme, should be updated when scheme changes.
        /// </summary>
        private LormeNix.PlugIn.Settings.SchemeDef currentScheme = new LormeNix.PlugIn.Settings.SchemeDef();

        /// <summary>
        /// Stores the dataSource.
        /// </summary>
        private string _dPath;

        /// <summary>
        /// Stores the network path.
        /// </summary>
        private string _nPath;

        /// <summary>
        /// Stores the model mirror
        /// </summary>
        private RenreRio _dataSource = null;

        private System.Collections.Generic.Dictionary<string, System.Tuple<float, int>> _panelHeightDict = new System.Collections.Generic.Dictionary<string, System.Tuple<float, int>>();

        private System.Collections.Generic.Dictionary<string, System.Tuple<float, int>> _jobHeightDict = new System.Collections.Generic.Dictionary<string, System.Tuple<float, int>>();

        private Daldaren.ServiceInterfaces.IJobPortalEx _jobPortal;

        private Daldaren.Shared.Units _units = Daldaren.Shared.UnitsFactory.DefaultInstance;
        #endregion Member variables

        #region Constructor
        public StatusForm(RenreRio dataSource, Daldaren.ServiceInterfaces.IJobPortalEx jobPortal)
        {
            this.InitializeComponent();
            this.Text = dataSource.GetDisplayName;

            _jobPortal = jobPortal;

            float defaultTolerance = Daldaren.Shared.Units.ToleranceDistance;
            _dataSource = dataSource;
            _dataSource.Changed += new RenreRio.ChangedEventHandler(this.ObjChanged);
        }
        #endregion // Constructor

        #region Events
        //-----------------------------------------------------------------------------
        // Function: StatusForm_Load
        //
        // Description:
        //    StatusForm Load
        //-----------------------------------------------------------------------------
        private void StatusForm_Load(object sender, EventArgs e)
        {
            try
            {
                frmFileLocation = System.Windows.Forms.Application.StartupPath.ToString() + "\\VirtekPNLScheme.xml";

                // Check running driectory this is where the panel output setting files live
                // load job info files
                dom.Load(frmFileLocation);
            }
            catch (System.IO.FileNotFoundException)
            {
                dom.LoadXml(CreateDefaultScheme());
            }
            catch (System.Xml.XmlException)
            {
                dom.LoadXml(CreateDefaultScheme());
            }

            this.loadSchemeList();

            if (this.cmbSchemeList.Items.Count > 0)
            {
                this.cmbSchemeList.SelectedIndex = this.cmbSchemeList.Items.IndexOf("Default");

                // If there's not a Default scheme, set SelectedIndex to the first scheme.
                if (this.cmbSchemeList.SelectedIndex == -1)
                {
                    this.cmbSchemeList.SelectedIndex = 0;
                }
            }

            this.loadSelectedScheme(this.cmbSchemeList.SelectedText);
        }
        #endregion // Events

        #region Other Functions
        public bool CheckOutputErrors(System.Collections.Generic.List<System.Exception> exceptions, string title)
        {
            var errorForm = new PlugIn.PanelExportShared.Forms.ErrorForm(exceptions, title, this.Text);

            bool outputContinue = errorForm.ShowDialog(this) == DialogResult.Ignore;

            this.statusLabel.Text = "Fatal Error";

            return outputContinue;
        }

        public void Go()
        {
            _dataSource.Progress(0, 100, "");

            if (this.txtJobName.Text.Trim().Length > 0)
            {
                if (this.currentScheme.FileDestination.Length == 0)
                {
                    this.currentScheme.FileDestination = Daldaren.Configuration.ConfigPathInfo.DefaultLormenixJobsPath;
                }

                System.IO.DirectoryInfo outputDirectory = new System.IO.DirectoryInfo(this.currentScheme.FileDestination);
                if (!outputDirectory.Exists)
                    outputDirectory.Create();

                String exportFileDest = this.currentScheme.FileDestination;
                if (this.currentScheme.CreateJobFolder)
                {
                    exportFileDest = System.IO.Path.Combine(this.currentScheme.FileDestination, this.txtJobName.Text.Trim());
                    this.CreateDirectory(exportFileDest);
                }

                this.currentScheme.MMDLFileName = System.IO.Path.GetFileName(DialogJob.FullPath);

                System.Collections.Generic.List<System.Exception> exceptions = new System.Collections.Generic.List<System.Exception>();

                if (!this.currentScheme.GroupByLevel)
                {
                    var floorPad = new FloorPanelPNLExport(this.currentScheme);
                    try
                    {
                        floorPad.CreateJobObj(this.DialogJob, _dataSource, exportFileDest, this.currentScheme.FilePostfix, null);
                    }
                    catch (Exception ex)
                    {
                        floorPad.AddException(ex, "Fatal error in FloorPanelPNLExport", "", "", "");
                    }
                    exceptions.AddRange(floorPad.FatalExceptions);
                }
                else
                {
                    foreach (Daldaren.ServiceInterfaces.BribeLio level in this.DialogJob.GetLevels.OfType<Daldaren.ServiceInterfaces.BribeLio>())
                    {
                        var floorPad = new FloorPanelPNLExport(this.currentScheme);
                        try
                        {
                            floorPad.CreateJobObj(this.DialogJob, _dataSource, exportFileDest, this.currentScheme.FilePostfix, level);
                        }
                        catch (Exception ex)
                        {
                            floorPad.AddException(ex, "Fatal error in FloorPanelPNLExport", "", "", "");
                        }
                        exceptions.AddRange(floorPad.FatalExceptions);
                    }
                }

                if (exceptions.Any())
                {
                    this.CheckOutputErrors(exceptions, "Virtek PNL - Create File - Errors");
                }
            }
        }

        private void CreateDirectory(string fileDestination)
        {
            System.IO.DirectoryInfo subFolder = new System.IO.DirectoryInfo(fileDestination);
            if (!subFolder.Exists)
            {
                subFolder.Create();
            }
        }

        void ObjChanged(object sender, StatusEventArgs e)
        {
            this.incrementProgressBar(e.count, e.totalCount, e.status);
        }

        public void incrementProgressBar(int count, int totalCount, string status)
        {
            progressBar.Maximum = totalCount;
            if (count >= totalCount)
            {
                progressBar.Value = totalCount;
            }
            else
            {
                progressBar.Value = count;
            }
            this.statusLabel.Text = status;
            System.Windows.Forms.Application.DoEvents();
        }

        #endregion // Other Functions

        #region Properties

        /// <summary>
        /// Gets dPath
        /// </summary>
        public string dataPath
        {
            get
            {
                return _dPath;
            }
            set
            {
                _dPath = value;
            }
        }

        /// <summary>
        /// Gets nPath
        /// </summary>
        public string networkPath
        {
            get
            {
                return _nPath;
            }
            set
            {
                _nPath = value;
            }
        }

        public Daldaren.ServiceInterfaces.IJob DialogJob
        {
            get
            {
                return this.JobPortal.Job;
            }
        }

        public Daldaren.ServiceInterfaces.IJobPortalEx JobPortal
        {
            get
            {
                return _jobPortal;
            }
        }

        #endregion // Properties

        private void StatusForm_Shown(object sender, EventArgs e)
        {
            this.txtJobName.Text = System.IO.Path.GetFileNameWithoutExtension(((LormeNix.Settings.ISettingsContainer<LormeNix.Settings.ICommonJobSettings>)this.DialogJob).Name);

            this.statusLabel.Text = "Save to file";
        }

        // Scheme Handling

        /// <summary>
        /// loadList
        /// 
        /// Parse through the xml file and get the scheme names and put them into the list box.
        /// 
        /// </summary>
        private void loadSchemeList()
        {
            XmlElement rootNode = dom.DocumentElement;

            this.cmbSchemeList.Items.Clear();

            foreach (XmlNode nodeScheme in rootNode.ChildNodes)
            {
                XmlNode child = nodeScheme.SelectSingleNode("SchemeName");
                if (child != null)
                {
                    this.cmbSchemeList.Items.Add(child.InnerText);
                }
            }
        }

        /// <summary>
        /// Finds the scheme node with the given scheme name.
        /// </summary>
        private XmlNode FindSchemeNode(string schemeName)
        {
            foreach (XmlNode nodeScheme in dom.DocumentElement.SelectNodes("descendant::Scheme"))
            {
                XmlNode child = nodeScheme.SelectSingleNode("SchemeName");
                if (child != null && child.InnerText == schemeName)
                {
                    return nodeScheme;
                }
            }
            return null;
        }

        /// <summary>
        /// loadSelectedScheme
        /// 
        /// Parse the xml file to get the scheme selected in the list and load it into currentScheme.
        /// 
        /// </summary>
        private void loadSelectedScheme(String SelectedScheme)
        {
            XmlNode selectedNode = this.FindSchemeNode(this.cmbSchemeList.Text);

            this.loadScheme(selectedNode);
        }

        private void loadScheme(XmlNode scheme)
        {
            if (scheme == null)
            {
                return;
            }
            this.currentScheme.TypeDict.Clear();
            this.currentScheme.PartTypes.Clear();

            this.currentScheme.ValueChanged = false;

            XmlNode child;

            child = scheme.SelectSingleNode("descendant::SchemeName");
            if (child != null)
            {
                this.currentScheme.SchemeName = child.InnerText;
            }
            else
            {
                this.currentScheme.SchemeName = "No Name Found";
            }

            child = scheme.SelectSingleNode("descendant::FileDestination");
            if (child != null)
            {
                this.currentScheme.FileDestination = child.InnerText;
                this.txtFileDest.Text = this.currentScheme.FileDestination;
            }
            else
            {
                this.currentScheme.FileDestination = string.Empty;
                this.txtFileDest.Text = this.currentScheme.FileDestination;
            }

            child = scheme.SelectSingleNode("descendant::FilePostfix");
            if (child != null)
            {
                this.currentScheme.FilePostfix = child.InnerText;
                this.txtPostfix.Text = this.currentScheme.FilePostfix;
            }
            else
            {
                this.currentScheme.FilePostfix = string.Empty;
                this.txtPostfix.Text = this.currentScheme.FilePostfix;
            }

            child = scheme.SelectSingleNode("descendant::CreateJobFolder");
            if (child != null)
            {
                if (child.InnerText.ToUpper() == "TRUE")
                {
                    this.currentScheme.CreateJobFolder = true;
                }
                else
                {
                    this.currentScheme.CreateJobFolder = false;
                }
                this.chkSubfolder.Checked = this.currentScheme.CreateJobFolder;
            }
            else
            {
                this.currentScheme.CreateJobFolder = false;
                this.chkSubfolder.Checked = this.currentScheme.CreateJobFolder;
            }

            child = scheme.SelectSingleNode("descendant::GroupByLevel");
            if (child != null)
            {
                if (child.InnerText.ToUpper() == "TRUE")
                {
                    this.currentScheme.GroupByLevel = true;
                }
                else
                {
                    this.currentScheme.GroupByLevel = false;
                }
                this.checkOutputByLevel.Checked = this.currentScheme.GroupByLevel;
            }
            else
            {
                this.currentScheme.GroupByLevel = false;
                this.checkOutputByLevel.Checked = this.currentScheme.GroupByLevel;
            }
        }

        private void btnNew_Click(object sender, EventArgs e)
        {
            // Check to see if the current schemeField is modified prior to changing schemes.
            if (this.currentScheme.ValueChanged)
            {
                this.checkToSave();
            }

            InputForm inputForm = new InputForm();
            if (inputForm.ShowDialog(this) == DialogResult.OK)
            {
                this.currentScheme.SchemeName = inputForm.Value;
                this.currentScheme.PartTypes.Clear();

                string newScheme = createScheme(inputForm.Value);
                System.Xml.XmlDocument tempDOM = new System.Xml.XmlDocument();
                tempDOM.LoadXml(newScheme);

                loadScheme(tempDOM.DocumentElement);

                this.cmbSchemeList.Text = inputForm.Value;

                this.currentScheme.ValueChanged = true;
            }
        }

        private void schemePropertiesView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            this.currentScheme.ValueChanged = true;
        }

        /// <summary>
        /// checkToSave
        /// 
        /// Question User if they would like to save and perform if they click yes.
        /// </summary>
        private void checkToSave()
        {
            DialogResult result = MessageBox.Show("Save current _scheme?", "Save Scheme", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            String currentSelection = this.cmbSchemeList.Text;

            if (result == DialogResult.Yes)
            {
                this.SaveScheme();
                this.loadSchemeList();
                this.currentScheme.ValueChanged = false;
                this.cmbSchemeList.Text = currentSelection;
            }
        }

        private void SaveScheme()
        {
            XmlNode nodeSelected = this.FindSchemeNode(this.currentScheme.SchemeName);
            // If nodeSelected is not null, then we are editing an existing scheme
            // If nodeSelected is null, we are creating a new scheme
            if (nodeSelected != null)
            {
                nodeSelected.RemoveAll();
            }
            else
            {
                nodeSelected = dom.DocumentElement.AppendChild(dom.CreateElement("Scheme"));
            }

            XmlNode attribute;

            attribute = nodeSelected.AppendChild(this.dom.CreateElement("SchemeName"));
            attribute.InnerText = this.currentScheme.SchemeName;

            attribute = nodeSelected.AppendChild(this.dom.CreateElement("FileDestination"));
            attribute.InnerText = this.currentScheme.FileDestination;

            attribute = nodeSelected.AppendChild(this.dom.CreateElement("FilePostfix"));
            attribute.InnerText = this.currentScheme.FilePostfix;


            attribute = nodeSelected.AppendChild(this.dom.CreateElement("CreateJobFolder"));
            attribute.InnerText = this.currentScheme.CreateJobFolder.ToString();


            attribute = nodeSelected.AppendChild(this.dom.CreateElement("GroupByLevel"));
            attribute.InnerText = this.currentScheme.GroupByLevel.ToString();

            this.dom.Save(this.frmFileLocation);
        }

        private void cmbSchemeList_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.currentScheme.ValueChanged)
            {
                this.checkToSave();
            }
            this.loadSelectedScheme(this.cmbSchemeList.Text);
        }

        private void btnDel_Click(object sender, EventArgs e)
        {
            DialogResult result = MessageBox.Show("Are you sure you want to delete this _scheme?", "Delete Scheme", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (result == DialogResult.Yes && this.cmbSchemeList.SelectedItem != null)
            {
                dom.DocumentElement.RemoveChild(this.FindSchemeNode(this.cmbSchemeList.Text));
                this.dom.Save(this.frmFileLocation);
                this.cmbSchemeList.Items.Remove(this.cmbSchemeList.SelectedItem);
                this.loadSchemeList();

                if (this.cmbSchemeList.Items.Count > 0)
                {
                    this.cmbSchemeList.SelectedIndex = this.cmbSchemeList.Items.IndexOf("Default");

                    // If there's not a Default scheme, set SelectedIndex to the first scheme.
                    if (this.cmbSchemeList.SelectedIndex == -1)
                    {
                        this.cmbSchemeList.SelectedIndex = 0;
                    }
                }

                this.loadSelectedScheme(this.cmbSchemeList.SelectedText);
            }
        }

        /// <summary>
        /// createDefaultScheme
        /// 
        /// If the xml is not found, create the defaultScheme: Default and return the string.
        /// </summary>
        private string CreateDefaultScheme()
        {
            return
            @"<?xml version=""1.0""?>
        <VirtekPNLSchemes>
          " + createScheme("Default") +
            @"
        </VirtekPNLSchemes>";
        }

        /// <summary>
        /// createScheme
        /// 
        /// Create the default scheme with the inputted scheme name.
        /// </summary>
        private string createScheme(string schemeName)
        {
            return
            @"<Scheme>
            <SchemeName>" + System.Security.SecurityElement.Escape(schemeName) + @"</SchemeName>
            <FileDestination></FileDestination>
            <FilePostfix></FilePostfix>
            <CreateJobFolder>False</CreateJobFolder>
          </Scheme>";
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            if (this.currentScheme.ValueChanged)
            {
                this.checkToSave();
            }

            this.Close();
        }


        private void txtFileDest_Leave(object sender, EventArgs e)
        {
            if (this.currentScheme.FileDestination != this.txtFileDest.Text)
            {
                this.currentScheme.ValueChanged = true;
                this.currentScheme.FileDestination = this.txtFileDest.Text;
            }
        }

        private void txtPostfix_Leave(object sender, EventArgs e)
        {
            if (this.currentScheme.FilePostfix != this.txtPostfix.Text)
            {
                this.currentScheme.ValueChanged = true;
                this.currentScheme.FilePostfix = this.txtPostfix.Text;
            }
        }

        private void chkSubfolder_Leave(object sender, EventArgs e)
        {
            if (this.currentScheme.CreateJobFolder != this.chkSubfolder.Checked)
            {
                this.currentScheme.ValueChanged = true;
                this.currentScheme.CreateJobFolder = this.chkSubfolder.Checked;
            }
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog())
            {
                if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
                {
                    this.txtFileDest.Text = folderBrowserDialog.SelectedPath;
                    this.currentScheme.FileDestination = folderBrowserDialog.SelectedPath;

                    this.currentScheme.ValueChanged = true;
                }
            }
        }

        // Output event

        private void btnSaveToFile_Click(object sender, EventArgs e)
        {
            this.Go();
        }

        private void chkSubfolder_CheckedChanged(object sender, EventArgs e)
        {
            if (this.currentScheme.CreateJobFolder != this.chkSubfolder.Checked)
            {
                this.currentScheme.ValueChanged = true;
                this.currentScheme.CreateJobFolder = this.chkSubfolder.Checked;
            }
        }

        private void checkOutputByLevel_CheckedChanged(object sender, EventArgs e)
        {
            if (this.currentScheme.GroupByLevel != this.checkOutputByLevel.Checked)
            {
                this.currentScheme.ValueChanged = true;
                this.currentScheme.GroupByLevel = this.checkOutputByLevel.Checked;
            }
        }

        private void checkOutputByLevel_Leave(object sender, EventArgs e)
        {
            if (this.currentScheme.GroupByLevel != this.checkOutputByLevel.Checked)
            {
                this.currentScheme.ValueChanged = true;
                this.currentScheme.GroupByLevel = this.checkOutputByLevel.Checked;
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.ComboBox cmbSchemeList;
        private System.Windows.Forms.Button btnNew;
        private System.Windows.Forms.Button btnDel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.TabControl tbcScheme;
        private System.Windows.Forms.TabPage tbpFile;
        private System.Windows.Forms.CheckBox chkSubfolder;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtFileDest;
        private System.Windows.Forms.TextBox txtPostfix;
        private System.Windows.Forms.Label label2;

        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.Button btnSaveToFile;
        private System.Windows.Forms.Label statusLabel;
        private System.Windows.Forms.TextBox txtJobName;
        private System.Windows.Forms.Label lblJob;
        private System.Windows.Forms.CheckBox checkOutputByLevel;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.cmbSchemeList = new System.Windows.Forms.ComboBox();
            this.btnNew = new System.Windows.Forms.Button();
            this.btnDel = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.btnClose = new System.Windows.Forms.Button();
            this.tbcScheme = new System.Windows.Forms.TabControl();
            this.tbpFile = new System.Windows.Forms.TabPage();
            this.txtPostfix = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.chkSubfolder = new System.Windows.Forms.CheckBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.txtFileDest = new System.Windows.Forms.TextBox();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.btnSaveToFile = new System.Windows.Forms.Button();
            this.statusLabel = new System.Windows.Forms.Label();
            this.txtJobName = new System.Windows.Forms.TextBox();
            this.lblJob = new System.Windows.Forms.Label();
            this.checkOutputByLevel = new System.Windows.Forms.CheckBox();
            this.tbcScheme.SuspendLayout();
            this.tbpFile.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmbSchemeList
            // 
            this.cmbSchemeList.FormattingEnabled = true;
            this.cmbSchemeList.Location = new System.Drawing.Point(12, 31);
            this.cmbSchemeList.Name = "cmbSchemeList";
            this.cmbSchemeList.Size = new System.Drawing.Size(288, 21);
            this.cmbSchemeList.TabIndex = 0;
            this.cmbSchemeList.SelectedIndexChanged += new System.EventHandler(this.cmbSchemeList_SelectedIndexChanged);
            // 
            // btnNew
            // 
            this.btnNew.Location = new System.Drawing.Point(306, 33);
            this.btnNew.Name = "btnNew";
            this.btnNew.Size = new System.Drawing.Size(58, 19);
            this.btnNew.TabIndex = 2;
            this.btnNew.Text = "New";
            this.btnNew.UseVisualStyleBackColor = true;
            this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
            // 
            // btnDel
            // 
            this.btnDel.Location = new System.Drawing.Point(370, 33);
            this.btnDel.Name = "btnDel";
            this.btnDel.Size = new System.Drawing.Size(58, 19);
            this.btnDel.TabIndex = 3;
            this.btnDel.Text = "Delete";
            this.btnDel.UseVisualStyleBackColor = true;
            this.btnDel.Click += new System.EventHandler(this.btnDel_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(51, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "Schemes";
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(348, 512);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(81, 24);
            this.btnClose.TabIndex = 7;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // tbcScheme
            // 
            this.tbcScheme.Controls.Add(this.tbpFile);
            this.tbcScheme.Location = new System.Drawing.Point(12, 58);
            this.tbcScheme.Name = "tbcScheme";
            this.tbcScheme.SelectedIndex = 0;
            this.tbcScheme.Size = new System.Drawing.Size(417, 396);
            this.tbcScheme.TabIndex = 8;
            // 
            // tbpFile
            // 
            this.tbpFile.Controls.Add(this.checkOutputByLevel);
            this.tbpFile.Controls.Add(this.txtPostfix);
            this.tbpFile.Controls.Add(this.label2);
            this.tbpFile.Controls.Add(this.chkSubfolder);
            this.tbpFile.Controls.Add(this.btnBrowse);
            this.tbpFile.Controls.Add(this.label3);
            this.tbpFile.Controls.Add(this.txtFileDest);
            this.tbpFile.Location = new System.Drawing.Point(4, 22);
            this.tbpFile.Name = "tbpFile";
            this.tbpFile.Padding = new System.Windows.Forms.Padding(3);
            this.tbpFile.Size = new System.Drawing.Size(409, 370);
            this.tbpFile.TabIndex = 1;
            this.tbpFile.Text = "File Handling";
            this.tbpFile.UseVisualStyleBackColor = true;
            // 
            // txtPostfix
            // 
            this.txtPostfix.Location = new System.Drawing.Point(158, 75);
            this.txtPostfix.Name = "txtPostfix";
            this.txtPostfix.Size = new System.Drawing.Size(151, 20);
            this.txtPostfix.TabIndex = 24;
            this.txtPostfix.Leave += new System.EventHandler(this.txtPostfix_Leave);
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(64, 78);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(88, 13);
            this.label2.TabIndex = 23;
            this.label2.Text = "File Name Postfix";
            // 
            // chkSubfolder
            // 
            this.chkSubfolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkSubfolder.AutoSize = true;
            this.chkSubfolder.Location = new System.Drawing.Point(45, 104);
            this.chkSubfolder.Name = "chkSubfolder";
            this.chkSubfolder.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkSubfolder.Size = new System.Drawing.Size(125, 17);
            this.chkSubfolder.TabIndex = 22;
            this.chkSubfolder.Text = "Create Job Subfolder";
            this.chkSubfolder.UseVisualStyleBackColor = true;
            this.chkSubfolder.CheckedChanged += new System.EventHandler(this.chkSubfolder_CheckedChanged);
            this.chkSubfolder.Leave += new System.EventHandler(this.chkSubfolder_Leave);
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new System.Drawing.Point(322, 44);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(63, 21);
            this.btnBrowse.TabIndex = 20;
            this.btnBrowse.Text = "Browse";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(73, 48);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(79, 13);
            this.label3.TabIndex = 19;
            this.label3.Text = "File Destination";
            // 
            // txtFileDest
            // 
            this.txtFileDest.Location = new System.Drawing.Point(158, 45);
            this.txtFileDest.Name = "txtFileDest";
            this.txtFileDest.Size = new System.Drawing.Size(151, 20);
            this.txtFileDest.TabIndex = 18;
            this.txtFileDest.Leave += new System.EventHandler(this.txtFileDest_Leave);
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(12, 476);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(417, 28);
            this.progressBar.TabIndex = 9;
            // 
            // btnSaveToFile
            // 
            this.btnSaveToFile.Location = new System.Drawing.Point(261, 512);
            this.btnSaveToFile.Name = "btnSaveToFile";
            this.btnSaveToFile.Size = new System.Drawing.Size(81, 24);
            this.btnSaveToFile.TabIndex = 10;
            this.btnSaveToFile.Text = "Save to file";
            this.btnSaveToFile.UseVisualStyleBackColor = true;
            this.btnSaveToFile.Click += new System.EventHandler(this.btnSaveToFile_Click);
            // 
            // statusLabel
            // 
            this.statusLabel.Location = new System.Drawing.Point(9, 457);
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(262, 13);
            this.statusLabel.TabIndex = 11;
            this.statusLabel.Text = "Status:";
            // 
            // txtJobName
            // 
            this.txtJobName.Location = new System.Drawing.Point(66, 515);
            this.txtJobName.Name = "txtJobName";
            this.txtJobName.Size = new System.Drawing.Size(189, 20);
            this.txtJobName.TabIndex = 12;
            // 
            // lblJob
            // 
            this.lblJob.AutoSize = true;
            this.lblJob.Location = new System.Drawing.Point(7, 518);
            this.lblJob.Name = "lblJob";
            this.lblJob.Size = new System.Drawing.Size(53, 13);
            this.lblJob.TabIndex = 13;
            this.lblJob.Text = "Job name";
            // 
            // checkOutputByLevel
            // 
            this.checkOutputByLevel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.checkOutputByLevel.AutoSize = true;
            this.checkOutputByLevel.Location = new System.Drawing.Point(69, 136);
            this.checkOutputByLevel.Name = "checkOutputByLevel";
            this.checkOutputByLevel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.checkOutputByLevel.Size = new System.Drawing.Size(101, 17);
            this.checkOutputByLevel.TabIndex = 25;
            this.checkOutputByLevel.Text = "Output by Level";
            this.checkOutputByLevel.UseVisualStyleBackColor = true;
            this.checkOutputByLevel.CheckedChanged += new System.EventHandler(this.checkOutputByLevel_CheckedChanged);
            this.checkOutputByLevel.Leave += new System.EventHandler(this.checkOutputByLevel_Leave);
            // 
            // StatusForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(444, 544);
            this.Controls.Add(this.lblJob);
            this.Controls.Add(this.txtJobName);
            this.Controls.Add(this.statusLabel);
            this.Controls.Add(this.btnSaveToFile);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.tbcScheme);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnDel);
            this.Controls.Add(this.btnNew);
            this.Controls.Add(this.cmbSchemeList);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "StatusForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Load += new System.EventHandler(this.StatusForm_Load);
            this.Shown += new System.EventHandler(this.StatusForm_Shown);
            this.tbcScheme.ResumeLayout(false);
            this.tbpFile.ResumeLayout(false);
            this.tbpFile.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }

    //-----------------------------------------------------------------------------
    // Static class:  FloorPNLHelper
    //-----------------------------------------------------------------------------
    internal static class FloorPNLHelper
    {
        /// <summary>
        /// Gets the line segment within polygon.
        /// </summary>
        /// <param name="original">The original.</param>
        /// <param name="polygon">The polygon.</param>
        public static Daldaren.Geometry.LineSeg GetLineSegWithinPolygon(Daldaren.Geometry.LineSeg original, Daldaren.Geometry.PolygonN polygon)
        {
            var originalLineEquivalent = Daldaren.Geometry.LineEq.NewInstance(original);
            foreach (Daldaren.Geometry.LineSeg polygonSegment in polygon.Sides)
            {
                bool linesAreParallel = polygonSegment.IsParallel(original);
                if (linesAreParallel)
                {
                    var polyLineEquivalent = Daldaren.Geometry.LineEq.NewInstance(polygonSegment);
                    bool linesAreFromSameLine = polyLineEquivalent.EquivalentLine2(originalLineEquivalent, Daldaren.Shared.Units.ToleranceDistance);
                    if (linesAreFromSameLine)
                    {
                        return polygonSegment;
                    }
                }
            }
            return original;
        }

        /// <summary>
        /// Converts the length of the line segment internal to distance.
        /// </summary>
        /// <param name="lineSeg">The line seg.</param>
        /// <param name="units">The units.</param>
        /// <param name="distanceUnits">The distance units.</param>
        public static Daldaren.Geometry.LineSeg ConvertLineSegInternalToDistance(Daldaren.Geometry.LineSeg lineSeg, Daldaren.Shared.Units units, Daldaren.Shared.Units.LengthUnits distanceUnits)
        {
            var start = FloorPNLHelper.ConvertPointInternalToDistance(lineSeg.StartPoint, units, distanceUnits);
            var end = FloorPNLHelper.ConvertPointInternalToDistance(lineSeg.EndPoint, units, distanceUnits);

            return new Daldaren.Geometry.LineSeg(start, end);
        }

        /// <summary>
        /// Converts the length of the point internal to distance.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <param name="units">The units.</param>
        /// <param name="distanceUnits">The distance units.</param>
        public static Daldaren.Geometry.FPoint ConvertPointInternalToDistance(Daldaren.Geometry.FPoint point, Daldaren.Shared.Units units, Daldaren.Shared.Units.LengthUnits distanceUnits)
        {
            return Daldaren.Geometry.FPoint.NewInstance(units.InternalToDistance(point.X, distanceUnits), units.InternalToDistance(point.Y, distanceUnits));
        }

        /// <summary>
        /// Creates the rectangle around point.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <param name="length">The length.</param>
        /// <param name="width">The width.</param>
        public static Daldaren.Geometry.FRect CreateRectangleAroundPoint(Daldaren.Geometry.FPoint point, float length, float width)
        {
            float halfLength = length / 2;
            float halfWidth = width / 2;

            var start = Daldaren.Geometry.FPoint.NewInstance(point.X - halfLength, point.Y + halfWidth);
            var end = Daldaren.Geometry.FPoint.NewInstance(point.X + halfLength, point.Y - halfWidth);

            return new Daldaren.Geometry.FRect(start, end);
        }

        /// <summary>
        /// Gets the member placement boundry.
        /// </summary>
        /// <param name="location">The location.</param>
        /// <param name="member">The member.</param>
        /// <param name="offset">The offset.</param>
        public static Daldaren.Geometry.PolygonN GetMemberPlacementBoundry(MemberPlacementLocation location, Daldaren.Entity.FloorMemberObj member, float offset)
        {
			var poly = member.PlanPolygon;

			var below = poly.Side(poly.iIndexStartOfLongestSide());

			var above = poly.Side(poly.iIndexStartOfSideOppLongest());

            SetLineDirection(location, ref below, ref above);
            
            Daldaren.Geometry.LineSeg I;
            Daldaren.Geometry.LineSeg O;
            
			if (location == MemberPlacementLocation.OutsideMemberLeft || location == MemberPlacementLocation.InsideMemberRight)
            {
                O = new Daldaren.Geometry.LineSeg(below.StartPoint, above.StartPoint);

                I = O.ParallelVectorDis(-offset);

            }
            else
            {
                I = new Daldaren.Geometry.LineSeg(below.StartPoint, above.StartPoint);

				O = I.ParallelVectorDis(offset);
            }

            I.SetDirection(Daldaren.Geometry.LineSeg.Direction.LeftBelowToRightAbove);
			O.SetDirection(Daldaren.Geometry.LineSeg.Direction.LeftBelowToRightAbove);
			
			return new Daldaren.Geometry.PolygonN(I[0], I[1], O[1], O[0]);
        }

        /// <summary>
        /// Sets the line direction.
        /// </summary>
        /// <param name="location">The location.</param>
        /// <param name="below">The below.</param>
        /// <param name="above">The above.</param>
        private static void SetLineDirection(MemberPlacementLocation location, ref Daldaren.Geometry.LineSeg below, ref Daldaren.Geometry.LineSeg above)
        {
            Daldaren.Geometry.LineSeg.Direction direction;
            if (location == MemberPlacementLocation.InsideMemberRight || location == MemberPlacementLocation.OutsideMemberRight)
            {
                direction = Daldaren.Geometry.LineSeg.Direction.RightAboveToLeftBelow;
            }
            else
            {
                direction = Daldaren.Geometry.LineSeg.Direction.LeftBelowToRightAbove;
            }

            below.SetDirection(direction);
            above.SetDirection(direction);
        }

    }

}
