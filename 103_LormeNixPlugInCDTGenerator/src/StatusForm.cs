/*
 * Shows a Windows Forms dialog for picking an export scheme from an XML file in the application's
 * startup folder, adjusting size lists, and writing a job's export files. On load it creates the
 * export object, collects the job's panel heights and sheathing defaults, and loads the scheme
 * XML. A missing file, malformed XML or a document with no scheme names is replaced by generated
 * default scheme XML. Go copies the grid selections and job details into currentScheme and hands
 * it, the job and the generator to the export object. The generator's Changed event drives the
 * progress bar and status label. dialogJob must be set before the form loads, and Go needs the
 * form to have loaded, because _output is only created in StatusForm_Load.
 */
using LormeNix.Settings;
using Daldaren.Configuration;
using Daldaren.Infrastructue;
using Daldaren.Infrastructue.Validation;
using Daldaren.LocalizedStrings;
using Daldaren.PlugIn.EntityPaths;
using Daldaren.Properties.WoodWall.Entity;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Utilities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using LormeNix.PlugIn.Settings;
using LormeNix.PlugIn.PanelExportShared.Forms;
using LormeNix.PlugIn.PanelExportShared.Options;
using LormeNix.Infrastructure.Core.Logging;
using LormeNix.Infrastructure.Entity.CommonWallObjects;

namespace LormeNix.PlugIn.CDTGenerator
{
    // Inside the namespace, so that IO is this alias and not the namespace LormeNix.IO.
    using IO = System.IO;

    public partial class StatusForm : Form
    {
        /// <summary>
        /// dom holds the schemes
        /// </summary>
        private XmlDocument dom = new XmlDocument();
        /// <summary>
        /// Go fills in this scheme's size lists, default fastener id, job file name and
        /// destination, then assigns it to the export as OutputScheme.
        /// </summary>
        private SchemeDef currentScheme = new SchemeDef();
        /// <summary>
        /// Set in StatusForm_Load to BelvifenPrefScheme.xml in Application.StartupPath.
        /// </summary>
        private string frmFileLocation;
        private string _dPath;
        private string _nPath;
        private EvsaDexGenerator _dataSource;
        /// <summary>
        /// Created in StatusForm_Load and used by Go, so Go only works after the form has loaded.
        /// </summary>
        private EvsaDexExport _output;
        private IJob _job;

        private Dictionary<string, Tuple<float, int>> _panelHeightDict = new Dictionary<string, Tuple<float, int>>();
        /// <summary>
        /// Replaced in StatusForm_Load by the heights that CollectJobPanelHeightList returns for
        /// _job.
        /// </summary>
        private Dictionary<string, Tuple<float, int>> _jobHeightDict = new Dictionary<string, Tuple<float, int>>();

        private Units _units = UnitsFactory.DefaultInstance; 
        /// <summary>
        /// Computed once in the constructor by converting Units.ToleranceDistance from the IF
        /// length units to an internal distance.
        /// </summary>
        private readonly float distanceTolerance;

        private Dictionary<string, Tuple<float, int>> _sheathingHeightDict = new Dictionary<string, Tuple<float, int>>();
        private Dictionary<string, Tuple<float, int>> _sheathingWidthDict = new Dictionary<string, Tuple<float, int>>();

        private SheathingDefaultSettings _sheathingDefaultSettings;
        private bool _onClosing;
        private BindingSource bindingSource = new BindingSource();

