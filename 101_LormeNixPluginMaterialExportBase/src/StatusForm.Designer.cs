using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using LormeNix.Configuration;
using LormeNix.Plugin;
using LormeNix.PlugIn.Settings;
using LormeNix.Production.Output.MaterialSelector;
using Daldaren.ServiceInterfaces;

namespace LormeNix.Plugin.MaterialExportBase
{
    public class StatusForm : Form
    {
        private XmlDocument _dom = new XmlDocument();
        private string _frmFileLocation;
        private SchemeDef currentScheme = new SchemeDef();
        private readonly MaterialExporter _dataSource;
        private MaterialExport _output;
        private IJob _job;

        private List<string> _backupSchemeMaterialList = new List<string>();
        private bool _hideOptionsTab;
        private bool _formIsLoading = true;
        private string _outputTarget = string.Empty;
        #region properties

        public string DataPath { get; set; }
        public string NetworkPath { get; set; }
        public IJob DialogJob
        {
            get { return _job; }
            set { _job = value; }
        }
        public bool HideOptionsTab
        {
            get { return _hideOptionsTab; }
            set { _hideOptionsTab = value; }
        }

        #endregion

        #region dialog constructor

        public StatusForm(MaterialExporter dataSource, MaterialExport output, string outputTarget)
        {
            InitializeComponent();
            _outputTarget = outputTarget;
            cboFileVersion.Visible = false;
            if (_outputTarget.Equals("BVX"))
            {
                cboFileVersion.Visible = true;
                chkIncludeStandardNotches.Visible = cboFileVersion.Text.Equals("1.0");
                chkUseMaterialAlias.Visible = cboFileVersion.Text.Equals("2.1");
                labelOutputSeparateFiles.Visible = cboFileVersion.Text.Equals("2.1");
                cboOutputSeparateFiles.Visible = cboFileVersion.Text.Equals("2.1");
            }
            _dataSource = dataSource;
            _output = output;
            Text = _dataSource.GetDisplayName;
            _dataSource.Changed += ObjChanged;
        }

        #endregion

        #region Form methods

        private void StatusForm_Load(object sender, EventArgs e)
        {
            try
            {
                txtJobName.Text = Path.GetFileNameWithoutExtension(_job.Name);
                statusLabel.Text = "Save to file";
                if (HideOptionsTab)
                    tbcScheme.TabPages.Remove(tbpOptions);

                string _newConfigFile = ConfigLibrary.GetCurrentConfigurationData(_dataSource.PreferenceFileName);
                if (string.IsNullOrWhiteSpace(_newConfigFile))
                {
                    _newConfigFile = Path.Combine(Daldaren.Configuration.ConfigPathInfo.ProgramPath, _dataSource.PreferenceFileName);
                }
                _frmFileLocation = _newConfigFile;

                _dom.Load(_frmFileLocation);
                _formIsLoading = false;
            }
            catch (FileNotFoundException)
            {
                _dom.LoadXml(CreateDefaultScheme());
            }
            catch (XmlException)
            {
                _dom.LoadXml(CreateDefaultScheme());
            }
            LoadSchemeList();
        }

        public void Go()
        {
            _dataSource.Fire(0, 100, "");
            if (txtJobName.Text.Trim().Length <= 0) return;

            if (currentScheme.FileDestination.Length == 0)
            {
                currentScheme.FileDestination = _job.Folder;
            }
            if (!Directory.Exists(currentScheme.FileDestination))
            {
                Directory.CreateDirectory(currentScheme.FileDestination);
            }
            var _FileDestination = currentScheme.FileDestination;

            if (currentScheme.CreateJobFolder)
            {
                _FileDestination = Path.Combine(currentScheme.FileDestination, txtJobName.Text.Trim());
                if (!Directory.Exists(_FileDestination))
                {
                    Directory.CreateDirectory(_FileDestination);
                }
            }
            _output.OutputScheme = currentScheme;
            _output.Exporter = _dataSource;
            _output.JobName = txtJobName.Text.Trim();
            _output.FileName = txtJobName.Text.Trim();

            if (txtPostfix.Text.Trim().Length > 0) _output.FileName += "-" + txtPostfix.Text.Trim();

            _output.CreateExport(_job, _FileDestination, _dataSource);
        }

        void ObjChanged(object sender, StatusEventArgs e)
        {
            IncrementProgressBar(e.Count, e.TotalCount, e.Status);
        }

        public void IncrementProgressBar(int count, int totalCount, string status)
        {
            progressBar.Maximum = totalCount;
            if (count >= totalCount)
                progressBar.Value = totalCount;
            else
                progressBar.Value = count;
            statusLabel.Text = status;
            Application.DoEvents();
        }
        private void StatusForm_Shown(object sender, EventArgs e)
        {
            _formIsLoading = false;
            chkMaterialList.CheckOnClick = true;
            chkMaterialList.SelectionMode = SelectionMode.One;
            txtJobName.Text = Path.GetFileNameWithoutExtension(_job.Name);
            statusLabel.Text = "Save to file";

            if (cmbSchemeList.Items.Count > 0)
            {
                cmbSchemeList.SelectedIndex = cmbSchemeList.Items.IndexOf("Default");
                if (cmbSchemeList.SelectedIndex == -1)
                    cmbSchemeList.SelectedIndex = 0;
            }
        }

