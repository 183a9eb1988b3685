/*
 * Manages named export settings schemes kept in one XML file and runs the export with the selected
 * scheme. On load the file is read into _dom, or a single "Default" scheme is built in memory if
 * it is missing or malformed. The chosen scheme is then copied into _currentScheme and the
 * controls. Control handlers write edits back into _currentScheme and raise its ValueChanged flag,
 * which makes New, scheme switching and Close offer to save by rebuilding that scheme's node and
 * saving the file. "Save to file" calls Go, which needs dialogJob to be set first and shows
 * progress through the data source's Changed event.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Xml;
using LormeNix.Configuration;
using LormeNix.PlugIn.PanelExportShared.Forms;
using LormeNix.PlugIn.Settings;
using LormeNix.Settings;
using Daldaren.Configuration;
using Daldaren.ServiceInterfaces;
using Daldaren.Utilities;
using Daldaren.Shared;
using LormeNix.PlugIn.FloorPanelWUPGenerator;
using LormeNix.DisplayProperties;

namespace LormeNix.PlugIn.FloorPanelWUPGenerator
{
    public partial class StatusForm : Form
    {
        /// <summary>
        /// In-memory copy of the whole scheme file. Schemes are added, replaced and removed here,
        /// and the file is rewritten from it after each change.
        /// </summary>
        private XmlDocument _dom = new XmlDocument();
        /// <summary>
        /// Path the scheme file was read from. It is set before loading, so saves go to this path
        /// even when the file did not exist yet.
        /// </summary>
        private string _frmFileLocation;
        private string _dPath;
        private string _nPath;
        private const string SchemeFilename = "WeinmannFloorPrefScheme.xml";
        /// <summary>
        /// Working copy of the selected scheme that the controls edit. Its ValueChanged flag
        /// decides whether the user is asked to save.
        /// </summary>
        private SchemeDef _currentScheme = new SchemeDef();
        private WeinmannWUPGenerator _dataSource;
        private IJob _job;
        /// <summary>
        /// First version offered by the writer factory. It is used for new schemes and for schemes
        /// that have no FileVersion element.
        /// </summary>
        private string _baseFileVersion;
        /// <summary>
        /// First perimeter trimming choice. It is used when a scheme has no PerimeterTrimming
        /// element.
        /// </summary>
        private string _DefaultPerimeterTrimmingType;
        private Dictionary<string, Tuple<float, int>> _panelHeightDict = new Dictionary<string, Tuple<float, int>>();
        private Dictionary<string, Tuple<float, int>> _jobHeightDict = new Dictionary<string, Tuple<float, int>>();

        #region Variables
        private Units _units = UnitsFactory.DefaultInstance;
        #endregion

        #region Constructors
        /// <summary>
        /// The writer factory must return at least one version, because Items[0] is read right
        /// after the list is filled.
        /// </summary>
        public StatusForm(WeinmannWUPGenerator dataSource)
        {
            InitializeComponent();
            string[] cboPerimeterTrimmingData = { "Use Perimeter Rout Lines (PAF)", "Use Perimeter Saw Lines (PSG)", "None" };
            double orglen = Daldaren.Shared.Units.ToleranceDistance;
            _dataSource = dataSource;

            _cboFileVersion.Items.AddRange(_dataSource.WriterFactory.GetAllVersions());
            _baseFileVersion = (string)_cboFileVersion.Items[0];

            _cboPerimeterTrimming.Items.AddRange(cboPerimeterTrimmingData);
            _DefaultPerimeterTrimmingType = (string)_cboPerimeterTrimming.Items[0];

            // Export progress reaches the form through this event, which ObjChanged forwards to
            // the progress bar and status label.
            _dataSource.Changed += new WeinmannWUPGenerator.ChangedEventHandler(ObjChanged);
            this.Text = dataSource.GetDisplayName;
        }

        #endregion

        /// <summary>
        /// Loads the scheme file and selects the "Default" scheme if present, otherwise the first
        /// one. Only a missing file or malformed XML fall back to the built-in default; any other
        /// error is passed on.
        /// </summary>
        private void StatusForm_Load(object sender, EventArgs e)
        {
            try
            {
                WeinmannWUPExport export = new WeinmannWUPExport();
                // The configuration library's path comes first. If it returns a blank path, the
                // program folder is used instead.
                string configurationPath = ConfigLibrary.GetCurrentConfigurationData(SchemeFilename);
                if (string.IsNullOrWhiteSpace(configurationPath))
                {
                    configurationPath = Path.Combine(ConfigPathInfo.ProgramPath, SchemeFilename);
                }

                _frmFileLocation = configurationPath;
                _dom.Load(_frmFileLocation);
            }
            catch (FileNotFoundException)
            {
                _dom.LoadXml(CreateDefaultScheme());
            }
            catch (XmlException)
            {
                _dom.LoadXml(CreateDefaultScheme());
            }

            loadSchemeList();

            // Setting SelectedIndex raises SelectedIndexChanged, which already loads the selected
            // scheme. The call below loads it again from the combo's current text.
            if (_cmbSchemeList.Items.Count > 0)
            {
                _cmbSchemeList.SelectedIndex = _cmbSchemeList.Items.IndexOf("Default");
                if (_cmbSchemeList.SelectedIndex == -1) _cmbSchemeList.SelectedIndex = 0;
            }

            loadSelectedScheme(_cmbSchemeList.SelectedText);
        }

        /// <summary>
        /// Shows the fatal errors in a dialog and returns true only when the user chooses Ignore.
        /// The status label reads "Fatal Error" whichever button is pressed.
        /// </summary>
        public bool CheckOutputErrors(List<Exception> exceptions, string title)
        {
            ErrorForm frm = new ErrorForm(exceptions, title, this.Text);

            bool result = frm.ShowDialog(this) == DialogResult.Ignore;
            _lblStatus.Text = "Fatal Error";

            return result;
        }

        /// <summary>
        /// Exports the job set through dialogJob, using the current scheme. A blank job name makes
        /// this do nothing after the progress reset.
        /// </summary>
        public void Go()
        {
            _dataSource.Fire(0, 100, "");

            if (_txtJobName.Text.Trim().Length > 0)
            {
                // An empty destination is replaced by the default jobs path. The replacement is
                // stored in the scheme without marking it changed.
                if (_currentScheme.FileDestination.Length == 0)
                    _currentScheme.FileDestination = ConfigPathInfo.DefaultLormenixJobsPath;

                DirectoryInfo baseDir = new DirectoryInfo(_currentScheme.FileDestination);
                if (!baseDir.Exists)
                {
                    baseDir.Create();
                }

                if (_currentScheme.CreateJobFolder)
                {
                    // The subfolder path is destination + "\" + trimmed job name, for example
                    // "D:\Out" and "Job1" give "D:\Out\Job1".
                    DirectoryInfo dir = new DirectoryInfo(String.Format(@"{0}\{1}", _currentScheme.FileDestination, _txtJobName.Text.Trim()));
                    if (!dir.Exists)
                    {
                        dir.Create();
                    }
                }

                WeinmannWUPExport export = new WeinmannWUPExport();
                // Only the file name of the job's full path is passed on, for example
                // "C:\Jobs\A.x" becomes "A.x".
                _currentScheme.MMDLFileName = Path.GetFileName(_job.FullPath);
                export.OutputScheme = _currentScheme;
                export.WUPGenerator = _dataSource;

                // CreateJobObj returns false when fatal errors were collected, and those errors
                // are then shown. The dialog's Ignore result is not used here.
                if (!export.CreateJobObj(_job, _txtJobName.Text.Trim(), _dataSource))
                {
                    // We have fatalErrors, show this dialog.
                    CheckOutputErrors(export.FatalExceptions, "Weinmann - Create File - Errors");
                }
            }
        }

        private void ObjChanged(object sender, StatusEventArgs e)
        {
            incrementProgressBar(e.Count, e.TotalCount, e.Status);
        }

        /// <summary>
        /// The bar shows count, capped at totalCount, and Maximum is reset to totalCount on every
        /// call, so a count of 0 empties it again for the next export.
        /// </summary>
        public void incrementProgressBar(int count, int totalCount, string status)
        {
            // Maximum is set first, so the Value assigned below is checked against the new range.
            // For example, count 120 with total 100 sets Value to 100.
            _progressBar.Maximum = totalCount;

            if (count >= totalCount)
            {
                _progressBar.Value = totalCount;
            }
            else
            {
                _progressBar.Value = count;
            }
            _lblStatus.Text = status;
            // Pumps the message queue so the bar and label repaint during a long export. Other UI
            // events can also run at this point.
            System.Windows.Forms.Application.DoEvents();
        }

        public string dataPath
        {
            get { return _dPath; }
            set { _dPath = value; }
        }

        public string networkPath
        {
            get { return _nPath; }
            set { _nPath = value; }
        }

        public IJob dialogJob
        {
            get { return _job; }
            set { _job = value; }
        }

        /// <summary>
        /// Fills the job name from the job's Name without its extension, for example "Plan1.abc"
        /// becomes "Plan1". _job must already be set and must implement
        /// ISettingsContainer&lt;ICommonJobSettings&gt;, or this cast fails.
        /// </summary>
        private void StatusForm_Shown(object sender, EventArgs e)
        {
            //filename without extension
            _txtJobName.Text = System.IO.Path.GetFileNameWithoutExtension(((ISettingsContainer<ICommonJobSettings>)_job).Name);
            _lblStatus.Text = "Save to file";
        }

        #region Private Methods
        /// <summary>
        /// Rebuilds the combo from the root's direct children. Children without a SchemeName
        /// element are skipped, and duplicate names appear twice.
        /// </summary>
        private void loadSchemeList()
        {
            XmlElement root = _dom.DocumentElement;
            _cmbSchemeList.Items.Clear();
            foreach (XmlNode _scheme in root.ChildNodes)
            {
                XmlNode nodeName = _scheme.SelectSingleNode("SchemeName");

                if (nodeName != null)
                {
                    _cmbSchemeList.Items.Add(nodeName.InnerText);
                }
            }
        }

        /// <summary>
        /// Finds the Scheme element whose SchemeName matches the combo's current text. The name
        /// goes through SchemeDef.ToXPathLiteral before it is placed in the query.
        /// </summary>
        private void loadSelectedScheme(string SelectedScheme)
        {
            XmlNode _scheme = _dom.DocumentElement.SelectSingleNode(string.Format("descendant::Scheme[SchemeName={0}]", SchemeDef.ToXPathLiteral(_cmbSchemeList.Text)));

            loadScheme(_scheme);
        }

        /// <summary>
        /// Copies one Scheme element into _currentScheme and the controls. When an element is
        /// missing, a fallback value is used instead. A null scheme leaves everything unchanged.
        /// </summary>
        private void loadScheme(XmlNode scheme)
        {
            if (scheme == null) return;
            _currentScheme.TypeDict.Clear();
            _currentScheme.PartTypes.Clear();
            // ValueChanged is reset before the combo selections below. Their SelectedIndexChanged
            // handlers set it again whenever they move the selected index.
            _currentScheme.ValueChanged = false;

            XmlNode node = scheme.SelectSingleNode("descendant::SchemeName");

            if (node != null)
            { _currentScheme.SchemeName = node.InnerText; }
            else
            { _currentScheme.SchemeName = "No Name Found"; }

            node = scheme.SelectSingleNode("descendant::FileVersion");

            if (node != null)
            { _currentScheme.FileVersion = node.InnerText; }
            else
            { _currentScheme.FileVersion = _baseFileVersion; }
            // Selects the combo entry whose text equals the stored version exactly. The first
            // entry is chosen only when nothing is selected yet.
            for (Int32 i = 0; i < _cboFileVersion.Items.Count; i += 1)
            {
                if (_cboFileVersion.Items[i].ToString().Equals(_currentScheme.FileVersion))
                {
                    _cboFileVersion.SelectedIndex = i;
                    break;
                }
            }
            if (_cboFileVersion.SelectedIndex == -1 && _cboFileVersion.Items.Count > 0) { _cboFileVersion.SelectedIndex = 0; }

            node = scheme.SelectSingleNode("descendant::FileDestination");

            if (node != null)
            {
                _currentScheme.FileDestination = node.InnerText;
                _txtFileDest.Text = _currentScheme.FileDestination;
            }
            else
            {
                _currentScheme.FileDestination = String.Empty;
                _txtFileDest.Text = _currentScheme.FileDestination;
            }

            node = scheme.SelectSingleNode("descendant::FilePostfix");

            if (node != null)
            {
                _currentScheme.FilePostfix = node.InnerText;
                _txtPostfix.Text = _currentScheme.FilePostfix;
            }
            else
            {
                _currentScheme.FilePostfix = String.Empty;
                _txtPostfix.Text = _currentScheme.FilePostfix;
            }


            node = scheme.SelectSingleNode("descendant::CreateJobFolder");

            // Any casing of "true" is accepted, so the "True" that SaveScheme writes with
            // bool.ToString() reads back correctly.
            if (node != null && node.InnerText.ToUpper() == "TRUE")
            {
                _currentScheme.CreateJobFolder = true;
                _chkSubfolder.Checked = _currentScheme.CreateJobFolder;
            }
            else
            {
                _currentScheme.CreateJobFolder = false;
                _chkSubfolder.Checked = _currentScheme.CreateJobFolder;
            }

            node = scheme.SelectSingleNode("descendant::InkToolIndex");

            if (node != null)
            {
                // A stored index must be integer text, otherwise int.Parse throws. A missing
                // element gives 0 in the scheme and an empty text box.
                _currentScheme.InkToolIndex = int.Parse(node.InnerText);
                _txtInkLineIndex.Text = _currentScheme.InkToolIndex.ToString();
            }
            else
            {
                _currentScheme.InkToolIndex = 0;
                _txtInkLineIndex.Text = String.Empty;
            }

            node = scheme.SelectSingleNode("descendant::DeckingFastenerToolIndex");

            if (node != null)
            {
                _currentScheme.DeckingFastenerToolIndex = int.Parse(node.InnerText);
                _txtDeckingIndex.Text = _currentScheme.DeckingFastenerToolIndex.ToString();
            }
            else
            {
                _currentScheme.DeckingFastenerToolIndex = 0;
                _txtDeckingIndex.Text = String.Empty;
            }

            node = scheme.SelectSingleNode("descendant::LiftingPointToolIndex");

            if (node != null)
            {
                _currentScheme.LiftingPointToolIndex = int.Parse(node.InnerText);
                _txtLiftingPointIndex.Text = _currentScheme.LiftingPointToolIndex.ToString();
            }
            else
            {
                _currentScheme.LiftingPointToolIndex = 0;
                _txtLiftingPointIndex.Text = String.Empty;
            }

            node = scheme.SelectSingleNode("descendant::PerimeterTrimming");

            if (node != null)
            { _currentScheme.PerimeterTrimmingType = node.InnerText; }
            else
            { _currentScheme.PerimeterTrimmingType = _DefaultPerimeterTrimmingType; }
            // Matches the stored text exactly against the trimming choices, the same way as the
            // file version above.
            for (Int32 i = 0; i < _cboPerimeterTrimming.Items.Count; i += 1)
            {
                if (_cboPerimeterTrimming.Items[i].ToString().Equals(_currentScheme.PerimeterTrimmingType))
                {
                    _cboPerimeterTrimming.SelectedIndex = i;
                    break;
                }
            }
            if (_cboPerimeterTrimming.SelectedIndex == -1 && _cboPerimeterTrimming.Items.Count > 0) { _cboPerimeterTrimming.SelectedIndex = 0; }
        }

        /// <summary>
        /// Offers to save pending edits, then asks for a name and loads a fresh scheme built by
        /// createScheme. The new scheme only reaches _dom and the file when it is saved later,
        /// which is why it is marked changed.
        /// </summary>
        private void btnNew_Click(object sender, EventArgs e)
        {
            if (_currentScheme.ValueChanged == true)
            { checkToSave(); }

            LormeNix.PlugIn.PanelExportShared.Forms.InputForm _frmInput = new InputForm();
            if (_frmInput.ShowDialog(this) == DialogResult.OK)
            {
                _currentScheme.SchemeName = _frmInput.Value;

                _currentScheme.PartTypes.Clear();

                // The name is escaped inside createScheme, so names containing characters such as
                // "<" or "&" still parse.
                string xmlStr = createScheme(_frmInput.Value);

                System.Xml.XmlDocument s = new System.Xml.XmlDocument();
                s.LoadXml(xmlStr);

                loadScheme(s.DocumentElement);
                _cmbSchemeList.Text = _frmInput.Value;
                _currentScheme.ValueChanged = true;
            }
        }

        private void schemePropertiesView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {

            _currentScheme.ValueChanged = true;
        }

        /// <summary>
        /// On Yes, writes _currentScheme to the file and reloads the list. Reloading clears the
        /// combo, so its text is restored afterwards. On No nothing is written and the flag stays
        /// set.
        /// </summary>
        private void checkToSave()
        {
            DialogResult result = MessageBox.Show("Save current _scheme?", "Save Scheme", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

            string temp = _cmbSchemeList.Text;

            if (result == DialogResult.Yes)
            {
                SaveScheme();
                loadSchemeList();
                _currentScheme.ValueChanged = false;
                _cmbSchemeList.Text = temp;
            }
        }

        /// <summary>
        /// Replaces the children of the Scheme element with a matching name, or appends a new one,
        /// then saves all of _dom. GroupByBundle, JoistHorizontalView and ProvidePerimeterRoutLines
        /// are written from _currentScheme but loadScheme does not read them back.
        /// </summary>
        private void SaveScheme()
        {
            XmlNode changeScheme = _dom.DocumentElement.SelectSingleNode(String.Format("descendant::Scheme[SchemeName={0}]", SchemeDef.ToXPathLiteral(_currentScheme.SchemeName)));

            if (changeScheme != null)
            {
                changeScheme.RemoveAll();
            }
            else
            {
                changeScheme = _dom.DocumentElement.AppendChild(_dom.CreateElement("Scheme"));
            }
            changeScheme.AppendChild(_dom.CreateElement("SchemeName")).InnerText = _currentScheme.SchemeName;
            changeScheme.AppendChild(_dom.CreateElement("FileVersion")).InnerText = _currentScheme.FileVersion;
            changeScheme.AppendChild(_dom.CreateElement("FileDestination")).InnerText = _currentScheme.FileDestination;
            changeScheme.AppendChild(_dom.CreateElement("FilePostfix")).InnerText = _currentScheme.FilePostfix;
            changeScheme.AppendChild(_dom.CreateElement("GroupByBundle")).InnerText = _currentScheme.GroupByBundle.ToString();
            changeScheme.AppendChild(_dom.CreateElement("CreateJobFolder")).InnerText = _currentScheme.CreateJobFolder.ToString();
            changeScheme.AppendChild(_dom.CreateElement("JoistHorizontalView")).InnerText = _currentScheme.JoistHorizontalView.ToString();
            changeScheme.AppendChild(_dom.CreateElement("InkToolIndex")).InnerText = _currentScheme.InkToolIndex.ToString();
            changeScheme.AppendChild(_dom.CreateElement("DeckingFastenerToolIndex")).InnerText = _currentScheme.DeckingFastenerToolIndex.ToString();
            changeScheme.AppendChild(_dom.CreateElement("LiftingPointToolIndex")).InnerText = _currentScheme.LiftingPointToolIndex.ToString();
            changeScheme.AppendChild(_dom.CreateElement("ProvidePerimeterRoutLines")).InnerText = _currentScheme.ProvidePerimeterRoutLines.ToString();
            changeScheme.AppendChild(_dom.CreateElement("PerimeterTrimming")).InnerText = _currentScheme.PerimeterTrimmingType;
            _dom.Save(_frmFileLocation);
        }

        /// <summary>
        /// When there are unsaved edits, the prompt comes before the newly selected scheme is
        /// loaded over _currentScheme.
        /// </summary>
        private void cmbSchemeList_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_currentScheme.ValueChanged == true) { checkToSave(); }

            loadSelectedScheme(_cmbSchemeList.Text);
        }

        /// <summary>
        /// After confirmation, removes the selected scheme from _dom and the file, then selects
        /// "Default" or the first remaining scheme. When no schemes remain, the lookup finds
        /// nothing and the fields keep their old values.
        /// </summary>
        private void btnDel_Click(object sender, EventArgs e)
        {
            DialogResult result = MessageBox.Show("Are you sure you want to delete this _scheme?", "Delete Scheme", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

            if (result == DialogResult.Yes)
            {
                if (_cmbSchemeList.SelectedItem != null)
                {
                    _dom.DocumentElement.RemoveChild(_dom.SelectSingleNode(String.Format("descendant::Scheme[SchemeName={0}]", SchemeDef.ToXPathLiteral(_cmbSchemeList.Text))));
                    _dom.Save(_frmFileLocation);
                    _cmbSchemeList.Items.Remove(_cmbSchemeList.SelectedItem);

                    loadSchemeList();
                    if (_cmbSchemeList.Items.Count > 0)
                    {
                        _cmbSchemeList.SelectedIndex = _cmbSchemeList.Items.IndexOf("Default");
                        if (_cmbSchemeList.SelectedIndex == -1) _cmbSchemeList.SelectedIndex = 0;
                    }
                    loadSelectedScheme(_cmbSchemeList.SelectedText);
                }
            }
        }

        /// <summary>
        /// Builds a scheme file text with a WeinmannSchemes root holding one scheme named
        /// "Default".
        /// </summary>
        private string CreateDefaultScheme()
        {
            string xmlStr =
            "<?xml version=\"1.0\"?>\r\n        <WeinmannSchemes>\r\n          " + createScheme("Default") + "\r\n        </WeinmannSchemes>";

            return xmlStr;
        }

        /// <summary>
        /// Returns the XML text of one scheme with the given name, the base file version and fixed
        /// default values. The trimming text equals the first trimming choice, so loadScheme can
        /// select it.
        /// </summary>
        private string createScheme(string schemeName)
        {
            string scheme =
              "<Scheme>\r\n" +
              "            <SchemeName>" + System.Security.SecurityElement.Escape(schemeName) + "</SchemeName>\r\n" +
              "            <FileVersion>" + _baseFileVersion + "</FileVersion>\r\n" +
              "            <FileDestination></FileDestination>\r\n" +
              "            <FilePostfix></FilePostfix>\r\n" +
              "            <GroupByBundle>False</GroupByBundle>\r\n" +
              "            <CreateJobFolder>False</CreateJobFolder>\r\n" +
              "            <JoistHorizontalView>False</JoistHorizontalView>\r\n" +
              "            <InkToolIndex>12</InkToolIndex>\r\n" +
              "            <DeckingFastenerToolIndex>10</DeckingFastenerToolIndex>\r\n" +
              "            <LiftingPointToolIndex>211</LiftingPointToolIndex>\r\n" +
              "            <ProvidePerimeterRoutLines>false</ProvidePerimeterRoutLines>\r\n" +
              "            <PerimeterTrimming>Use Perimeter Rout Lines (PAF)</PerimeterTrimming>\r\n" +
              "          </Scheme>";
            return scheme;
        }
        #endregion

        /// <summary>
        /// Gives a chance to save unsaved edits before the form closes.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            if (_currentScheme.ValueChanged == true) { checkToSave(); }
            Close();
        }

        /// <summary>
        /// Marks the scheme changed only when the typed destination differs from the stored one.
        /// </summary>
        private void txtFileDest_Leave(object sender, EventArgs e)
        {
            if (_currentScheme.FileDestination != _txtFileDest.Text)
            {
                _currentScheme.ValueChanged = true;
                _currentScheme.FileDestination = _txtFileDest.Text;
            }
        }

        private void txtPostfix_Leave(object sender, EventArgs e)
        {
            if (_currentScheme.FilePostfix != _txtPostfix.Text)
            {
                _currentScheme.ValueChanged = true;
                _currentScheme.FilePostfix = _txtPostfix.Text;
            }
        }

        /// <summary>
        /// CheckedChanged already copies the check state as soon as it changes, so this usually
        /// finds nothing different.
        /// </summary>
        private void chkSubfolder_Leave(object sender, EventArgs e)
        {
            if (_currentScheme.CreateJobFolder != _chkSubfolder.Checked)
            {
                _currentScheme.ValueChanged = true;
                _currentScheme.CreateJobFolder = _chkSubfolder.Checked;
            }
        }

        /// <summary>
        /// Updates both the text box and the scheme, so the text box's Leave handler later sees no
        /// difference.
        /// </summary>
        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dlg = new FolderBrowserDialog())
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    _txtFileDest.Text = dlg.SelectedPath;
                    _currentScheme.FileDestination = dlg.SelectedPath;
                    _currentScheme.ValueChanged = true;
                }
            }
        }

        private void btnSaveToFile_Click(object sender, EventArgs e)
        {
            Go();
        }

        /// <summary>
        /// Fires on any index change, including those made by loadScheme. It always marks the
        /// scheme changed and stores the trimmed text.
        /// </summary>
        private void cboFileVersion_SelectedIndexChanged(object sender, EventArgs e)
        {
            _currentScheme.FileVersion = _cboFileVersion.Text.Trim();
            _currentScheme.ValueChanged = true;
        }

        /// <summary>
        /// Asks for a positive distance with a calculator picker shown inside a PropertyEditorForm.
        /// The default is given in inches and converted to internal units for the picker. On OK
        /// with a value above 0, returns true with the value in inches and its display string.
        /// Otherwise returns false with 0 and an empty string.
        /// </summary>
        private bool GetCalculatorDimension(float defaultUnitDim, out float inchesDim, out string dimString, string title)
        {
            inchesDim = 0;
            dimString = string.Empty;

            // Appends the internal distance unit label to the title, giving "title (label)".
            title =
              String.Format("{0} ({1})", title, _units.GetInternalUnitLabel(Units.Type.Distance));

            using (PropertyEditorForm theForm = new PropertyEditorForm())
            {
                theForm.Text = title;
                theForm.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
                theForm.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;

                defaultUnitDim = _units.DistanceToInternal(defaultUnitDim, Units.LengthUnits.Inches);
                LormeNix.DisplayProperties.UnitDisplayTypes.Distance distance = new LormeNix.DisplayProperties.UnitDisplayTypes.Distance(defaultUnitDim);

                using (Daldaren.Shared.DisplayProperties.CalculatorPickerForm _pickerForm = new Daldaren.Shared.DisplayProperties.CalculatorPickerForm
                (theForm, _units, distance, defaultUnitDim))
                {

                    theForm.DropDownControl(_pickerForm);
                    if (_pickerForm.DialogResult == DialogResult.OK && ((float)_pickerForm.Value) > 0)
                    {
                        inchesDim = _units.InternalToDistance((float)_pickerForm.Value, Units.LengthUnits.Inches);
                        dimString = _units.InternalToDisplayString((float)_pickerForm.Value, Units.Type.Distance, true);
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Non-integer text is replaced by the stored index, for example "abc" with 12 stored shows
        /// "12" again. An empty box whose stored value is 0 shows "0". The scheme is marked changed
        /// only when the parsed value differs.
        /// </summary>
        private void txtInkLineIndex_Leave(object sender, EventArgs e)
        {
            int inkToolIndex;
            if (!Int32.TryParse(_txtInkLineIndex.Text, out inkToolIndex))
            {
                _txtInkLineIndex.Text = _currentScheme.InkToolIndex.ToString();
                return;
            }
            if (_currentScheme.InkToolIndex != inkToolIndex)
            {
                _currentScheme.ValueChanged = true;
                _currentScheme.InkToolIndex = inkToolIndex;
            }
        }

        /// <summary>
        /// Same rule as the ink line index: unparsable text reverts to the stored value, and only a
        /// different number marks a change.
        /// </summary>
        private void txtDeckingIndex_Leave(object sender, EventArgs e)
        {
            int deckingToolIndex;
            if (!Int32.TryParse(_txtDeckingIndex.Text, out deckingToolIndex))
            {
                _txtDeckingIndex.Text = _currentScheme.DeckingFastenerToolIndex.ToString();
                return;
            }
            if (_currentScheme.DeckingFastenerToolIndex != deckingToolIndex)
            {
                _currentScheme.ValueChanged = true;
                _currentScheme.DeckingFastenerToolIndex = deckingToolIndex;
            }
        }

        /// <summary>
        /// Same rule as the other index boxes, applied to the lifting point tool index.
        /// </summary>
        private void txtLiftingPointIndex_Leave(object sender, EventArgs e)
        {
            int liftingPointToolIndex;
            if (!Int32.TryParse(_txtLiftingPointIndex.Text, out liftingPointToolIndex))
            {
                _txtLiftingPointIndex.Text = _currentScheme.LiftingPointToolIndex.ToString();
                return;
            }
            if (_currentScheme.LiftingPointToolIndex != liftingPointToolIndex)
            {
                _currentScheme.ValueChanged = true;
                _currentScheme.LiftingPointToolIndex = liftingPointToolIndex;
            }
        }

        private void chkSubfolder_CheckedChanged(object sender, EventArgs e)
        {
            if (_currentScheme.CreateJobFolder != _chkSubfolder.Checked)
            {
                _currentScheme.ValueChanged = true;
                _currentScheme.CreateJobFolder = _chkSubfolder.Checked;
            }
        }

        /// <summary>
        /// Fires on any index change, including programmatic ones from loadScheme. It always marks
        /// the scheme changed.
        /// </summary>
        private void cboPerimeterTrimming_SelectedIndexChanged(object sender, EventArgs e)
        {
            _currentScheme.PerimeterTrimmingType = _cboPerimeterTrimming.Text.Trim();
            _currentScheme.ValueChanged = true;
        }
    }
}