        private IContainer components;
        private ComboBox cmbSchemeList;
        private Button btnNew;
        private Button btnDel;
        private Label label1;
        private Button btnClose;
        private TabControl tbcScheme;
        private TabPage tbpPartDef;
        private TabPage tbpFile;
        private CheckBox chkSubfolder;
        private Button btnBrowse;
        private Label label3;
        private TextBox txtFileDest;
        private TextBox txtPostfix;
        private Label label2;
        private ProgressBar progressBar;
        private Button btnSaveToFile;
        private Label statusLabel;
        private TextBox txtJobName;
        private Label lblJob;
        private TabPage tbpSizes;
        private TextBox txtMinWidth;
        private TextBox txtMinThick;
        private Label label13;
        private Label label12;
        private Label label11;
        private Label label10;
        private Label label9;
        private Label label8;
        private Label label7;
        private Label label6;
        private Label label5;
        private Label label4;
        private TextBox txtMaxThick;
        private TextBox txtMaxLength;
        private TextBox txtMaxWidth;
        private GroupBox gbxSheathingOptions;
        private RadioButton rbtPredefinedSheathing;
        private RadioButton rbtDesignSheathing;
        private RadioButton rbtNoSheathing;
        private CheckBox cbxReplaceFullHeightSheathing;
        private Label label15;
        private ComboBox cboFileVersion;
        private TabPage tbpPanelHeight;
        private DataGridView dgvPanelHeight;
        private Button btnAddPanelHeight;
        private Button btnJobPanelHeight;
        private Button btnClearAll;
        private Button btnSelectAll;
        private GroupBox gbFramingNailOptions;
        private Button btnFramingNail;
        private TextBox txtFramingNailLength;
        private Label lblFramingNailLength;
        private Label lbl2X6NumberOfNails;
        private Label lbl2X4NumberOfNails;
        private Button btnFramingNailEdgeOffset;
        private TextBox txtFramingNailOffsetFromEdge;
        private Label lblOffsetFromEdge;
        private ComboBox cbo2X6NailCount;
        private ComboBox cbo2X4NailCount;
        private CheckBox cbxTrimSheathingWidthBy;
        private CheckBox cbxRemoveBPHoldBackLines;
        private Button btnTrimSheathing;
        private TextBox txtTrimSheathing;
        private CheckBox cbxTrimFullSheet;
        private CheckBox cbxSkipAdjacentNonSeamNailingVerticalMember;
        private TabPage tabSheetsHeight;
        private Button btnClearAllSheathingHeight;
        private Button btnSelectAllSheathingHeights;
        private Button btnAddSheathingHeight;
        private DataGridView dgvSheathingHeights;
        private DataGridViewTextBoxColumn DecimalHeight;
        private DataGridViewTextBoxColumn DisplayHeight;
        private DataGridViewCheckBoxColumn SelectedHeight;
        private DataGridViewTextBoxColumn DecimalSheathingHeight;
        private DataGridViewTextBoxColumn DisplaySheathingHeight;
        private DataGridViewCheckBoxColumn SelectedSheathingHeight;
        private Button btnRemoveSheathingWidth;
        private Button btnAddSheathingWidth;
        private DataGridView dgvSheathingWidths;
        private Label SheathingWidth;
        private Label label14;
        private Button btnRemoveSheathingHeight;
        private DataGridViewTextBoxColumn DecimalSheathingWidth;
        private DataGridViewTextBoxColumn DisplaySheathingWidth;
        private DataGridViewCheckBoxColumn SelectedSheathingWidth;
        private Button btnSelectAllSheathingWidths;
        private Button btnClearAllSheathingWidths;
        private CheckBox cbxUseStructureFastenerLines;
        private Label lblMinimumMemberLengthToNail;
        private Label lblMinimumMemberThicknessToNail;
        private Button btnMinimumMemberThicknessToNail;
        private Button btnMinimumMemberLengthToNail;
        private TextBox txtMinimumMemberLengthToNail;
        private TextBox txtMinimumMemberThicknessToNail;
        private Button btnRemoveMembers;
        private CheckBox cbxExcludeHeaderNails;
        private ListBox listBoxMemberTypeList;
        private ListBox listBoxExcludedMembers;
        private Button btnAddMembers;
        private GroupBox groupBox2;
        private GroupBox groupBox1;
        private CheckBox cbxDoNotFastenVerticalBlocks;
        private CheckBox chkJunctionsAsSubcomponent;
        private CheckBox chkBeampocketsAsSubcomponent;
        private Button btnRemove;
        private CheckBox chkAddStackingData;
        private CheckBox cbxUseRoutLinesInsteadOfSawLines;
        private TabPage tabFastenerOptions;
        private DataGridView dataGridFasteners;
        private Button btnDeleteFastener;
        private DataGridViewTextBoxColumn FastenerName;
        private DataGridViewTextBoxColumn FastenerId;
        private Button btnAddFastener;
        private TextBox txbDefaultFastenerId;
        private Label label16;
        private Button btnGetJobFasteners;
        private CheckBox chkFlatStudJunctionsAsSubcomponent;

        public StatusForm(EvsaDexGenerator dataSource)
        {
            InitializeComponent();

            // The window title comes from the localized string table, not from the designer.
            Text = Strings.Text(Strings.ID.CDTGENERATOR_CONSTRUCTIONDATAEXPORT_CDTGENERATORFORM_2);
            _dataSource = dataSource;

            // Units
            lblFramingNailLength.Text = string.Format("Nail Length ({0})", _units.GetInternalUnitLabel(Units.Type.Distance));
            lblOffsetFromEdge.Text = string.Format("Offset From Edge ({0})", _units.GetInternalUnitLabel(Units.Type.Distance));

            // Progress events raised by the generator reach incrementProgressBar through
            // ObjChanged.
            _dataSource.Changed += ObjChanged;
            distanceTolerance = _units.InternalToDistance(Units.ToleranceDistance, Units.LengthUnits.IF);
        }