        private void LoadSchemeList()
        {
            XmlNode root = _dom.DocumentElement;
            cmbSchemeList.Items.Clear();
            if (root != null)
            {
                foreach (XmlNode scheme in root.ChildNodes)
                {
                    XmlNode prefSchemeName = scheme.SelectSingleNode("SchemeName");

                    if (prefSchemeName != null)
                        cmbSchemeList.Items.Add(prefSchemeName.InnerText);
                }
            }
        }
        private void loadScheme(XmlNode scheme)
        {
            if (scheme == null) return;

            currentScheme.TypeDict.Clear();
            currentScheme.PartTypes.Clear();
            currentScheme.ValueChanged = false;

            XmlNode prefSchemeName = scheme.SelectSingleNode("descendant::SchemeName");
            if (prefSchemeName != null) currentScheme.SchemeName = prefSchemeName.InnerText;
            else currentScheme.SchemeName = "No Name Found";

            prefSchemeName = scheme.SelectSingleNode("descendant::PlugInOutput");
            currentScheme.PlugInOutput = string.Empty;
            if (prefSchemeName != null) currentScheme.PlugInOutput = prefSchemeName.InnerText;

            // Populate the file version option
            if (_outputTarget.Equals("BVX"))
            {
                currentScheme.FileVersion = "1.0";
                prefSchemeName = scheme.SelectSingleNode("descendant::FileVersion");
                if (prefSchemeName != null) currentScheme.FileVersion = prefSchemeName.InnerText;
                for (int i = 0; i < cboFileVersion.Items.Count; i++)
                {
                    if (cboFileVersion.Items[i].ToString().Equals(currentScheme.FileVersion))
                    {
                        cboFileVersion.SelectedIndex = i;
                        break;
                    }
                }

                currentScheme.SeparateFilesOption = "Default";
                prefSchemeName = scheme.SelectSingleNode("descendant::SeparateFilesOption");
                if (prefSchemeName != null) currentScheme.SeparateFilesOption = prefSchemeName.InnerText;
                for (int i = 0; i < cboOutputSeparateFiles.Items.Count; i++)
                {
                    if (cboOutputSeparateFiles.Items[i].ToString().Equals(currentScheme.SeparateFilesOption))
                    {
                        cboOutputSeparateFiles.SelectedIndex = i;
                        break;
                    }
                }
            }

            prefSchemeName = scheme.SelectSingleNode("descendant::FileDestination");
            if (prefSchemeName != null)
            {
                currentScheme.FileDestination = prefSchemeName.InnerText;
                txtFileDest.Text = currentScheme.FileDestination;
            }
            else
            {
                currentScheme.FileDestination = "";
                txtFileDest.Text = currentScheme.FileDestination;
            }

            prefSchemeName = scheme.SelectSingleNode("descendant::FilePostfix");
            if (prefSchemeName != null)
            {
                currentScheme.FilePostfix = prefSchemeName.InnerText;
                txtPostfix.Text = currentScheme.FilePostfix;
            }
            else
            {
                currentScheme.FilePostfix = "";
                txtPostfix.Text = currentScheme.FilePostfix;
            }

            prefSchemeName = scheme.SelectSingleNode("descendant::CreateJobFolder");
            if (prefSchemeName != null && prefSchemeName.InnerText.ToUpper() == "TRUE")
            {
                currentScheme.CreateJobFolder = true;
                chkSubfolder.Checked = currentScheme.CreateJobFolder;
            }
            else
            {
                currentScheme.CreateJobFolder = false;
                chkSubfolder.Checked = currentScheme.CreateJobFolder;
            }

            prefSchemeName = scheme.SelectSingleNode("descendant::TrimEndOption");
            currentScheme.TrimEndOption = 0;
            if (prefSchemeName != null) currentScheme.TrimEndOption = int.Parse(prefSchemeName.InnerText.ToString());
            switch (currentScheme.TrimEndOption)
            {
                case 0:
                    rbPrecisionEndTrim.Checked = true;
                    break;
                case 1:
                    rbRoundUpToNearest.Checked = true;
                    break;
                case 2:
                    rbUndersizePartsBy.Checked = true;
                    break;
                case 3:
                    rbUseStructureRoundingRules.Checked = true;
                    break;
                default:
                    rbPrecisionEndTrim.Checked = true;
                    break;
            }

            prefSchemeName = scheme.SelectSingleNode("descendant::TrimEndRoundIngUp");
            if (prefSchemeName != null)
            {
                currentScheme.TrimEndRoundIngUp = float.Parse(prefSchemeName.InnerText);
                txtRoundingValue.Text = prefSchemeName.InnerText;
            }
            else
            {
                txtRoundingValue.Text = "12";
                currentScheme.TrimEndRoundIngUp = 12f;
            }

            prefSchemeName = scheme.SelectSingleNode("descendant::TrimEndRoundIngUpExtra");
            if (prefSchemeName != null)
            {
                currentScheme.TrimEndRoundIngUpExtra = float.Parse(prefSchemeName.InnerText);
                txtMinRoundingExtra.Text = prefSchemeName.InnerText;
            }
            else
            {
                txtMinRoundingExtra.Text = "2";
                currentScheme.TrimEndRoundIngUpExtra = 2f;
            }

            prefSchemeName = scheme.SelectSingleNode("descendant::TrimEndUndersizeBy");
            if (prefSchemeName != null)
            {
                currentScheme.TrimEndUndersizeBy = float.Parse(prefSchemeName.InnerText);
                txtUnderSizePartsByValue.Text = prefSchemeName.InnerText;
            }
            else
            {
                txtUnderSizePartsByValue.Text = "2";
                currentScheme.TrimEndUndersizeBy = 2f;
            }

            prefSchemeName = scheme.SelectSingleNode("descendant::MillingToolID");
            if (prefSchemeName != null)
            {
                currentScheme.MillingToolId = prefSchemeName.InnerText.Trim();
                txtMillingToolID.Text = prefSchemeName.InnerText.Trim();
            }
            else if (currentScheme.FileVersion.Equals("1.0"))
            {
                currentScheme.MillingToolId = "3";
                txtMillingToolID.Text = "3";
            }

            prefSchemeName = scheme.SelectSingleNode("descendant::ToolSpeed");
            currentScheme.BvxToolSpeed = 20;
            if (prefSchemeName != null)
            {
                if (System.Text.RegularExpressions.Regex.IsMatch(prefSchemeName.InnerText.Trim(), "[^0-9]*") || prefSchemeName.InnerText.Trim().Length > 0)
                {
                    if (int.Parse(prefSchemeName.InnerText.Trim()) >= 1 && int.Parse(prefSchemeName.InnerText.Trim()) <= 300)
                    {
                        currentScheme.BvxToolSpeed = int.Parse(prefSchemeName.InnerText.Trim());
                    }
                }
            }
            txtToolSpeed.Text = currentScheme.BvxToolSpeed.ToString();

            prefSchemeName = scheme.SelectSingleNode("descendant::EWPIncludeJobName");
            if (prefSchemeName != null)
            {
                currentScheme.EwpIncludeJobName = bool.Parse(prefSchemeName.InnerText.Trim());
                chkEWPIncludeJobName.Checked = bool.Parse(prefSchemeName.InnerText.Trim());
            }
            else
            {
                currentScheme.EwpIncludeJobName = false;
                chkEWPIncludeJobName.Checked = false;
            }

            prefSchemeName = scheme.SelectSingleNode("descendant::FloorIncludeLevelName");
            if (prefSchemeName != null)
            {
                currentScheme.FloorIncludeLevelName = bool.Parse(prefSchemeName.InnerText.Trim());
                chkFloorIncludeLevel.Checked = bool.Parse(prefSchemeName.InnerText.Trim());
            }
            else
            {
                currentScheme.FloorIncludeLevelName = false;
                chkFloorIncludeLevel.Checked = false;
            }

            prefSchemeName = scheme.SelectSingleNode("descendant::IncludeStandardNotches");
            if (prefSchemeName != null)
            {
                currentScheme.IncludeStandardNotches = bool.Parse(prefSchemeName.InnerText.Trim());
                chkIncludeStandardNotches.Checked = bool.Parse(prefSchemeName.InnerText.Trim());
            }
            else
            {
                currentScheme.IncludeStandardNotches = false;
                chkIncludeStandardNotches.Checked = false;
            }

            prefSchemeName = scheme.SelectSingleNode("descendant::IncludeFloorPanels");
            if (prefSchemeName != null)
            {
                currentScheme.IncludeFloorPanels = bool.Parse(prefSchemeName.InnerText.Trim());
                chkIncludeFloorPanels.Checked = bool.Parse(prefSchemeName.InnerText.Trim());
            }
            else
            {
                currentScheme.IncludeFloorPanels = false;
                chkIncludeFloorPanels.Checked = false;
            }

            prefSchemeName = scheme.SelectSingleNode("descendant::UseMaterialAlias");
            if (prefSchemeName != null)
            {
                currentScheme.UseMaterialAlias = bool.Parse(prefSchemeName.InnerText.Trim());
                chkUseMaterialAlias.Checked = bool.Parse(prefSchemeName.InnerText.Trim());
            }
            else
            {
                currentScheme.UseMaterialAlias = false;
                chkUseMaterialAlias.Checked = false;
            }

            prefSchemeName = scheme.SelectSingleNode("descendant::SelectedMaterial");
            currentScheme.SelectedMaterial = new List<string>();
            if (prefSchemeName != null && prefSchemeName.InnerText.Trim().ToString().Length > 0)
            {
                var selectedMaterial = prefSchemeName.InnerText.Trim().ToString().Split(',');
                if (selectedMaterial.Length > 0) currentScheme.SelectedMaterial.AddRange(selectedMaterial);
                for (int i = 0; i < selectedMaterial.Length; i++)
                {
                    try
                    {
                        chkMaterialList.Items.Add(selectedMaterial[i], true);
                    }
                    catch (Exception err)
                    {
                        MessageBox.Show(err.ToString(), "Loading Selected Material Error");
                    }
                }
            }

            //Default Mmdl Types that we export.
            currentScheme.MmdlTypes = new List<string>
        {
            "IWoodWallMember",
            "IAddinRoofSolid",
            "IBeam",
            "IPost",
            "IAddinFloorJoist",
            "ILedger",
            "IAccessory"
        };
        }

        private void btnNew_Click(object sender, EventArgs e)
        {
            if (currentScheme.ValueChanged) CheckToSave();
            using (InputDialog f = new InputDialog())
            {
                f.Text = "Scheme Name";
                f.StartPosition = FormStartPosition.CenterParent;
                if (f.ShowDialog(this) == DialogResult.OK)
                {
                    // Get Scheme
                    currentScheme.SchemeName = f.Value;
                    currentScheme.PartTypes.Clear();
                    string schemeAsXml = createScheme(f.Value);
                    XmlDocument _scheme = new XmlDocument();
                    _scheme.LoadXml(schemeAsXml);

                    loadScheme(_scheme.DocumentElement);
                    cmbSchemeList.Text = f.Value;

                    // Set IsDirty to true to force user to save or lose 
                    // changes when selecting a new config or closing dialog.
                    currentScheme.ValueChanged = true;
                }
            }
        }

        void schemePropertiesView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Set dirty flag so we will prompt user to save changes if they close
            // or navigate to another configuration with out saving.
            currentScheme.ValueChanged = true;
        }

        private void CheckToSave()
        {
            DialogResult result = MessageBox.Show("Save current scheme?",
                "Save Scheme",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            var currentSchemeName = cmbSchemeList.Text;
            if (result == DialogResult.Yes)
            {
                SaveScheme();
                LoadSchemeList();
                currentScheme.ValueChanged = false;
                cmbSchemeList.Text = currentSchemeName;
            }
        }

        private static XmlNode FindSchemeNode(XmlNode root, string schemeName)
        {
            XmlNodeList schemes = root.SelectNodes("descendant::Scheme");
            if (schemes == null) return null;
            foreach (XmlNode candidate in schemes)
            {
                foreach (XmlNode nameNode in candidate.SelectNodes("SchemeName"))
                {
                    if (nameNode.InnerText == schemeName) return candidate;
                }
            }
            return null;
        }

        private void SaveScheme()
        {
            XmlNode scheme;

            XmlNode root = _dom.DocumentElement;

            // Find scheme we are saving with.
            scheme = FindSchemeNode(root, currentScheme.SchemeName);

            if (scheme != null)
            {
                // Remove everything so we can start over.
                scheme.RemoveAll();
            }
            else
            {
                scheme = root.AppendChild(_dom.CreateElement("Scheme"));
            }

            // Populate the new scheme node with data.
            scheme.AppendChild(_dom.CreateElement("SchemeName")).InnerText = currentScheme.SchemeName;
            scheme.AppendChild(_dom.CreateElement("PlugInOutput")).InnerText = currentScheme.PlugInOutput;
            scheme.AppendChild(_dom.CreateElement("FileVersion")).InnerText = currentScheme.FileVersion;
            scheme.AppendChild(_dom.CreateElement("FileDestination")).InnerText = currentScheme.FileDestination;
            scheme.AppendChild(_dom.CreateElement("FilePostfix")).InnerText = currentScheme.FilePostfix;
            scheme.AppendChild(_dom.CreateElement("GroupByBundle")).InnerText = currentScheme.GroupByBundle.ToString();
            scheme.AppendChild(_dom.CreateElement("CreateJobFolder")).InnerText = currentScheme.CreateJobFolder.ToString();
            scheme.AppendChild(_dom.CreateElement("TrimEndOption")).InnerText = currentScheme.TrimEndOption.ToString();
            scheme.AppendChild(_dom.CreateElement("TrimEndRoundIngUp")).InnerText = currentScheme.TrimEndRoundIngUp.ToString();
            scheme.AppendChild(_dom.CreateElement("TrimEndRoundIngUpExtra")).InnerText = currentScheme.TrimEndRoundIngUpExtra.ToString();
            scheme.AppendChild(_dom.CreateElement("TrimEndUndersizeBy")).InnerText = currentScheme.TrimEndUndersizeBy.ToString();
            scheme.AppendChild(_dom.CreateElement("MillingToolID")).InnerText = currentScheme.MillingToolId;
            scheme.AppendChild(_dom.CreateElement("ToolSpeed")).InnerText = currentScheme.BvxToolSpeed.ToString();
            scheme.AppendChild(_dom.CreateElement("EWPIncludeJobName")).InnerText = currentScheme.EwpIncludeJobName.ToString();
            scheme.AppendChild(_dom.CreateElement("FloorIncludeLevelName")).InnerText = currentScheme.FloorIncludeLevelName.ToString();
            scheme.AppendChild(_dom.CreateElement("IncludeStandardNotches")).InnerText = currentScheme.IncludeStandardNotches.ToString();
            scheme.AppendChild(_dom.CreateElement("IncludeFloorPanels")).InnerText = currentScheme.IncludeFloorPanels.ToString();
            scheme.AppendChild(_dom.CreateElement("SelectedMaterial")).InnerText = string.Join(",", currentScheme.SelectedMaterial.ToArray());
            scheme.AppendChild(_dom.CreateElement("UseMaterialAlias")).InnerText = currentScheme.UseMaterialAlias.ToString();
            scheme.AppendChild(_dom.CreateElement("SeparateFilesOption")).InnerText = currentScheme.SeparateFilesOption;

            // Save DOM to XML file.
            _dom.Save(_frmFileLocation);
        }

        private void cmbSchemeList_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_formIsLoading) return;
            if (currentScheme.ValueChanged) CheckToSave();
            currentScheme.SelectedMaterial = new List<string>();
            chkMaterialList.Items.Clear();
            LoadSelectedScheme(cmbSchemeList.Text);
            _backupSchemeMaterialList = new List<string>();
            if (currentScheme.SelectedMaterial.Count > 0) _backupSchemeMaterialList = currentScheme.SelectedMaterial;
        }

        private void btnDel_Click(object sender, EventArgs e)
        {
            DialogResult result = MessageBox.Show("Are you sure you want to delete this scheme?", "Delete Scheme", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

            if (result != DialogResult.Yes) return;
            if (cmbSchemeList.SelectedItem == null) return;
            // Remove scheme from DOM.
            XmlNode root = _dom.DocumentElement;
            if (root != null)
            {
                root.RemoveChild(FindSchemeNode(_dom, cmbSchemeList.Text));
            }
            _dom.Save(_frmFileLocation);

            cmbSchemeList.Items.Remove(cmbSchemeList.SelectedItem);

            // Refresh combobox list.
            LoadSchemeList();
            if (cmbSchemeList.Items.Count > 0)
            {
                cmbSchemeList.SelectedIndex = cmbSchemeList.Items.IndexOf("Default");
                if (cmbSchemeList.SelectedIndex == -1)
                    cmbSchemeList.SelectedIndex = 0;
            }
            LoadSelectedScheme(cmbSchemeList.SelectedText);
        }

        private string CreateDefaultScheme()
        {
            return
              "<?xml version=\"1.0\"?>" + @"
        <MaterialSchemes>
          " + createScheme("Default") + @"
        </MaterialSchemes>";
        }

        private string createScheme(string schemeName)
        {
            return
              @"<Scheme>
            <SchemeName>" + System.Security.SecurityElement.Escape(schemeName) + @"</SchemeName>
            <FileDestination></FileDestination>
            <FilePostfix></FilePostfix>
            <GroupByBundle>False</GroupByBundle>
            <CreateJobFolder>False</CreateJobFolder>
            <UseSheathingSizes>0</UseSheathingSizes>
            <SizeFilter>False</SizeFilter>
            <PanelHeightList>95.625,107.625,119.625,115.0625,127.0625</PanelHeightList>
            <MinThickness>1.5</MinThickness>
            <MaxThickness>1.5</MaxThickness>
            <MinWidth>1.5</MinWidth>
            <MaxWidth>12</MaxWidth>
            <MaxLength>16</MaxLength>
            <PartTypeList>
                <PartType>
                    <Type>Header</Type>
                    <Name>Header</Name>
                    <Cut>True</Cut>
                    <Marking></Marking>
                </PartType>
                <PartType>
                    <Type>CriticalStud</Type>
                    <Name>CriticalStud</Name>
                    <Cut>True</Cut>
                    <Marking>S</Marking>
                </PartType>
                <PartType>
                    <Type>VeryTopPlate</Type>
                    <Name>VeryTopPlate</Name>
                    <Cut>True</Cut>
                    <Marking></Marking>
                </PartType>
                <PartType>
                    <Type>TopPlate</Type>
                    <Name>TopPlate</Name>
                    <Cut>True</Cut>
                    <Marking></Marking>
                </PartType>
                <PartType>
                    <Type>BottomPlate</Type>
                    <Name>BottomPlate</Name>
                    <Cut>True</Cut>
                    <Marking></Marking>
                </PartType>
                <PartType>
                    <Type>VeryBottomPlate</Type>
                    <Name>VeryBottomPlate</Name>
                    <Cut>True</Cut>
                    <Marking></Marking>
                </PartType>
                <PartType>
                    <Type>Stud</Type>
                    <Name>Stud</Name>
                    <Cut>True</Cut>
                    <Marking>S</Marking>
                </PartType>
                <PartType>
                    <Type>FlatStud</Type>
                    <Name>FlatStud</Name>
                    <Cut>True</Cut>
                    <Marking>S</Marking>
                </PartType>
                <PartType>
                    <Type>Block</Type>
                    <Name>Block</Name>
                    <Cut>True</Cut>
                    <Marking></Marking>
                </PartType>
                <PartType>
                    <Type>FlatBlock</Type>
                    <Name>FlatBlock</Name>
                    <Cut>True</Cut>
                    <Marking></Marking>
                </PartType>
                <PartType>
                    <Type>KingStud</Type>
                    <Name>KingStud</Name>
                    <Cut>True</Cut>
                    <Marking>K</Marking>
                </PartType>
                <PartType>
                    <Type>TopJack</Type>
                    <Name>TopJack</Name>
                    <Cut>True</Cut>
                    <Marking>J</Marking>
                </PartType>
                <PartType>
                    <Type>BottomJack</Type>
                    <Name>BottomJack</Name>
                    <Cut>True</Cut>
                    <Marking>J</Marking>
                </PartType>
                <PartType>
                    <Type>WindowSill</Type>
                    <Name>WindowSill</Name>
                    <Cut>True</Cut>
                    <Marking></Marking>
                </PartType>
                <PartType>
                    <Type>Fireblock</Type>
                    <Name>Fireblock</Name>
                    <Cut>True</Cut>
                    <Marking></Marking>
                </PartType>
                <PartType>
                    <Type>Pad</Type>
                    <Name>Pad</Name>
                    <Cut>True</Cut>
                    <Marking></Marking>
                </PartType>
                <PartType>
                    <Type>Trimmer</Type>
                    <Name>Trimmer</Name>
                    <Cut>True</Cut>
                    <Marking></Marking>
                </PartType>
                <PartType>
                    <Type>Packer</Type>
                    <Name>Packer</Name>
                    <Cut>True</Cut>
                    <Marking></Marking>
                </PartType>
                <PartType>
                    <Type>PackingStud</Type>
                    <Name>PackingStud</Name>
                    <Cut>True</Cut>
                    <Marking></Marking>
                </PartType>
                <PartType>
                    <Type>Sheathing</Type>
                    <Name>Sheathing</Name>
                    <Cut>True</Cut>
                    <Marking></Marking>
                </PartType>
                <PartType>
                    <Type>Bracing</Type>
                    <Name>Bracing</Name>
                    <Cut>False</Cut>
                    <Marking></Marking>
                </PartType>
                <PartType>
                    <Type>Rung</Type>
                    <Name>Rung</Name>
                    <Cut>True</Cut>
                    <Marking></Marking>
                </PartType>
                <PartType>
                    <Type>_45DegreeStud</Type>
                    <Name>45DegreeStud</Name>
                    <Cut>False</Cut>
                    <Marking></Marking>
                </PartType>
                <PartType>
                    <Type>ShearPanel</Type>
                    <Name>SheerPanel</Name>
                    <Cut>False</Cut>
                    <Marking></Marking>
                </PartType>
                <PartType>
                    <Type>Blocking</Type>
                    <Name>Blocking</Name>
                    <Cut>True</Cut>
                    <Marking></Marking>
                </PartType>
                <PartType>
                    <Type>FillerBlock</Type>
                    <Name>FillerBlock</Name>
                    <Cut>True</Cut>
                    <Marking></Marking>
                </PartType>
                <PartType>
                    <Type>BackerBlocks</Type>
                    <Name>BackerBlocks</Name>
                    <Cut>True</Cut>
                    <Marking></Marking>
                </PartType>
                <PartType>
                    <Type>HeaderSill</Type>
                    <Name>HeaderSill</Name>
                    <Cut>True</Cut>
                    <Marking></Marking>
                </PartType>
                <PartType>
                    <Type>HeaderCap</Type>
                    <Name>HeaderCap</Name>
                    <Cut>True</Cut>
                    <Marking></Marking>
                </PartType>
                <PartType>
                    <Type>HeaderCripple</Type>
                    <Name>HeaderCripple</Name>
                    <Cut>True</Cut>
                    <Marking>C</Marking>
                </PartType>
                <PartType>
                    <Type>FillerCripple</Type>
                    <Name>FillerCripple</Name>
                    <Cut>True</Cut>
                    <Marking>C</Marking>
                </PartType>
                <PartType>
                    <Type>SillCripple</Type>
                    <Name>SillCripple</Name>
                    <Cut>True</Cut>
                    <Marking>C</Marking>
                </PartType>
                <PartType>
                    <Type>HeaderTopNailer</Type>
                    <Name>HeaderTopNailer</Name>
                    <Cut>True</Cut>
                    <Marking></Marking>
                </PartType>
                <PartType>
                    <Type>HeaderBtmNailer</Type>
                    <Name>HeaderBtmNailer</Name>
                    <Cut>True</Cut>
                    <Marking></Marking>
                </PartType>
                <PartType>
                    <Type>FillerTopNailer</Type>
                    <Name>FillerTopNailer</Name>
                    <Cut>True</Cut>
                    <Marking></Marking>
                </PartType>
                <PartType>
                    <Type>FillerBtmNailer</Type>
                    <Name>FillerBtmNailer</Name>
                    <Cut>True</Cut>
                    <Marking></Marking>
                </PartType>
                <PartType>
                    <Type>SillNailer</Type>
                    <Name>SillNailer</Name>
                    <Cut>True</Cut>
                    <Marking></Marking>
                </PartType>
                <PartType>
                    <Type>JackNailer</Type>
                    <Name>JackNailer</Name>
                    <Cut>True</Cut>
                    <Marking></Marking>
                </PartType>
                <PartType>
                    <Type>CrippleNailer</Type>
                    <Name>CrippleNailer</Name>
                    <Cut>True</Cut>
                    <Marking></Marking>
                </PartType>
                <PartType>
                    <Type>Cap</Type>
                    <Name>Cap</Name>
                    <Cut>True</Cut>
                    <Marking></Marking>
                </PartType>
                <PartType>
                    <Type>AngledStud</Type>
                    <Name>AngledStud</Name>
                    <Cut>True</Cut>
                    <Marking></Marking>
                </PartType>
                <PartType>
                    <Type>RippedStud</Type>
                    <Name>RippedStud</Name>
                    <Cut>True</Cut>
                    <Marking></Marking>
                </PartType>
                <PartType>
                    <Type>Backer</Type>
                    <Name>Backer</Name>
                    <Cut>True</Cut>
                    <Marking></Marking>
                </PartType>
            </PartTypeList>
          </Scheme>";
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            currentScheme.SelectedMaterial = new List<string>();
            foreach (var _item in chkMaterialList.CheckedItems)
            {
                currentScheme.SelectedMaterial.Add(_item.ToString());
            }

            if (!currentScheme.ValueChanged)// if true no need to do extra (performance issue)
            {
                // checking selected materials,,  if materials(check box data) are added or removed, just set value changed 
                currentScheme.ValueChanged = currentScheme.ValueChanged || currentScheme.SelectedMaterial.Count != _backupSchemeMaterialList.Count;

                currentScheme.ValueChanged = currentScheme.ValueChanged ||
                    string.Compare(string.Join(",", currentScheme.SelectedMaterial), string.Join(",", _backupSchemeMaterialList), StringComparison.Ordinal) != 0;
            }
            if (currentScheme.ValueChanged) CheckToSave();
            Close();
        }

        private void txtFileDest_Leave(object sender, EventArgs e)
        {
            if (currentScheme.FileDestination != txtFileDest.Text)
            {
                currentScheme.ValueChanged = true;
                currentScheme.FileDestination = txtFileDest.Text;
            }
        }

        private void txtPostfix_Leave(object sender, EventArgs e)
        {
            if (currentScheme.FilePostfix != txtPostfix.Text)
            {
                currentScheme.ValueChanged = true;
                currentScheme.FilePostfix = txtPostfix.Text;
            }
        }

        private void chkSubfolder_Leave(object sender, EventArgs e)
        {
            if (currentScheme.CreateJobFolder != chkSubfolder.Checked)
            {
                currentScheme.ValueChanged = true;
                currentScheme.CreateJobFolder = chkSubfolder.Checked;
            }
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog f = new FolderBrowserDialog())
            {
                if (f.ShowDialog() == DialogResult.OK)
                {
                    txtFileDest.Text = f.SelectedPath;
                    currentScheme.FileDestination = f.SelectedPath;
                    currentScheme.ValueChanged = true;
                }
            }
        }

        private void btnSaveToFile_Click(object sender, EventArgs e)
        {
            currentScheme.SelectedMaterial = new List<string>();
            foreach (var _item in chkMaterialList.CheckedItems)
            {
                currentScheme.SelectedMaterial.Add(_item.ToString());
            }

            Go();
        }

        private void btnJobMaterials_Click(object sender, EventArgs e)
        {
            currentScheme.SelectedMaterial = new List<string>();
            foreach (var _item in chkMaterialList.CheckedItems)
            {
                currentScheme.SelectedMaterial.Add(_item.ToString());
            }
            _output.OutputScheme = currentScheme;
            _output.Exporter = _dataSource;

            var items = from item in _output.CollectJobMaterialList(_job,_dataSource) where !chkMaterialList.Items.Contains(item) select item;

            var i = 0;
            foreach (string item in items)
            {
                if (!currentScheme.SelectedMaterial.Contains(item) && item.Trim().Length > 0)
                {
                    currentScheme.SelectedMaterial.Add(item);
                    chkMaterialList.Items.Add(item, false);
                }
                _output.Exporter.Fire(i++, items.Count(), "Job Material " + item);
            }
        }

        private void btnSelectAll_Click(object sender, EventArgs e)
        {
            if (_formIsLoading)
                return;
            for (int x = 0; x < chkMaterialList.Items.Count; x++)
                chkMaterialList.SetItemChecked(x, true);
        }

        private void btnClearAll_Click(object sender, EventArgs e)
        {
            if (_formIsLoading)
                return;
            for (int x = 0; x < chkMaterialList.Items.Count; x++)
                chkMaterialList.SetItemChecked(x, false);
        }

        private void btnAddMaterials_Click(object sender, EventArgs e)
        {
            List<string> lstMaterials = new List<string>();
            foreach (object obj in chkMaterialList.Items)
            {
                lstMaterials.Add(obj.ToString());
            }

            using (var materialSelectorForm = new MaterialSelectorForm())
            {
                if (materialSelectorForm.ShowDialog(this) != DialogResult.OK)
                    return;

                foreach (string material in materialSelectorForm.SelectedMaterials)
                {
                    if (lstMaterials.Contains(material))
                        continue;

                    chkMaterialList.Items.Add(material, true);
                    lstMaterials.Add(material);
                }
            }
        }

        private void txtRoundingValue_Leave(object sender, EventArgs e)
        {
            float roundingValue;
            if (!float.TryParse(txtRoundingValue.Text, out roundingValue))
            {
                txtRoundingValue.Text = currentScheme.TrimEndRoundIngUp.ToString();
                return;
            }
            if (!currentScheme.TrimEndRoundIngUp.Equals(roundingValue))
            {
                currentScheme.ValueChanged = true;
                currentScheme.TrimEndRoundIngUp = roundingValue;
            }
        }

        private void txtMinRoundingExtra_Leave(object sender, EventArgs e)
        {
            float roundingExtraValue;
            if (!float.TryParse(txtMinRoundingExtra.Text, out roundingExtraValue))
            {
                txtMinRoundingExtra.Text = currentScheme.TrimEndRoundIngUpExtra.ToString();
                return;
            }
            if (!currentScheme.TrimEndRoundIngUpExtra.Equals(roundingExtraValue))
            {
                currentScheme.ValueChanged = true;
                currentScheme.TrimEndRoundIngUpExtra = roundingExtraValue;
            }
        }

        private void txtUnderSizePartsByValue_Leave(object sender, EventArgs e)
        {
            float undersizeByValue;
            if (!float.TryParse(txtUnderSizePartsByValue.Text, out undersizeByValue))
            {
                txtUnderSizePartsByValue.Text = currentScheme.TrimEndUndersizeBy.ToString();
                return;
            }
            if (!currentScheme.TrimEndUndersizeBy.Equals(undersizeByValue))
            {
                currentScheme.ValueChanged = true;
                currentScheme.TrimEndUndersizeBy = undersizeByValue;
            }
        }

        private void rbPrecisionEndTrim_CheckedChanged(object sender, EventArgs e)
        {
            if (rbPrecisionEndTrim.Checked && currentScheme.TrimEndOption != 0)
            {
                currentScheme.ValueChanged = true;
                currentScheme.TrimEndOption = 0;
            }
            txtRoundingValue.Enabled = (currentScheme.TrimEndOption == 1);
            txtMinRoundingExtra.Enabled = (currentScheme.TrimEndOption == 1);
            txtUnderSizePartsByValue.Enabled = (currentScheme.TrimEndOption == 2);
        }

        private void rbRoundUpToNearest_CheckedChanged(object sender, EventArgs e)
        {
            if (rbRoundUpToNearest.Checked && currentScheme.TrimEndOption != 1)
            {
                currentScheme.ValueChanged = true;
                currentScheme.TrimEndOption = 1;
            }
            txtRoundingValue.Enabled = (currentScheme.TrimEndOption == 1);
            txtMinRoundingExtra.Enabled = (currentScheme.TrimEndOption == 1);
            txtUnderSizePartsByValue.Enabled = (currentScheme.TrimEndOption == 2);
        }
        private void rbUndersizePartsBy_CheckedChanged(object sender, EventArgs e)
        {
            if (rbUndersizePartsBy.Checked && currentScheme.TrimEndOption != 2)
            {
                currentScheme.ValueChanged = true;
                currentScheme.TrimEndOption = 2;
            }
            txtRoundingValue.Enabled = (currentScheme.TrimEndOption == 1);
            txtMinRoundingExtra.Enabled = (currentScheme.TrimEndOption == 1);
            txtUnderSizePartsByValue.Enabled = (currentScheme.TrimEndOption == 2);
        }
        private void rbUseStructureRoundingRules_CheckedChanged(object sender, EventArgs e)
        {
            if (rbUseStructureRoundingRules.Checked && currentScheme.TrimEndOption != 3)
            {
                currentScheme.ValueChanged = true;
                currentScheme.TrimEndOption = 3;
            }
            txtRoundingValue.Enabled = (currentScheme.TrimEndOption == 1);
            txtMinRoundingExtra.Enabled = (currentScheme.TrimEndOption == 1);
            txtUnderSizePartsByValue.Enabled = (currentScheme.TrimEndOption == 2);
        }

        private void txtJobName_Leave(object sender, EventArgs e)
        {
            if (txtJobName.Text.Trim().Length > 0)
                btnSaveToFile.Enabled = true;
            else
                btnSaveToFile.Enabled = false;
        }

        private void chkEWPIncludeJobName_CheckedChanged(object sender, EventArgs e)
        {
            if (currentScheme.EwpIncludeJobName != chkEWPIncludeJobName.Checked)
            {
                currentScheme.ValueChanged = true;
                currentScheme.EwpIncludeJobName = chkEWPIncludeJobName.Checked;
            }
        }

        private void chkFloorIncludeLevel_CheckedChanged(object sender, EventArgs e)
        {
            if (currentScheme.FloorIncludeLevelName != chkFloorIncludeLevel.Checked)
            {
                currentScheme.ValueChanged = true;
                currentScheme.FloorIncludeLevelName = chkFloorIncludeLevel.Checked;
            }
        }

        private void chkIncludeStandardNotches_CheckedChanged(object sender, EventArgs e)
        {
            if (currentScheme.IncludeStandardNotches != chkIncludeStandardNotches.Checked)
            {
                currentScheme.ValueChanged = true;
                currentScheme.IncludeStandardNotches = chkIncludeStandardNotches.Checked;
            }
        }

        private void chkIncludeFloorPanels_CheckedChanged(object sender, EventArgs e)
        {
            if (currentScheme.IncludeFloorPanels != chkIncludeFloorPanels.Checked)
            {
                currentScheme.ValueChanged = true;
                currentScheme.IncludeFloorPanels = chkIncludeFloorPanels.Checked;
            }
        }

        private void LoadSelectedScheme(string selectedScheme)
        {
            XmlNode root = _dom.DocumentElement;
            if (root == null) return;

            XmlNode scheme = FindSchemeNode(root, selectedScheme);
            loadScheme(scheme);
        }

        private void txtMillingToolID_Leave(object sender, EventArgs e)
        {
            if (currentScheme.FileVersion.Equals("1.0"))
            {
                if (!System.Text.RegularExpressions.Regex.IsMatch(txtMillingToolID.Text.Trim(), "^[0-9]+$") || txtMillingToolID.Text.Trim().Length == 0)
                {
                    MessageBox.Show("Please enter numbers only.");
                    txtMillingToolID.Focus();
                    return;
                }
            }
            if (currentScheme != null && !txtMillingToolID.Text.Trim().Equals(currentScheme.MillingToolId.Trim()))
            {
                currentScheme.ValueChanged = true;
                currentScheme.MillingToolId = txtMillingToolID.Text.Trim();
            }
        }

        private void txtToolSpeed_Leave(object sender, EventArgs e)
        {
            if (!System.Text.RegularExpressions.Regex.IsMatch(txtToolSpeed.Text.Trim(), "^[0-9]+$") || txtToolSpeed.Text.Trim().Length == 0)
            {
                MessageBox.Show("Please enter numbers only.");
                if (txtToolSpeed.Text.Trim().Length == 0)
                {
                    txtToolSpeed.Text = "20";
                }
                txtToolSpeed.Focus();
                return;
            }

            if (currentScheme != null && !int.Parse(txtToolSpeed.Text.Trim()).Equals(currentScheme.BvxToolSpeed))
            {
                if (int.Parse(txtToolSpeed.Text.Trim()) < 1 || int.Parse(txtToolSpeed.Text.Trim()) > 300)
                {
                    MessageBox.Show("Please input 1 to 300 only.");
                    txtToolSpeed.Focus();
                    return;
                }

                currentScheme.ValueChanged = true;
                currentScheme.BvxToolSpeed = int.Parse(txtToolSpeed.Text.Trim());
            }
        }

        private void cboFileVersion_SelectedIndexChanged(object sender, EventArgs e)
        {
            currentScheme.FileVersion = cboFileVersion.Text.Trim();
            currentScheme.ValueChanged = true;
            if (_outputTarget.Equals("BVX"))
            {
                chkIncludeStandardNotches.Visible = cboFileVersion.Text.Equals("1.0");
                chkUseMaterialAlias.Visible = cboFileVersion.Text.Equals("2.1");
                labelOutputSeparateFiles.Visible = cboFileVersion.Text.Equals("2.1");
                cboOutputSeparateFiles.Visible = cboFileVersion.Text.Equals("2.1");
            }
        }

        private void chkUseMaterialAlias_CheckedChanged(object sender, EventArgs e)
        {
            if (currentScheme.UseMaterialAlias != chkUseMaterialAlias.Checked)
            {
                currentScheme.ValueChanged = true;
                currentScheme.UseMaterialAlias = chkUseMaterialAlias.Checked;
            }
        }

        private void cboOutputSeparateFiles_SelectedIndexChanged(object sender, EventArgs e)
        {
            currentScheme.SeparateFilesOption = cboOutputSeparateFiles.Text.Trim();
            currentScheme.ValueChanged = true;
        }
        #endregion

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ComboBox cmbSchemeList;
        private System.Windows.Forms.Button btnNew;
        private System.Windows.Forms.Button btnDel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.TabControl tbcScheme;
        private System.Windows.Forms.TabPage tbpMaterials;
        private System.Windows.Forms.TabPage tbpFileHandling;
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
        private System.Windows.Forms.TabPage tbpOptions;
        private System.Windows.Forms.Button btnClearAll;
        private System.Windows.Forms.Button btnSelectAll;
        private System.Windows.Forms.GroupBox gpbCutting;
        private System.Windows.Forms.RadioButton rbUndersizePartsBy;
        private System.Windows.Forms.RadioButton rbRoundUpToNearest;
        private System.Windows.Forms.RadioButton rbPrecisionEndTrim;
        private System.Windows.Forms.GroupBox gpbMarking;
        private System.Windows.Forms.CheckBox chkMarkHole;
        private System.Windows.Forms.CheckBox chkSubfolder;
        private System.Windows.Forms.CheckedListBox chkMaterialList;
        private System.Windows.Forms.Button btnAddMaterials;
        private System.Windows.Forms.Button btnJobMaterials;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtUnderSizePartsByValue;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtMinRoundingExtra;
        private System.Windows.Forms.TextBox txtRoundingValue;
        private System.Windows.Forms.GroupBox gpbMilling;
        private System.Windows.Forms.Label lblMilling;
        private System.Windows.Forms.TextBox txtMillingToolID;
        private System.Windows.Forms.GroupBox grp;
        private System.Windows.Forms.CheckBox chkEWPIncludeJobName;
        private System.Windows.Forms.CheckBox chkFloorIncludeLevel;
        private System.Windows.Forms.CheckBox chkIncludeStandardNotches;
        private System.Windows.Forms.RadioButton rbUseStructureRoundingRules;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox txtToolSpeed;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.ComboBox cboFileVersion;
        private System.Windows.Forms.CheckBox chkIncludeFloorPanels;
        private System.Windows.Forms.CheckBox chkUseMaterialAlias;
        private System.Windows.Forms.Label labelOutputSeparateFiles;
        private System.Windows.Forms.ComboBox cboOutputSeparateFiles;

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
            this.cmbSchemeList = new System.Windows.Forms.ComboBox();
            this.btnNew = new System.Windows.Forms.Button();
            this.btnDel = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.btnClose = new System.Windows.Forms.Button();
            this.tbcScheme = new System.Windows.Forms.TabControl();
            this.tbpMaterials = new System.Windows.Forms.TabPage();
            this.chkMaterialList = new System.Windows.Forms.CheckedListBox();
            this.btnAddMaterials = new System.Windows.Forms.Button();
            this.btnJobMaterials = new System.Windows.Forms.Button();
            this.btnClearAll = new System.Windows.Forms.Button();
            this.btnSelectAll = new System.Windows.Forms.Button();
            this.tbpOptions = new System.Windows.Forms.TabPage();
            this.grp = new System.Windows.Forms.GroupBox();
            this.chkUseMaterialAlias = new System.Windows.Forms.CheckBox();
            this.chkIncludeStandardNotches = new System.Windows.Forms.CheckBox();
            this.chkFloorIncludeLevel = new System.Windows.Forms.CheckBox();
            this.chkEWPIncludeJobName = new System.Windows.Forms.CheckBox();
            this.gpbMilling = new System.Windows.Forms.GroupBox();
            this.label7 = new System.Windows.Forms.Label();
            this.txtToolSpeed = new System.Windows.Forms.TextBox();
            this.lblMilling = new System.Windows.Forms.Label();
            this.txtMillingToolID = new System.Windows.Forms.TextBox();
            this.gpbCutting = new System.Windows.Forms.GroupBox();
            this.txtMinRoundingExtra = new System.Windows.Forms.TextBox();
            this.rbUseStructureRoundingRules = new System.Windows.Forms.RadioButton();
            this.label6 = new System.Windows.Forms.Label();
            this.txtUnderSizePartsByValue = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.txtRoundingValue = new System.Windows.Forms.TextBox();
            this.rbUndersizePartsBy = new System.Windows.Forms.RadioButton();
            this.rbRoundUpToNearest = new System.Windows.Forms.RadioButton();
            this.rbPrecisionEndTrim = new System.Windows.Forms.RadioButton();
            this.gpbMarking = new System.Windows.Forms.GroupBox();
            this.chkMarkHole = new System.Windows.Forms.CheckBox();
            this.tbpFileHandling = new System.Windows.Forms.TabPage();
            this.label15 = new System.Windows.Forms.Label();
            this.cboFileVersion = new System.Windows.Forms.ComboBox();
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
            this.chkIncludeFloorPanels = new System.Windows.Forms.CheckBox();
            this.labelOutputSeparateFiles = new System.Windows.Forms.Label();
            this.cboOutputSeparateFiles = new System.Windows.Forms.ComboBox();
            this.tbcScheme.SuspendLayout();
            this.tbpMaterials.SuspendLayout();
            this.tbpOptions.SuspendLayout();
            this.grp.SuspendLayout();
            this.gpbMilling.SuspendLayout();
            this.gpbCutting.SuspendLayout();
            this.gpbMarking.SuspendLayout();
            this.tbpFileHandling.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmbSchemeList
            // 
            this.cmbSchemeList.FormattingEnabled = true;
            this.cmbSchemeList.Location = new System.Drawing.Point(12, 31);
            this.cmbSchemeList.Name = "cmbSchemeList";
            this.cmbSchemeList.Size = new System.Drawing.Size(400, 21);
            this.cmbSchemeList.TabIndex = 0;
            this.cmbSchemeList.SelectedIndexChanged += new System.EventHandler(this.cmbSchemeList_SelectedIndexChanged);
            // 
            // btnNew
            // 
            this.btnNew.Location = new System.Drawing.Point(515, 33);
            this.btnNew.Name = "btnNew";
            this.btnNew.Size = new System.Drawing.Size(81, 19);
            this.btnNew.TabIndex = 2;
            this.btnNew.Text = "New";
            this.btnNew.UseVisualStyleBackColor = true;
            this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
            // 
            // btnDel
            // 
            this.btnDel.Location = new System.Drawing.Point(605, 33);
            this.btnDel.Name = "btnDel";
            this.btnDel.Size = new System.Drawing.Size(77, 19);
            this.btnDel.TabIndex = 3;
            this.btnDel.Text = "Remove";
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
            this.btnClose.Location = new System.Drawing.Point(605, 563);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(81, 25);
            this.btnClose.TabIndex = 15;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // tbcScheme
            // 
            this.tbcScheme.Controls.Add(this.tbpMaterials);
            this.tbcScheme.Controls.Add(this.tbpOptions);
            this.tbcScheme.Controls.Add(this.tbpFileHandling);
            this.tbcScheme.Location = new System.Drawing.Point(12, 58);
            this.tbcScheme.Name = "tbcScheme";
            this.tbcScheme.SelectedIndex = 0;
            this.tbcScheme.Size = new System.Drawing.Size(674, 453);
            this.tbcScheme.TabIndex = 8;
            // 
            // tbpMaterials
            // 
            this.tbpMaterials.Controls.Add(this.chkMaterialList);
            this.tbpMaterials.Controls.Add(this.btnAddMaterials);
            this.tbpMaterials.Controls.Add(this.btnJobMaterials);
            this.tbpMaterials.Controls.Add(this.btnClearAll);
            this.tbpMaterials.Controls.Add(this.btnSelectAll);
            this.tbpMaterials.Location = new System.Drawing.Point(4, 22);
            this.tbpMaterials.Name = "tbpMaterials";
            this.tbpMaterials.Padding = new System.Windows.Forms.Padding(3);
            this.tbpMaterials.Size = new System.Drawing.Size(666, 427);
            this.tbpMaterials.TabIndex = 0;
            this.tbpMaterials.Text = "Materials";
            this.tbpMaterials.UseVisualStyleBackColor = true;
            // 
            // chkMaterialList
            // 
            this.chkMaterialList.FormattingEnabled = true;
            this.chkMaterialList.Location = new System.Drawing.Point(10, 12);
            this.chkMaterialList.Name = "chkMaterialList";
            this.chkMaterialList.Size = new System.Drawing.Size(478, 364);
            this.chkMaterialList.TabIndex = 17;
            // 
            // btnAddMaterials
            // 
            this.btnAddMaterials.Location = new System.Drawing.Point(497, 368);
            this.btnAddMaterials.Name = "btnAddMaterials";
            this.btnAddMaterials.Size = new System.Drawing.Size(158, 23);
            this.btnAddMaterials.TabIndex = 16;
            this.btnAddMaterials.Text = "Add Materials";
            this.btnAddMaterials.UseVisualStyleBackColor = true;
            this.btnAddMaterials.Click += new System.EventHandler(this.btnAddMaterials_Click);
            // 
            // btnJobMaterials
            // 
            this.btnJobMaterials.Location = new System.Drawing.Point(497, 338);
            this.btnJobMaterials.Name = "btnJobMaterials";
            this.btnJobMaterials.Size = new System.Drawing.Size(158, 23);
            this.btnJobMaterials.TabIndex = 15;
            this.btnJobMaterials.Text = "Get Job Materials";
            this.btnJobMaterials.UseVisualStyleBackColor = true;
            this.btnJobMaterials.Click += new System.EventHandler(this.btnJobMaterials_Click);
            // 
            // btnClearAll
            // 
            this.btnClearAll.Location = new System.Drawing.Point(497, 40);
            this.btnClearAll.Name = "btnClearAll";
            this.btnClearAll.Size = new System.Drawing.Size(158, 23);
            this.btnClearAll.TabIndex = 3;
            this.btnClearAll.Text = "Clear All";
            this.btnClearAll.UseVisualStyleBackColor = true;
            this.btnClearAll.Click += new System.EventHandler(this.btnClearAll_Click);
            // 
            // btnSelectAll
            // 
            this.btnSelectAll.Location = new System.Drawing.Point(497, 11);
            this.btnSelectAll.Name = "btnSelectAll";
            this.btnSelectAll.Size = new System.Drawing.Size(158, 23);
            this.btnSelectAll.TabIndex = 2;
            this.btnSelectAll.Text = "Select All";
            this.btnSelectAll.UseVisualStyleBackColor = true;
            this.btnSelectAll.Click += new System.EventHandler(this.btnSelectAll_Click);
            // 
            // tbpOptions
            // 
            this.tbpOptions.Controls.Add(this.grp);
            this.tbpOptions.Controls.Add(this.gpbMilling);
            this.tbpOptions.Controls.Add(this.gpbCutting);
            this.tbpOptions.Controls.Add(this.gpbMarking);
            this.tbpOptions.Location = new System.Drawing.Point(4, 22);
            this.tbpOptions.Name = "tbpOptions";
            this.tbpOptions.Padding = new System.Windows.Forms.Padding(3);
            this.tbpOptions.Size = new System.Drawing.Size(666, 427);
            this.tbpOptions.TabIndex = 2;
            this.tbpOptions.Text = "Options";
            this.tbpOptions.UseVisualStyleBackColor = true;
            // 
            // grp
            // 
            this.grp.Controls.Add(this.chkUseMaterialAlias);
            this.grp.Controls.Add(this.chkIncludeFloorPanels);
            this.grp.Controls.Add(this.chkIncludeStandardNotches);
            this.grp.Controls.Add(this.chkFloorIncludeLevel);
            this.grp.Controls.Add(this.chkEWPIncludeJobName);
            this.grp.Location = new System.Drawing.Point(22, 223);
            this.grp.Name = "grp";
            this.grp.Size = new System.Drawing.Size(624, 102);
            this.grp.TabIndex = 18;
            this.grp.TabStop = false;
            this.grp.Text = "General";
            // 
            // chkUseMaterialAlias
            // 
            this.chkUseMaterialAlias.AutoSize = true;
            this.chkUseMaterialAlias.Location = new System.Drawing.Point(24, 71);
            this.chkUseMaterialAlias.Name = "chkUseMaterialAlias";
            this.chkUseMaterialAlias.Size = new System.Drawing.Size(110, 17);
            this.chkUseMaterialAlias.TabIndex = 13;
            this.chkUseMaterialAlias.Text = "Use Material Alias";
            this.chkUseMaterialAlias.UseVisualStyleBackColor = true;
            this.chkUseMaterialAlias.CheckedChanged += new System.EventHandler(this.chkUseMaterialAlias_CheckedChanged);
            // 
            // chkIncludeStandardNotches
            // 
            this.chkIncludeStandardNotches.AutoSize = true;
            this.chkIncludeStandardNotches.Location = new System.Drawing.Point(364, 21);
            this.chkIncludeStandardNotches.Name = "chkIncludeStandardNotches";
            this.chkIncludeStandardNotches.Size = new System.Drawing.Size(116, 17);
            this.chkIncludeStandardNotches.TabIndex = 10;
            this.chkIncludeStandardNotches.Text = "Include Birdsmouth";
            this.chkIncludeStandardNotches.UseVisualStyleBackColor = true;
            this.chkIncludeStandardNotches.CheckedChanged += new System.EventHandler(this.chkIncludeStandardNotches_CheckedChanged);
            // 
            // chkFloorIncludeLevel
            // 
            this.chkFloorIncludeLevel.AutoSize = true;
            this.chkFloorIncludeLevel.Location = new System.Drawing.Point(24, 46);
            this.chkFloorIncludeLevel.Name = "chkFloorIncludeLevel";
            this.chkFloorIncludeLevel.Size = new System.Drawing.Size(238, 17);
            this.chkFloorIncludeLevel.TabIndex = 11;
            this.chkFloorIncludeLevel.Text = "Include Level in the Part Name of Floor Items";
            this.chkFloorIncludeLevel.UseVisualStyleBackColor = true;
            this.chkFloorIncludeLevel.CheckedChanged += new System.EventHandler(this.chkFloorIncludeLevel_CheckedChanged);
            // 
            // chkEWPIncludeJobName
            // 
            this.chkEWPIncludeJobName.AutoSize = true;
            this.chkEWPIncludeJobName.Location = new System.Drawing.Point(24, 21);
            this.chkEWPIncludeJobName.Name = "chkEWPIncludeJobName";
            this.chkEWPIncludeJobName.Size = new System.Drawing.Size(262, 17);
            this.chkEWPIncludeJobName.TabIndex = 9;
            this.chkEWPIncludeJobName.Text = "Include Job Name in the Part Name of EWP Items";
            this.chkEWPIncludeJobName.UseVisualStyleBackColor = true;
            this.chkEWPIncludeJobName.CheckedChanged += new System.EventHandler(this.chkEWPIncludeJobName_CheckedChanged);
            // 
            // gpbMilling
            // 
            this.gpbMilling.Controls.Add(this.label7);
            this.gpbMilling.Controls.Add(this.txtToolSpeed);
            this.gpbMilling.Controls.Add(this.lblMilling);
            this.gpbMilling.Controls.Add(this.txtMillingToolID);
            this.gpbMilling.Location = new System.Drawing.Point(22, 154);
            this.gpbMilling.Name = "gpbMilling";
            this.gpbMilling.Size = new System.Drawing.Size(624, 59);
            this.gpbMilling.TabIndex = 17;
            this.gpbMilling.TabStop = false;
            this.gpbMilling.Text = "Milling";
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(322, 28);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(63, 17);
            this.label7.TabIndex = 9;
            this.label7.Text = "Tool Speed";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtToolSpeed
            // 
            this.txtToolSpeed.Location = new System.Drawing.Point(395, 25);
            this.txtToolSpeed.Name = "txtToolSpeed";
            this.txtToolSpeed.Size = new System.Drawing.Size(45, 20);
            this.txtToolSpeed.TabIndex = 8;
            this.txtToolSpeed.Text = "20";
            this.txtToolSpeed.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtToolSpeed.Leave += new System.EventHandler(this.txtToolSpeed_Leave);
            // 
            // lblMilling
            // 
            this.lblMilling.Location = new System.Drawing.Point(28, 28);
            this.lblMilling.Name = "lblMilling";
            this.lblMilling.Size = new System.Drawing.Size(77, 17);
            this.lblMilling.TabIndex = 7;
            this.lblMilling.Text = "Milling Tool ID";
            this.lblMilling.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtMillingToolID
            // 
            this.txtMillingToolID.Location = new System.Drawing.Point(111, 25);
            this.txtMillingToolID.Name = "txtMillingToolID";
            this.txtMillingToolID.Size = new System.Drawing.Size(160, 20);
            this.txtMillingToolID.TabIndex = 7;
            this.txtMillingToolID.Text = "3";
            this.txtMillingToolID.Leave += new System.EventHandler(this.txtMillingToolID_Leave);
            // 
            // gpbCutting
            // 
            this.gpbCutting.Controls.Add(this.txtMinRoundingExtra);
            this.gpbCutting.Controls.Add(this.rbUseStructureRoundingRules);
            this.gpbCutting.Controls.Add(this.label6);
            this.gpbCutting.Controls.Add(this.txtUnderSizePartsByValue);
            this.gpbCutting.Controls.Add(this.label5);
            this.gpbCutting.Controls.Add(this.label4);
            this.gpbCutting.Controls.Add(this.txtRoundingValue);
            this.gpbCutting.Controls.Add(this.rbUndersizePartsBy);
            this.gpbCutting.Controls.Add(this.rbRoundUpToNearest);
            this.gpbCutting.Controls.Add(this.rbPrecisionEndTrim);
            this.gpbCutting.Location = new System.Drawing.Point(22, 25);
            this.gpbCutting.Name = "gpbCutting";
            this.gpbCutting.Size = new System.Drawing.Size(624, 119);
            this.gpbCutting.TabIndex = 16;
            this.gpbCutting.TabStop = false;
            this.gpbCutting.Text = "Cutting";
            // 
            // txtMinRoundingExtra
            // 
            this.txtMinRoundingExtra.Location = new System.Drawing.Point(327, 40);
            this.txtMinRoundingExtra.Name = "txtMinRoundingExtra";
            this.txtMinRoundingExtra.Size = new System.Drawing.Size(47, 20);
            this.txtMinRoundingExtra.TabIndex = 3;
            this.txtMinRoundingExtra.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtMinRoundingExtra.Leave += new System.EventHandler(this.txtMinRoundingExtra_Leave);
            // 
            // rbUseStructureRoundingRules
            // 
            this.rbUseStructureRoundingRules.AutoSize = true;
            this.rbUseStructureRoundingRules.Location = new System.Drawing.Point(28, 90);
            this.rbUseStructureRoundingRules.Name = "rbUseStructureRoundingRules";
            this.rbUseStructureRoundingRules.Size = new System.Drawing.Size(169, 17);
            this.rbUseStructureRoundingRules.TabIndex = 6;
            this.rbUseStructureRoundingRules.TabStop = true;
            this.rbUseStructureRoundingRules.Text = "Use Structure Rounding Rules";
            this.rbUseStructureRoundingRules.UseVisualStyleBackColor = true;
            this.rbUseStructureRoundingRules.CheckedChanged += new System.EventHandler(this.rbUseStructureRoundingRules_CheckedChanged);
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(203, 66);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(84, 17);
            this.label6.TabIndex = 8;
            this.label6.Text = "inches.";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtUnderSizePartsByValue
            // 
            this.txtUnderSizePartsByValue.Location = new System.Drawing.Point(149, 63);
            this.txtUnderSizePartsByValue.Name = "txtUnderSizePartsByValue";
            this.txtUnderSizePartsByValue.Size = new System.Drawing.Size(47, 20);
            this.txtUnderSizePartsByValue.TabIndex = 5;
            this.txtUnderSizePartsByValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtUnderSizePartsByValue.Leave += new System.EventHandler(this.txtUnderSizePartsByValue_Leave);
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(382, 43);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(100, 17);
            this.label5.TabIndex = 6;
            this.label5.Text = "inches extra length";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(203, 43);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(138, 17);
            this.label4.TabIndex = 5;
            this.label4.Text = "inches. Provide at least ";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtRoundingValue
            // 
            this.txtRoundingValue.Location = new System.Drawing.Point(150, 40);
            this.txtRoundingValue.Name = "txtRoundingValue";
            this.txtRoundingValue.Size = new System.Drawing.Size(47, 20);
            this.txtRoundingValue.TabIndex = 2;
            this.txtRoundingValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtRoundingValue.Leave += new System.EventHandler(this.txtRoundingValue_Leave);
            // 
            // rbUndersizePartsBy
            // 
            this.rbUndersizePartsBy.Location = new System.Drawing.Point(28, 66);
            this.rbUndersizePartsBy.Name = "rbUndersizePartsBy";
            this.rbUndersizePartsBy.Size = new System.Drawing.Size(134, 17);
            this.rbUndersizePartsBy.TabIndex = 4;
            this.rbUndersizePartsBy.TabStop = true;
            this.rbUndersizePartsBy.Text = "Undersize parts by";
            this.rbUndersizePartsBy.UseVisualStyleBackColor = true;
            this.rbUndersizePartsBy.CheckedChanged += new System.EventHandler(this.rbUndersizePartsBy_CheckedChanged);
            // 
            // rbRoundUpToNearest
            // 
            this.rbRoundUpToNearest.Location = new System.Drawing.Point(28, 43);
            this.rbRoundUpToNearest.Name = "rbRoundUpToNearest";
            this.rbRoundUpToNearest.Size = new System.Drawing.Size(134, 17);
            this.rbRoundUpToNearest.TabIndex = 1;
            this.rbRoundUpToNearest.TabStop = true;
            this.rbRoundUpToNearest.Text = "Round up to nearest";
            this.rbRoundUpToNearest.UseVisualStyleBackColor = true;
            this.rbRoundUpToNearest.CheckedChanged += new System.EventHandler(this.rbRoundUpToNearest_CheckedChanged);
            // 
            // rbPrecisionEndTrim
            // 
            this.rbPrecisionEndTrim.AutoSize = true;
            this.rbPrecisionEndTrim.Checked = true;
            this.rbPrecisionEndTrim.Location = new System.Drawing.Point(28, 20);
            this.rbPrecisionEndTrim.Name = "rbPrecisionEndTrim";
            this.rbPrecisionEndTrim.Size = new System.Drawing.Size(113, 17);
            this.rbPrecisionEndTrim.TabIndex = 0;
            this.rbPrecisionEndTrim.TabStop = true;
            this.rbPrecisionEndTrim.Text = "Precision End Trim";
            this.rbPrecisionEndTrim.UseVisualStyleBackColor = true;
            this.rbPrecisionEndTrim.CheckedChanged += new System.EventHandler(this.rbPrecisionEndTrim_CheckedChanged);
            // 
            // gpbMarking
            // 
            this.gpbMarking.Controls.Add(this.chkMarkHole);
            this.gpbMarking.Location = new System.Drawing.Point(22, 335);
            this.gpbMarking.Name = "gpbMarking";
            this.gpbMarking.Size = new System.Drawing.Size(624, 70);
            this.gpbMarking.TabIndex = 15;
            this.gpbMarking.TabStop = false;
            this.gpbMarking.Text = "Marking";
            this.gpbMarking.Visible = false;
            // 
            // chkMarkHole
            // 
            this.chkMarkHole.AutoSize = true;
            this.chkMarkHole.Checked = true;
            this.chkMarkHole.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkMarkHole.Enabled = false;
            this.chkMarkHole.Location = new System.Drawing.Point(28, 31);
            this.chkMarkHole.Name = "chkMarkHole";
            this.chkMarkHole.Size = new System.Drawing.Size(160, 17);
            this.chkMarkHole.TabIndex = 12;
            this.chkMarkHole.Text = "Mark hole locations and size";
            this.chkMarkHole.UseVisualStyleBackColor = true;
            // 
            // tbpFileHandling
            // 
            this.tbpFileHandling.Controls.Add(this.label15);
            this.tbpFileHandling.Controls.Add(this.cboFileVersion);
            this.tbpFileHandling.Controls.Add(this.txtPostfix);
            this.tbpFileHandling.Controls.Add(this.label2);
            this.tbpFileHandling.Controls.Add(this.chkSubfolder);
            this.tbpFileHandling.Controls.Add(this.btnBrowse);
            this.tbpFileHandling.Controls.Add(this.label3);
            this.tbpFileHandling.Controls.Add(this.txtFileDest);
            this.tbpFileHandling.Controls.Add(this.labelOutputSeparateFiles);
            this.tbpFileHandling.Controls.Add(this.cboOutputSeparateFiles);
            this.tbpFileHandling.Location = new System.Drawing.Point(4, 22);
            this.tbpFileHandling.Name = "tbpFileHandling";
            this.tbpFileHandling.Padding = new System.Windows.Forms.Padding(3);
            this.tbpFileHandling.Size = new System.Drawing.Size(666, 427);
            this.tbpFileHandling.TabIndex = 1;
            this.tbpFileHandling.Text = "File Handling";
            this.tbpFileHandling.UseVisualStyleBackColor = true;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(59, 28);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(61, 13);
            this.label15.TabIndex = 32;
            this.label15.Text = "File Version";
            // 
            // cboFileVersion
            // 
            this.cboFileVersion.FormattingEnabled = true;
            this.cboFileVersion.Items.AddRange(new object[] {
            "1.0",
            "2.1"});
            this.cboFileVersion.Location = new System.Drawing.Point(126, 20);
            this.cboFileVersion.Name = "cboFileVersion";
            this.cboFileVersion.Size = new System.Drawing.Size(191, 21);
            this.cboFileVersion.TabIndex = 31;
            this.cboFileVersion.SelectedIndexChanged += new System.EventHandler(this.cboFileVersion_SelectedIndexChanged);
            // 
            // txtPostfix
            // 
            this.txtPostfix.Location = new System.Drawing.Point(127, 86);
            this.txtPostfix.Name = "txtPostfix";
            this.txtPostfix.Size = new System.Drawing.Size(368, 20);
            this.txtPostfix.TabIndex = 24;
            this.txtPostfix.Leave += new System.EventHandler(this.txtPostfix_Leave);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(33, 88);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(88, 13);
            this.label2.TabIndex = 23;
            this.label2.Text = "File Name Postfix";
            // 
            // chkSubfolder
            // 
            this.chkSubfolder.AutoSize = true;
            this.chkSubfolder.Location = new System.Drawing.Point(14, 112);
            this.chkSubfolder.Name = "chkSubfolder";
            this.chkSubfolder.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkSubfolder.Size = new System.Drawing.Size(125, 17);
            this.chkSubfolder.TabIndex = 25;
            this.chkSubfolder.Text = "Create Job Subfolder";
            this.chkSubfolder.UseVisualStyleBackColor = true;
            this.chkSubfolder.Leave += new System.EventHandler(this.chkSubfolder_Leave);
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new System.Drawing.Point(513, 58);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(75, 23);
            this.btnBrowse.TabIndex = 21;
            this.btnBrowse.Text = "Browse";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(42, 58);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(79, 13);
            this.label3.TabIndex = 19;
            this.label3.Text = "File Destination";
            // 
            // txtFileDest
            // 
            this.txtFileDest.Location = new System.Drawing.Point(127, 56);
            this.txtFileDest.Name = "txtFileDest";
            this.txtFileDest.Size = new System.Drawing.Size(368, 20);
            this.txtFileDest.TabIndex = 20;
            this.txtFileDest.Leave += new System.EventHandler(this.txtFileDest_Leave);
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(12, 530);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(673, 20);
            this.progressBar.TabIndex = 9;
            // 
            // btnSaveToFile
            // 
            this.btnSaveToFile.Location = new System.Drawing.Point(515, 563);
            this.btnSaveToFile.Name = "btnSaveToFile";
            this.btnSaveToFile.Size = new System.Drawing.Size(81, 25);
            this.btnSaveToFile.TabIndex = 14;
            this.btnSaveToFile.Text = "Save to file";
            this.btnSaveToFile.UseVisualStyleBackColor = true;
            this.btnSaveToFile.Click += new System.EventHandler(this.btnSaveToFile_Click);
            // 
            // statusLabel
            // 
            this.statusLabel.Location = new System.Drawing.Point(9, 514);
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(262, 13);
            this.statusLabel.TabIndex = 11;
            this.statusLabel.Text = "Status:";
            // 
            // txtJobName
            // 
            this.txtJobName.Location = new System.Drawing.Point(66, 556);
            this.txtJobName.Name = "txtJobName";
            this.txtJobName.Size = new System.Drawing.Size(189, 20);
            this.txtJobName.TabIndex = 13;
            this.txtJobName.Leave += new System.EventHandler(this.txtJobName_Leave);
            // 
            // lblJob
            // 
            this.lblJob.AutoSize = true;
            this.lblJob.Location = new System.Drawing.Point(7, 563);
            this.lblJob.Name = "lblJob";
            this.lblJob.Size = new System.Drawing.Size(53, 13);
            this.lblJob.TabIndex = 13;
            this.lblJob.Text = "Job name";
            // 
            // chkIncludeFloorPanels
            // 
            this.chkIncludeFloorPanels.AutoSize = true;
            this.chkIncludeFloorPanels.Location = new System.Drawing.Point(364, 46);
            this.chkIncludeFloorPanels.Name = "chkIncludeFloorPanels";
            this.chkIncludeFloorPanels.Size = new System.Drawing.Size(228, 17);
            this.chkIncludeFloorPanels.TabIndex = 12;
            this.chkIncludeFloorPanels.Text = "Include Floor Panel Label in the Part Name";
            this.chkIncludeFloorPanels.UseVisualStyleBackColor = true;
            this.chkIncludeFloorPanels.CheckedChanged += new System.EventHandler(this.chkIncludeFloorPanels_CheckedChanged);
            // 
            // labelOutputSeparateFiles
            // 
            this.labelOutputSeparateFiles.AutoSize = true;
            this.labelOutputSeparateFiles.Location = new System.Drawing.Point(10, 200);
            this.labelOutputSeparateFiles.Name = "labelOutputSeparateFiles";
            this.labelOutputSeparateFiles.Size = new System.Drawing.Size(120, 13);
            this.labelOutputSeparateFiles.TabIndex = 13;
            this.labelOutputSeparateFiles.Text = "Output Separate Files";
            // 
            // cboOutputSeparateFiles
            // 
            this.cboOutputSeparateFiles.FormattingEnabled = true;
            this.cboOutputSeparateFiles.Items.AddRange(new object[] {
            "Default",
            "By Level",
            "By Cassette"});
            this.cboOutputSeparateFiles.Location = new System.Drawing.Point(126, 197);
            this.cboOutputSeparateFiles.Name = "cboOutputSeparateFiles";
            this.cboOutputSeparateFiles.Size = new System.Drawing.Size(191, 21);
            this.cboOutputSeparateFiles.TabIndex = 13;
            this.cboOutputSeparateFiles.SelectedIndexChanged += new System.EventHandler(this.cboOutputSeparateFiles_SelectedIndexChanged);
            // 
            // StatusForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(715, 600);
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
            this.tbpMaterials.ResumeLayout(false);
            this.tbpOptions.ResumeLayout(false);
            this.grp.ResumeLayout(false);
            this.grp.PerformLayout();
            this.gpbMilling.ResumeLayout(false);
            this.gpbMilling.PerformLayout();
            this.gpbCutting.ResumeLayout(false);
            this.gpbCutting.PerformLayout();
            this.gpbMarking.ResumeLayout(false);
            this.gpbMarking.PerformLayout();
            this.tbpFileHandling.ResumeLayout(false);
            this.tbpFileHandling.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region input dialog

        public class InputDialog : Form
        {
            private TextBox txtInput;
            private System.Windows.Forms.Label label1;
            private System.Windows.Forms.Button cmdOK;
            private System.Windows.Forms.Button cmdCancel;

            public string Value
            {
                get { return txtInput.Text; }
                set { txtInput.Text = value; }
            }

            public InputDialog()
            {
                InitializeComponent();
            }

            private void InitializeComponent()
            {
                this.txtInput = new System.Windows.Forms.TextBox();
                this.label1 = new System.Windows.Forms.Label();
                this.cmdOK = new System.Windows.Forms.Button();
                this.cmdCancel = new System.Windows.Forms.Button();
                this.SuspendLayout();

                this.txtInput.Location = new System.Drawing.Point(48, 16);
                this.txtInput.Name = "txtInput";
                this.txtInput.Size = new System.Drawing.Size(232, 20);
                this.txtInput.TabIndex = 0;
                this.txtInput.Text = "";

                this.label1.AutoSize = true;
                this.label1.Location = new System.Drawing.Point(8, 16);
                this.label1.Name = "label1";
                this.label1.Size = new System.Drawing.Size(33, 16);
                this.label1.TabIndex = 1;
                this.label1.Text = "Input:";

                this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
                this.cmdOK.Location = new System.Drawing.Point(69, 48);
                this.cmdOK.Name = "cmdOK";
                this.cmdOK.TabIndex = 2;
                this.cmdOK.Text = "OK";

                this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                this.cmdCancel.Location = new System.Drawing.Point(149, 48);
                this.cmdCancel.Name = "cmdCancel";
                this.cmdCancel.TabIndex = 2;
                this.cmdCancel.Text = "Cancel";

                this.AcceptButton = this.cmdOK;
                this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
                this.CancelButton = this.cmdCancel;
                this.ClientSize = new System.Drawing.Size(292, 86);
                this.Controls.Add(this.cmdOK);
                this.Controls.Add(this.label1);
                this.Controls.Add(this.txtInput);
                this.Controls.Add(this.cmdCancel);
                this.Name = "DialogForm";
                this.Text = "Input Form";
                this.ResumeLayout(false);
            }
        }
        #endregion
    }
}