        private void StatusForm_Load(object sender, EventArgs e)
        {
            try
            {
                // Removing the tab hides the sizes page, but its controls still exist on the form.
                tbcScheme.TabPages.Remove(tbpSizes);
                _output = new EvsaDexExport();
                // This reads _job, so dialogJob must be assigned before the form loads.
                _jobHeightDict = _output.CollectJobPanelHeightList(_job);
                GetSheathingDefaultSettings();
                frmFileLocation = Application.StartupPath.ToString() + @"\BelvifenPrefScheme.xml";
                // These steps share one try block, so a FileNotFoundException or XmlException from
                // any of them skips the steps after it and loads the default scheme XML instead.
                // Other exception types are not caught here.
                dom.Load(frmFileLocation);
            }
            catch (IO.FileNotFoundException)
            {
                dom.LoadXml(CreateDefaultScheme());
            }
            catch(XmlException)
            {
                dom.LoadXml(CreateDefaultScheme());
            }
            // loadSchemeList also falls back to the default scheme when the loaded XML has no
            // Scheme/SchemeName nodes.
            loadSchemeList();

            if (cmbSchemeList.Items.Count > 0)
            {
                // FindStringExact returns -1 when there is no "Default" entry, and the next check
                // then selects the first scheme.
                cmbSchemeList.SelectedIndex = cmbSchemeList.FindStringExact("Default");
                if (cmbSchemeList.SelectedIndex == -1)
                {
                    cmbSchemeList.SelectedIndex = 0;
                }
            }

            // loadSelectedScheme does not read its argument. It finds the scheme by
            // cmbSchemeList.Text.
            loadSelectedScheme(cmbSchemeList.SelectedText);
        }

        /// <summary>
        /// Shows the export errors in a modal ErrorForm and returns true only when the user closes
        /// it with Ignore. The status label reads "Fatal Error" whatever the user chooses.
        /// </summary>
        public bool CheckOutputErrors(List<Exception> exceptions, string title)
        {
            ErrorForm ep = new ErrorForm(exceptions, title, this.Text);
            bool rtn = (ep.ShowDialog(this) == DialogResult.Ignore);
            statusLabel.Text = "Fatal Error";
            return rtn;
        }

        public void Go()
        {
            // Raises the generator's event with 0 of 100 and an empty status, which resets the
            // progress bar through ObjChanged.
            _dataSource.Fire(0, 100, "");
            // A blank or whitespace-only job name makes Go do nothing after this reset.
            if (txtJobName.Text.Trim().Length > 0)
            {

                // An empty destination falls back to the default jobs path, and that path is
                // stored in the scheme.
                if (currentScheme.FileDestination.Length == 0)
                {
                    currentScheme.FileDestination = ConfigPathInfo.DefaultLormenixJobsPath;
                }

                var destinationDirectory = new IO.DirectoryInfo(currentScheme.FileDestination);
                if (!destinationDirectory.Exists)
                {
                    // DirectoryInfo.Create also creates any missing parent directories.
                    destinationDirectory.Create();
                }

                if (currentScheme.CreateJobFolder)
                {
                    // For example, destination C:\Exports and job name "Job1" give
                    // C:\Exports\Job1.
                    var path = string.Format("{0}\\{1}", currentScheme.FileDestination, txtJobName.Text.Trim());
                    IO.DirectoryInfo p = new IO.DirectoryInfo(path);
                    if (!p.Exists)
                    {
                        p.Create();
                    }
                }
                var selectedWallHeights = GetSelectedWallHeights();

                // With no heights ticked, Go returns without exporting or reporting anything, but
                // the directories above have already been created.
                if (selectedWallHeights.Count == 0)
                {
                    return;
                }

                // Only the panel height list is given a leading "[" and passed true for the last
                // argument. The sheathing lists get neither.
                currentScheme.PanelHeightList = string.Format("[{0}", ConcatenateSizeLookupDelimitedList(dgvPanelHeight, DecimalHeight, SelectedHeight, true));
                currentScheme.SheathingHeightList = ConcatenateSizeLookupDelimitedList(dgvSheathingHeights, DecimalSheathingHeight, SelectedSheathingHeight, false);
                currentScheme.SheathingWidthList = ConcatenateSizeLookupDelimitedList(dgvSheathingWidths, DecimalSheathingWidth, SelectedSheathingWidth, false);
                currentScheme.DefaultFastenerId = txbDefaultFastenerId.Text;

                // Only the file name part of the job's full path is kept.
                currentScheme.MMDLFileName = IO.Path.GetFileName(_job.FullPath);

                _output.OutputScheme = currentScheme;
                _output.OmniGenerator = _dataSource;
                // A false return means the export failed, and its FatalExceptions are shown to the
                // user. The result of CheckOutputErrors is not used here.
                if (!_output.CreateJobObj(_job, txtJobName.Text.Trim(), _dataSource, selectedWallHeights))
                {
                    CheckOutputErrors(_output.FatalExceptions, "Belvifen - Create File - Errors");
                }
            }
        }

        /// <summary>
        /// Cells are looked up by each column's DataPropertyName, used as the column name. A row is
        /// kept only when its tick cell is true and its decimal text parses as a float under the
        /// current culture. For example, rows (96, ticked), (109.125, unticked) and (120, ticked)
        /// give [96, 120].
        /// </summary>
        private List<float> GetSelectedWallHeights()
        {
            List<float> result = new List<float>();
            foreach (DataGridViewRow row in dgvPanelHeight.Rows)
            {
                float height;
                if ((bool)row.Cells[SelectedHeight.DataPropertyName].Value && float.TryParse(row.Cells[DecimalHeight.DataPropertyName].Value.ToString(), out height))
                {
                    result.Add(height);
                }
            }

            return result;
        }

        private void ObjChanged(object sender, StatusEventArgs e)
        {
            incrementProgressBar(e.count, e.totalCount, e.status);
        }

        public void incrementProgressBar(int count, int totalCount, string status)
        {
            // Maximum is set before Value so the clamp below compares against the new range.
            progressBar.Maximum = totalCount;
            // A count at or past totalCount pins the bar to the maximum. Setting Value above
            // Maximum would throw.
            if (count >= totalCount)
            {
                progressBar.Value = totalCount;
            }
            else
            {
                progressBar.Value = count;
            }
            statusLabel.Text = status;

            // DoEvents pumps pending window messages so the bar and label repaint while generation
            // runs on the UI thread. Other queued input is processed at this point as well.
            System.Windows.Forms.Application.DoEvents();
        }

        // Public properties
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

        private void StatusForm_Shown(object sender, EventArgs e)
        {
            // The job is cast to ISettingsContainer<ICommonJobSettings>, and its Name, minus any
            // extension, becomes the default job name.
            txtJobName.Text = IO.Path.GetFileNameWithoutExtension(((ISettingsContainer<ICommonJobSettings>)_job).Name);
            statusLabel.Text = "Save to file";
        }

        private void loadSchemeList()
        {
            // The XPath matches SchemeName under a Scheme element at any depth. If there are none,
            // the whole document is replaced by the default scheme XML.
            var xmlSchemeList = dom.SelectNodes("//Scheme/SchemeName");
            if (xmlSchemeList.Count == 0)
            {
                dom.LoadXml(CreateDefaultScheme());
            }
            // Get the first XmlNode
            XmlElement root = dom.DocumentElement;  // returns Scheme node

            cmbSchemeList.Items.Clear();
            // Loop through each SchemeName node
            foreach (XmlNode node in root.ChildNodes)
            {
                // Only direct children of the root that have a SchemeName child are listed.
                // Duplicate names are added once for each occurrence.
                XmlNode sn = node.SelectSingleNode("SchemeName");
                // Fill the data grid with the scheme name
                if (sn != null)
                {
                    cmbSchemeList.Items.Add(sn.InnerText);

                }
            }
        }

        /// <summary>
        /// The combo text is quoted with ToXPathLiteral so that names containing quotes still form
        /// a valid XPath. SelectSingleNode returns the first matching Scheme at any depth, or null
        /// if none matches.
        /// </summary>
        private void loadSelectedScheme(string SelectedScheme)
        {

            // locate the scheme that was selected
            XmlNode seek = dom.DocumentElement.SelectSingleNode(string.Format("descendant::Scheme[SchemeName={0}]", SchemeDef.ToXPathLiteral(cmbSchemeList.Text)));

            // Fastener rows from the previously shown scheme are cleared before the newly selected
            // scheme is applied.
            dataGridFasteners.Rows.Clear();
            // Put it in the form
            loadScheme(seek);

        }
    }
}
