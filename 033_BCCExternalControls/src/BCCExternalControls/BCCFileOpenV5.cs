/*
 * Lists the attachments of one location, fetched from an integration service, in a grid, lets the
 * user narrow them by project, builder, dealer, sub-folder, file type and a typed name prefix, and
 * downloads the chosen attachment to a local path. Construction authenticates and fills the
 * location and file-type selectors. OnLoad fetches the location's attachments on a background
 * task, then UpdateControls rebuilds the grid rows and the three filter combo boxes from that
 * cached list. From then on, the GridUpdater overloads set row visibility, and the filter combo
 * boxes are refilled by reading back the visible rows. The shared flag
 * _updateComboBoxOnSelectedIndexChanged mutes the selection handlers whenever code changes a
 * selection itself. Each filter combo's Tag holds its full list, which ResetToOriginalList
 * restores.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using LormeNix.TalmeRa.WebIntegration;
using LormeNix.ModelApp.Interfaces.TalmeRaInterfaces;
using LormeNix.Utilities;
using Daldaren.Interfaces;
using IntelligentStringComparer = LormeNix.Foundation.Utilities.Comparers.IntelligentStringComparer;
using Daldaren.Shared.DesignedDialogs;
using Daldaren.Shared.DisplayProperties;
using static LormeNix.Common.TalmeRaAPIAccess.TalmeRaHelper;
using Strings = Daldaren.LocalizedStrings.Strings;
using Daldaren.Utilities;
using static Daldaren.Utilities.WindowSaver;


namespace BCCExternalControls
{
    /// <summary>
    /// Provided to allow user to open files from TalmeRa.
    /// <para/>
    /// <note type="note">
    /// This dialog does not support multi-select at this time.
    /// </note>
    /// </summary>
    public class BCCFileOpenV5 : DialogFormBase, IRegisterWindow
    {
        private Converter<IDealerData, int> ConvertDealerToID = (IDealerData arg) =>
        {
            return arg.OrganizationId;
        };
        private Converter<IBuilderData, int> ConvertBuilderToID = (IBuilderData arg) =>
        {
            return arg.BuilderId;
        };
        /// <summary>
        /// Set by casting the service passed to the constructor. It also carries the cached
        /// attachment list, PrepopulatedProjectAttachments, which this dialog fills, filters and
        /// clears.
        /// </summary>
        private BCCIntegration _bccIntegration;
        /// <summary>
        /// Maps each file-type display key to its extension list. IsValidFileType compares the
        /// lowercased result of Path.GetExtension against these lists, so entries must be lowercase
        /// and include the leading dot, for example ".pdf".
        /// </summary>
        private Dictionary<string, List<string>> _fileTypeMap;
        /// <summary>
        /// When false, the project, builder and dealer SelectedIndexChanged handlers return at
        /// once. Code clears it around its own SelectedIndex changes so that they cause no
        /// filtering. Arrow keys in an open dropdown also leave it false until the dropdown closes.
        /// </summary>
        private bool _updateComboBoxOnSelectedIndexChanged = true;
        /// <summary>
        /// Holds the same list instance as one of _fileTypeMap's values. InitializeView finds the
        /// matching key by reference, not by content.
        /// </summary>
        private List<String> _selectedExtensionFilter;
        private string _fileToAccessSubDir;
        /// <summary>
        /// Characters typed while the grid has focus, used as a case-insensitive prefix on
        /// attachment names. Every change of filter or location resets it to empty.
        /// </summary>
        private string _keyChars;
        private string _unknown;
        /// <summary>
        /// Localized label of the no-filter entry. Filter selections count as "no filter" when
        /// their Name equals this text; their ID of -1 is not checked.
        /// </summary>
        private string _nofilter;
        private string _projectAttachments;
        /// <summary>
        /// Current selections of the three filter combos. UpdateControls starts each one at the
        /// no-filter entry.
        /// </summary>
        private NameAndID _filterProject;
        private NameAndID _filterBuilder;
        private NameAndID _filterDealer;
        /// <summary>
        /// True while a specific project is selected. In that state the sub-folder selector
        /// replaces the builder and dealer selectors.
        /// </summary>
        private bool _singleProject;
        /// <summary>
        /// Set when the user types into a filter combo, which leaves the combo holding a reduced
        /// item list. The next committed selection repopulates the list and clears this flag.
        /// </summary>
        private bool _userInputTextToSearch;
        /// <summary>
        /// Set by UpdateControls from the location type. It decides whether the dealer selector may
        /// be shown again after a project filter is cleared.
        /// </summary>
        private bool _orgIsDistributor;
        private int _locationID;
        /// <summary>
        /// Local path returned by FileDownload. Set to empty on Cancel, and left unset if the
        /// dialog closes any other way.
        /// </summary>
        private string _fileToAccess;
        private ILocationData _selectedLocation;
        /// <summary>
        /// Display name of the attachment-type enum, passed to ListLocationAttachments when
        /// attachments are fetched.
        /// </summary>
        private string _attachementType;
        private DisplayDordatixImportFileDialogProperties displayProperties;
        /// <summary>
        /// The window title serves as the registration ID, so a change to Text after construction
        /// also changes the ID.
        /// </summary>
        public string RegisterWindowID { get => this.Text; }

        /// <summary>
        /// Only meaningful after the dialog closed with DialogResult.OK.
        /// </summary>
        public string FileToAccess
        {
            get { return _fileToAccess; }
        }

        /// <summary>
        /// Empty when the attachment's folder path does not contain the project-attachments text;
        /// otherwise it holds the path with that text replaced by "..".
        /// </summary>
        public string FileToAccessSubDir
        {
            get { return _fileToAccessSubDir; }
        }

        public BCCFileOpenV5(DisplayDordatixImportFileDialogProperties props) 
        {
            // Only this constructor sets displayProperties, so only a dialog built from props gets
            // FilePath written back when a file is opened.
            ConstructionHelper(props.ContainedProperties.BccService, props.ContainedProperties.FileTypeMap, props.ContainedProperties.DefaultFileType, props.ContainedProperties.AttachementType, props.ContainedProperties.TitleText, props.ContainedProperties.ButtonText);
            displayProperties = props;
        }

        /// <summary>
        /// Leaves displayProperties null, so callers of this overload read FileToAccess and
        /// FileToAccessSubDir instead.
        /// </summary>
        public BCCFileOpenV5(IBCCIntegrationService bccService, Dictionary<string, List<String>> fileTypeMap, string defaultFileType, BCCLocationAttachmentType attachementType, string titleText, string buttonText) {
            ConstructionHelper(bccService, fileTypeMap, defaultFileType, attachementType, titleText, buttonText);
        }

        /// <summary>
        /// Order matters here: authentication comes before InitializeView lists locations,
        /// InitializeComponent comes before any control is touched, and _selectedExtensionFilter is
        /// set before InitializeView uses it to select the file type.
        /// </summary>
        private void ConstructionHelper(
            IBCCIntegrationService bccService,
            Dictionary<string, List<String>> fileTypeMap,
            string defaultFileType,
            BCCLocationAttachmentType attachementType,
            string titleText,
            string buttonText)
        {
            // The service must be a BCCIntegration. The as-cast yields null for any other type,
            // and the next call would then throw.
            _bccIntegration = bccService as BCCIntegration;
            _bccIntegration.AcquireAuthentication();
            _fileTypeMap = fileTypeMap;
            _attachementType = EnumDataExtractor.ExtractDisplayName(attachementType);

            // Creates the controls; everything below depends on them existing.
            InitializeComponent();
            // The CheckedChanged handler is attached only after Checked is set from the program
            // setting, so this first assignment does not run UpdateControls before any attachments
            // exist.
            chkbxHideInactiveProjects.Checked = LormeNix.DisplayProperties.ProgramSettings.TalmeRaProperties.HideInactiveProjects;
            chkbxHideInactiveProjects.Hide();
            chkbxHideInactiveProjects.CheckedChanged += new EventHandler(chkbxHideInactiveProjects_CheckedChanged);

            // Title and button text are set before RegisterWindow runs, since RegisterWindowID
            // returns Text.
            buttonOpen.Text = buttonText;
            Text = titleText;
            _nofilter = Strings.Text(Strings.ID.BCC_FILE_OPEN_V5_FILTER_NONE);
            _unknown = Strings.Text(Strings.ID.BCC_FILE_OPEN_V5_UNKNOWN);
            _projectAttachments = Strings.Text(Strings.ID.BCC_FILE_OPEN_V5_PROJECT_ATTACHMENTS);
            // Throws KeyNotFoundException if defaultFileType is not a key of the map.
            _selectedExtensionFilter = _fileTypeMap[defaultFileType];
            // InitializeView selects a location and a file type before OnLoad attaches the
            // SelectedIndexChanged handlers, so these first selections trigger no fetch or
            // rebuild.
            InitializeView(_bccIntegration);
            labelAttachmentFilter.Text = string.Empty;
            WindowSaver.RegisterWindow(this);
        }

        /// <summary>
        /// Pairs a file record with project and builder IDs.
        /// </summary>
        private struct FileHandle
        {
            private IFileData _fd;
            private int _projId;
            private int _bldrId;
            /// <summary>
            /// Parses the record's string Id on every read; a non-numeric Id throws
            /// FormatException.
            /// </summary>
            public int AttId { get => Int32.Parse(_fd.Id); }
            public string Name { get => _fd.Name; }
            public int ProjId { get => _projId; }
            public int BldrId { get => _bldrId; }

            public FileHandle(IFileData fd, int prjID, int bldID)
            {
                _fd = fd;
                _projId = prjID;
                _bldrId = bldID;
            }
        }

        /// <summary>
        /// Stored both in grid cells (columns 0–3) and in the filter combo items. ToString returns
        /// the name, so both controls display it. Equals is not overridden, so list lookups such as
        /// IndexOf match the same instance only; two objects holding equal values do not match.
        /// </summary>
        private class NameAndID
        {
            private string _name;
            private int _id;
            public NameAndID(string name, int id)
            {
                _name = name;
                _id = id;
            }
            public string Name { get => _name; }
            public int ID { get => _id; }
            public override string ToString()
            {
                return _name;
            }
        }

        /// <summary>
        /// Empties the grid and shows the marquee panel while the fetch runs, disabling every
        /// selector and the Open button so that no filter works on half-loaded data.
        /// </summary>
        private void DisableDialogForWaiting()
        {
            dataGridViewSelection.Rows.Clear();
            panel1.Visible = true;
            progressBar1.Enabled = true;
            progressBar1.Style = ProgressBarStyle.Marquee;
            progressBar1.MarqueeAnimationSpeed = 30;
            progressBar1.Visible = true;
            buttonOpen.Enabled = false;
            dataGridViewSelection.Enabled = false;
            listBoxLocations.Enabled = false;
            listBoxProjects.Enabled = false;
            listBoxBuilders.Enabled = false;
            listBoxDealers.Enabled = false;
            fileType.Enabled = false;
            labelSubFolders.Visible = false;
            listBoxSubFolders.Visible = false;

        }
        /// <summary>
        /// Does not show the sub-folder selector again; UpdateControls and the project handler
        /// decide its visibility.
        /// </summary>
        private void EnableDialog()
        {
            panel1.Visible = false;
            progressBar1.Visible = false;
            progressBar1.Style = ProgressBarStyle.Blocks;
            progressBar1.MarqueeAnimationSpeed = 0;
            progressBar1.Enabled = false;
            buttonOpen.Enabled = true;
            dataGridViewSelection.Enabled = true;
            listBoxLocations.Enabled = true;
            listBoxProjects.Enabled = true;
            listBoxBuilders.Enabled = true;
            listBoxDealers.Enabled = true;
            fileType.Enabled = true;
        }

        /// <summary>
        /// Runs on the UI thread up to the await, then continues there once the fetch completes.
        /// UpdateControls therefore always reads a filled cache. Clearing the cache beforehand, as
        /// the location handler does, forces a new fetch.
        /// </summary>
        private async void PrepopulatePropsAsync()
        {
            DisableDialogForWaiting();
            var tasks = new List<Task>();

            // A cached list is reused as it is.
            if (_bccIntegration.PrepopulatedProjectAttachments == null)
            {
                Task t1 = PrepopulateProjectAttachments();
                tasks.Add(t1);
            }

            // Block
            await Task.WhenAll(tasks.ToArray());
            UpdateControls(_selectedLocation); // Do things that need above call is complete 
            EnableDialog();
        }
        private void ClearPrepopulatedProps()
        {
            _bccIntegration.PrepopulatedProjectAttachments = null;
        }

        /// <summary>
        /// Runs the service call on a thread-pool thread. _locationID is read when the lambda
        /// executes, so it must already hold the new location.
        /// </summary>
        private Task PrepopulateProjectAttachments()
        {
            return Task.Run(() =>
            {
                _bccIntegration.PrepopulatedProjectAttachments = _bccIntegration.ListLocationAttachments(_locationID, _attachementType);
            });
        }

        /// <summary>
        /// The handlers are attached after the initial fetch starts. Selections made during
        /// construction therefore never reached them.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            PrepopulatePropsAsync();
            #region Events

            listBoxLocations.SelectedIndexChanged += new EventHandler(listBoxLocations_SelectedIndexChanged);
            listBoxSubFolders.SelectedIndexChanged += new EventHandler(listBoxSubFolders_SelectedIndexChanged);
            listBoxProjects.SelectedIndexChanged += new EventHandler(listBoxProjects_SelectedIndexChanged);
            listBoxProjects.TextUpdate += new EventHandler(listBox_TextUpdate);
            listBoxProjects.PreviewKeyDown += new PreviewKeyDownEventHandler(listBox_PreviewKeyDown);
            listBoxProjects.KeyDown += new KeyEventHandler(listBox_KeyDown);
            listBoxProjects.DropDownClosed += new EventHandler(listBox_OnDropDownClosed);
            listBoxBuilders.SelectedIndexChanged += new EventHandler(listBoxBuilderDealer_SelectedIndexChanged);
            listBoxBuilders.TextUpdate += new EventHandler(listBox_TextUpdate);
            listBoxBuilders.PreviewKeyDown += new PreviewKeyDownEventHandler(listBox_PreviewKeyDown);
            listBoxBuilders.KeyDown += new KeyEventHandler(listBox_KeyDown);
            listBoxBuilders.DropDownClosed += new EventHandler(listBox_OnDropDownClosed);
            listBoxDealers.SelectedIndexChanged += new EventHandler(listBoxBuilderDealer_SelectedIndexChanged);
            listBoxDealers.TextUpdate += new EventHandler(listBox_TextUpdate);
            listBoxDealers.PreviewKeyDown += new PreviewKeyDownEventHandler(listBox_PreviewKeyDown);
            listBoxDealers.KeyDown += new KeyEventHandler(listBox_KeyDown);
            listBoxDealers.DropDownClosed += new EventHandler(listBox_OnDropDownClosed);
            fileType.SelectedIndexChanged += new EventHandler(fileType_SelectedIndexChanged);
            fileType.DropDown += new EventHandler(AdjustWidthComboBox_DropDown);
            dataGridViewSelection.CellDoubleClick += new DataGridViewCellEventHandler(dataGridViewSelection_CellContentClick);
            dataGridViewSelection.KeyPress += new KeyPressEventHandler(dataGridViewSelection_KeyPress);
            buttonOpen.Click += new EventHandler(buttonOpen_Click);
            buttonCancel.Click += new EventHandler(buttonCancel_Click);

            #endregion
        }

        /// <summary>
        /// The cache lives on the service object, so clearing it here makes the next dialog that
        /// uses the same service fetch again.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            ClearPrepopulatedProps();
        }

        /// <summary>
        /// Fills the location selector in sorted order and selects the entry whose name equals
        /// DefaultOrganization. If no name matches, it selects the first entry. With no locations
        /// at all, nothing is selected, _selectedLocation stays null and the file-type list stays
        /// empty.
        /// </summary>
        private void InitializeView(IBCCIntegrationService bccService)
        {
            var locationsData = bccService.ListLocations();
            string defaultOrganizationName = bccService.DefaultOrganization;
            int index = 0;
            int defaultIndex = 0;

            if (locationsData.Any())
            {
                foreach (var location in locationsData.OrderBy(x => x.Name, AlphaNumericComparer))
                {
                    //Find the default organization
                    if (location.Name == defaultOrganizationName)
                    {
                        defaultIndex = index;

                    }
                    listBoxLocations.Items.Add(location);
                    index++;
                }
                //Select the default Organization
                listBoxLocations.SelectedIndex = defaultIndex;
                _selectedLocation = listBoxLocations.Items[listBoxLocations.SelectedIndex] as ILocationData;
                _locationID = _selectedLocation.LocationId;

                //Filters
                foreach (string key in _fileTypeMap.Keys)
                {
                    fileType.Items.Add(key);
                }
                // Picks the key whose extension list is the one chosen in the constructor, so the
                // selector matches the filter applied to the grid. _selectedExtensionFilter keeps
                // the constructor's choice until the user changes the file type.
                fileType.SelectedItem = _fileTypeMap.First(kv => kv.Value == _selectedExtensionFilter).Key;
            }
        }

        /// <summary>
        /// Example: "Plan.DWG" gives ".dwg", which passes only if the current list contains ".dwg".
        /// A name with no extension gives an empty string.
        /// </summary>
        private bool IsValidFileType(string attachmentName)
        {
            return _selectedExtensionFilter.Contains(Path.GetExtension(attachmentName).ToLower());           
        }

        /// <summary>
        /// Rebuilds the grid and the three filter lists for a location from the cached attachments,
        /// which must be non-null. All filters return to no filter, the typed prefix is cleared,
        /// and each combo's full item list is saved to its Tag.
        /// </summary>
        private void UpdateControls(ILocationData location)
        {
            //Forces updating the dialog even if is is not visible. may not be necessary,
            //but I don't know.
            foreach (Control control in Controls)
            {
                control.Enabled = false;
            }

            listBoxBuilders.BeginUpdate();
            listBoxProjects.BeginUpdate();
            listBoxDealers.BeginUpdate();

            dataGridViewSelection.Rows.Clear();
            listBoxBuilders.Items.Clear();
            listBoxProjects.Items.Clear();
            listBoxDealers.Items.Clear();

            var projects = new Dictionary<int, string>(); // ID-Name pairs.
            var builders = new Dictionary<int, string>(); // ID-Name pairs.
            var dealers = new Dictionary<int, string>(); // ID-Name pairs.
            // The cache itself is overwritten with the filtered list, so projects removed here
            // stay out until the attachments are fetched again.
            if (chkbxHideInactiveProjects.Checked)
            {
                _bccIntegration.PrepopulatedProjectAttachments = _bccIntegration.FilterInactiveProjects(_bccIntegration.PrepopulatedProjectAttachments.ToList(), location.LocationId);
            }
            foreach (var proj in _bccIntegration.PrepopulatedProjectAttachments)
            {
                // A project adds its dealer, builder and name to the filter lists only if at least
                // one of its attachments passes the file-type filter, so every filter entry has at
                // least one row behind it.
                if (proj.Attachments.Any(a => IsValidFileType(a.AttachmentName)))
                {
                    string dealerName;
                    // A location whose type contains the client text is treated as a distributor
                    // and shows real dealer names, with _unknown for the unknown ID. Any other
                    // location shows its own name in parentheses as the single dealer.
                    if (location.Type.Contains(Strings.Text(Strings.ID.BUILDER_LOCATION_CLIENT)))
                    {
                        // Case: Distributor
                        dealerName = proj.DealerId == BCCDefaultID.UnknownId ? _unknown : proj.DealerName;
                    }
                    else
                    {
                        // Case: Builder/DealerClient
                        dealerName = "(" + location.Name + ")";
                    }
                    // Keyed by ID, so the first name seen for an ID is kept and later duplicates
                    // are ignored.
                    if ((!dealers.ContainsKey(proj.DealerId)))
                    {
                        dealers.Add(proj.DealerId, dealerName);
                    }

                    if ((!builders.ContainsKey(proj.BuilderId)))
                    {
                        // Builder IDs at or below UnknownId all appear under the _unknown label.
                        if (proj.BuilderId > BCCDefaultID.UnknownId)
                        {
                            builders.Add(proj.BuilderId, proj.BuilderName);
                        }
                        else
                        {
                            builders.Add(proj.BuilderId, _unknown);
                        }
                    }

                    if ((!projects.ContainsKey(proj.ProjectId)))
                    {
                        projects.Add(proj.ProjectId, proj.ProjectName);
                    }

                    foreach (var att in proj.Attachments)
                    {
                        if (IsValidFileType(att.AttachmentName))
                        {

                            string subDir = string.Empty;
                            // Example: with P as _projectAttachments, a FolderPath of P + "/Specs"
                            // becomes "../Specs". A path that does not contain P yields an empty
                            // sub-directory.
                            if (att.FolderPath.Contains( _projectAttachments))
                            {
                                subDir = att.FolderPath.Replace( _projectAttachments, "..");
                            }


                            // Fixed cell layout that every other method indexes by position: 0
                            // attachment, 1 project, 2 builder, 3 dealer (all NameAndID), 4
                            // last-modified, 5 sub-directory string.
                            dataGridViewSelection.Rows.Add(new object[] { new NameAndID(att.AttachmentName, att.AttachmentId), new NameAndID(projects[proj.ProjectId], proj.ProjectId), new NameAndID(builders[proj.BuilderId], proj.BuilderId), new NameAndID(dealers[proj.DealerId], proj.DealerId), att.LastModified, subDir });
                        }
                    }
                }
            }

            // The dialog stays open with an empty grid after this message.
            if (projects.Count == 0)
            {
                MessageBox.Show(Strings.Text(Strings.ID.BCC_FILE_OPEN_V5_NO_ATTACHMENTS), Strings.Text(Strings.ID.GERBER_EXPORT_MESSAGE_BOX_TITLE_ERROR), MessageBoxButtons.OK);
            }

            // One no-filter instance, with ID -1, heads all three lists and becomes the current
            // filter for each.
            NameAndID noFilter = new NameAndID(_nofilter, -1);
            listBoxDealers.Items.Add(noFilter);
            foreach (var dealer in dealers.OrderBy(x => x.Value, AlphaNumericComparer))
            {
                listBoxDealers.Items.Add(new NameAndID(dealer.Value, dealer.Key));
            }
            _filterDealer = noFilter;

            listBoxBuilders.Items.Add(noFilter);
            foreach (var builder in builders.OrderBy(x => x.Value, AlphaNumericComparer))
            {
                listBoxBuilders.Items.Add(new NameAndID(builder.Value, builder.Key));
            }
            _filterBuilder = noFilter;

            listBoxProjects.Items.Add(noFilter);
            foreach (var project in projects.OrderBy(x => x.Value, AlphaNumericComparer))
            {
                listBoxProjects.Items.Add(new NameAndID(project.Value, project.Key));
            }
            _filterProject = noFilter;

            //Update
            _locationID = location.LocationId;
            _keyChars = string.Empty;
            labelAttachmentFilter.Text = string.Empty;

            // Selecting index 0 programmatically must not trigger the filter handlers.
            _updateComboBoxOnSelectedIndexChanged = false;
            listBoxProjects.SelectedIndex = 0;
            listBoxBuilders.SelectedIndex = 0;
            listBoxDealers.SelectedIndex = 0;
            _updateComboBoxOnSelectedIndexChanged = true;

            // Snapshot of each full list, no-filter entry included. ResetToOriginalList and
            // GetFilterDependentList read it back later.
            listBoxProjects.Tag = new NameAndID[listBoxProjects.Items.Count];
            listBoxProjects.Items.CopyTo((NameAndID[])listBoxProjects.Tag, 0);
            listBoxBuilders.Tag = new NameAndID[listBoxBuilders.Items.Count];
            listBoxBuilders.Items.CopyTo((NameAndID[])listBoxBuilders.Tag, 0);
            listBoxDealers.Tag = new NameAndID[listBoxDealers.Items.Count];
            listBoxDealers.Items.CopyTo((NameAndID[])listBoxDealers.Tag, 0);
            listBoxBuilders.EndUpdate();
            listBoxProjects.EndUpdate();
            listBoxDealers.EndUpdate();

            // The distributor case shows the dealer column and selector; every other location type
            // hides them.
            if (!location.Type.Contains(Strings.Text(Strings.ID.BUILDER_LOCATION_CLIENT)))
            {
                //One
                dataGridViewSelection.Columns[3].Visible = labelDealers.Visible = listBoxDealers.Visible = _orgIsDistributor = false;
            }
            else
            {
                //Both
                dataGridViewSelection.Columns[3].Visible = labelDealers.Visible = listBoxDealers.Visible = _orgIsDistributor = true;
            }
            labelBuilders.Visible = listBoxBuilders.Visible = true;
            // The sub-folder selector appears only once a single project is chosen.
            labelSubFolders.Visible = listBoxSubFolders.Visible = false;

            //Forces updating the dialog even if is is not visible. may not be necessary,
            //but I don't know.
            foreach (Control control in Controls)
            {
                control.Enabled = true;
            }
        }

        /// <summary>
        /// Changes visibility only for rows of the selected project; rows of other projects keep
        /// their earlier visibility. The "available folders" entry shows all of the project's rows.
        /// Otherwise a row stays visible only if its sub-directory cell equals subDir. Only the
        /// attachment column header is recounted.
        /// </summary>
        private static void GridUpdater(DataGridView dataGridViewSelection, string subDir, NameAndID projectSel)
        {
            var attachmentCountMap = new HashSet<int>();

            foreach (DataGridViewRow row in dataGridViewSelection.Rows)
            {
                if (((NameAndID)row.Cells[1].Value).ID == projectSel.ID)
                {
                    if (subDir == Strings.Text(Strings.ID.BCC_FILE_OPEN_V5_FILTER_AVAILABLE_FOLDERS))
                    {
                        row.Visible = true;
                    }
                    else
                    {
                        row.Visible = (row.Cells[5].Value.ToString() == subDir);
                    }
                }

                if (row.Visible)
                {
                    attachmentCountMap.Add(((NameAndID)row.Cells[0].Value).ID);
                }
            }

            dataGridViewSelection.Columns[0].HeaderText = string.Format(Strings.Text(Strings.ID.BCC_FILE_OPEN_V5_COUNT_ATTACHMENTS), attachmentCountMap.Count);
        }

        /// <summary>
        /// An empty prefix matches every name, because StartsWith("") is true, so only the ID
        /// filters apply.
        /// </summary>
        private void GridUpdater(DataGridView dataGridViewSelection, NameAndID dealerSel, NameAndID builderSel, NameAndID projectSel)
        {
            GridUpdater(dataGridViewSelection, dealerSel, builderSel, projectSel, string.Empty);
        }

        /// <summary>
        /// Picks one of eight cases from which of the three selections are no filter. Each case
        /// ANDs ID matches on cells 3, 2 and 1 with a case-insensitive name prefix. Example: dealer
        /// no filter, builder 7 and project 12 keep rows whose builder ID is 7 and project ID is
        /// 12. The headers then show how many distinct IDs remain visible in each column.
        /// </summary>
        private void GridUpdater(DataGridView dataGridViewSelection, NameAndID dealerSel, NameAndID builderSel, NameAndID projectSel, string keyCharsSubFilter)
        {
            var attachmentCountMap = new HashSet<int>(); // att_key
            var projectCountMap = new HashSet<int>();
            var builderCountMap = new HashSet<int>();
            var dealerCountMap = new HashSet<int>();

            foreach (DataGridViewRow row in dataGridViewSelection.Rows)
            {
                if (dealerSel.Name == _nofilter && builderSel.Name == _nofilter && projectSel.Name == _nofilter)
                {
                    row.Visible = row.Cells[0].Value.ToString().ToLower().StartsWith(keyCharsSubFilter.ToLower());
                }
                else if (dealerSel.Name == _nofilter && builderSel.Name == _nofilter)
                {
                    row.Visible = ((NameAndID)row.Cells[1].Value).ID == projectSel.ID && row.Cells[0].Value.ToString().ToLower().StartsWith(keyCharsSubFilter.ToLower());
                }
                else if (builderSel.Name == _nofilter && projectSel.Name == _nofilter)
                {
                    row.Visible = ((NameAndID)row.Cells[3].Value).ID == dealerSel.ID && row.Cells[0].Value.ToString().ToLower().StartsWith(keyCharsSubFilter.ToLower());
                }
                else if (dealerSel.Name == _nofilter && projectSel.Name == _nofilter)
                {
                    row.Visible = ((NameAndID)row.Cells[2].Value).ID == builderSel.ID && row.Cells[0].Value.ToString().ToLower().StartsWith(keyCharsSubFilter.ToLower());
                }
                else if (dealerSel.Name == _nofilter)
                {
                    row.Visible = ((NameAndID)row.Cells[2].Value).ID == builderSel.ID && ((NameAndID)row.Cells[1].Value).ID == projectSel.ID && row.Cells[0].Value.ToString().ToLower().StartsWith(keyCharsSubFilter.ToLower());
                }
                else if (builderSel.Name == _nofilter)
                {
                    row.Visible = ((NameAndID)row.Cells[3].Value).ID == dealerSel.ID && ((NameAndID)row.Cells[1].Value).ID == projectSel.ID && row.Cells[0].Value.ToString().ToLower().StartsWith(keyCharsSubFilter.ToLower());
                }
                else if (projectSel.Name == _nofilter)
                {
                    row.Visible = ((NameAndID)row.Cells[3].Value).ID == dealerSel.ID && ((NameAndID)row.Cells[2].Value).ID == builderSel.ID && row.Cells[0].Value.ToString().ToLower().StartsWith(keyCharsSubFilter.ToLower());
                }
                else
                {
                    row.Visible = ((NameAndID)row.Cells[3].Value).ID == dealerSel.ID && ((NameAndID)row.Cells[2].Value).ID == builderSel.ID && ((NameAndID)row.Cells[1].Value).ID == projectSel.ID && row.Cells[0].Value.ToString().ToLower().StartsWith(keyCharsSubFilter.ToLower());
                }

                if (row.Visible)
                {
                    attachmentCountMap.Add(((NameAndID)row.Cells[0].Value).ID);
                    projectCountMap.Add(((NameAndID)row.Cells[1].Value).ID);
                    builderCountMap.Add(((NameAndID)row.Cells[2].Value).ID);
                    dealerCountMap.Add(((NameAndID)row.Cells[3].Value).ID);
                }
            }

            dataGridViewSelection.Columns[0].HeaderText = string.Format(Strings.Text(Strings.ID.BCC_FILE_OPEN_V5_COUNT_ATTACHMENTS), attachmentCountMap.Count);
            dataGridViewSelection.Columns[1].HeaderText = string.Format(Strings.Text(Strings.ID.BCC_FILE_OPEN_V5_COUNT_PROJECTS), projectCountMap.Count);
            dataGridViewSelection.Columns[2].HeaderText = string.Format(Strings.Text(Strings.ID.BCC_FILE_OPEN_V5_COUNT_BUILDERS), builderCountMap.Count);
            dataGridViewSelection.Columns[3].HeaderText = string.Format(Strings.Text(Strings.ID.BCC_FILE_OPEN_V5_COUNT_DEALERS), dealerCountMap.Count);
        }

        // Set the DropDownWidth of the ComboBox dynamically based on the width of the longest item in the list
        private int GetDynamicComboBoxDropdownWidth(ComboBox senderComboBox)
        {
            int maxWidth = senderComboBox.DropDownWidth;
            Graphics g = senderComboBox.CreateGraphics();
            Font font = senderComboBox.Font;
            int vertScrollBarWidth = (senderComboBox.Items.Count > senderComboBox.MaxDropDownItems) ? SystemInformation.VerticalScrollBarWidth : 0;
            int newWidth;

            foreach (object element in senderComboBox.Items)
            {
                // Items must be NameAndID or string; any other type fails the cast.
                string item = element is NameAndID ? (element as NameAndID).Name : (string)element;
                newWidth = (int)g.MeasureString(item, font).Width + vertScrollBarWidth;
                if (maxWidth < newWidth)
                {
                    maxWidth = newWidth;
                }
            }

            // The Graphics object from CreateGraphics is disposed here after measuring.
            g.Dispose();
            return maxWidth;
        }

        #region Event Handlers

        /// <summary>
        /// Empties the path so the caller does not read a value from an earlier download.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            _fileToAccess = string.Empty;
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Acts only when exactly one cell in the attachment column is selected; any other
        /// selection leaves the dialog open. The download runs on the UI thread into a temporary
        /// folder built from the location and project IDs.
        /// </summary>
        private void buttonOpen_Click(object sender, EventArgs e)
        {
            var selectedCells = dataGridViewSelection.SelectedCells;
            if (selectedCells.Count == 1 && selectedCells[0].ColumnIndex == 0)
            {
                var selecteCellIdx = selectedCells[0].RowIndex;
                var attName = ((NameAndID)dataGridViewSelection.Rows[selecteCellIdx].Cells[0].Value).Name;

                var locID = _locationID;
                var projID = ((NameAndID)dataGridViewSelection.Rows[selecteCellIdx].Cells[1].Value).ID;
                var attID = ((NameAndID)dataGridViewSelection.Rows[selecteCellIdx].Cells[0].Value).ID;
                _fileToAccessSubDir = (string)dataGridViewSelection.Rows[selecteCellIdx].Cells[5].Value;
                var workspaceFolder = _bccIntegration.CreateBRAVERIATempDirectoryPath(locID, projID);
                _fileToAccess = _bccIntegration.FileDownload(locID, projID, attID, attName, workspaceFolder);

                // DialogResult is set before Close so the caller sees OK.
                DialogResult = DialogResult.OK;
                if (displayProperties != null)
                {
                    displayProperties.FilePath = _fileToAccess;
                }
                Close();
            }
        }

        /// <summary>
        /// Backspace removes the last typed character; Backspace on an empty prefix, or Esc, clears
        /// it; any other key press is appended. Example: "ab" then Backspace gives "a". An empty
        /// prefix restores the current filters. With a project selected, that means all of the
        /// project's rows, whatever the sub-folder selector shows.
        /// </summary>
        private void dataGridViewSelection_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == 8 && _keyChars.Length > 0) // Backspace
            {
                _keyChars = _keyChars.Remove(_keyChars.Length - 1);
            }
            else if (e.KeyChar == 27/*ESC*/ || e.KeyChar == 8/*BackSpace*/)
            {
                _keyChars = string.Empty;
            }
            else
            {
                _keyChars += e.KeyChar.ToString();
            }

            if (_keyChars == string.Empty)
            {
                labelAttachmentFilter.Text = string.Empty;
                if (_singleProject)
                {
                    GridUpdater(dataGridViewSelection, Strings.Text(Strings.ID.BCC_FILE_OPEN_V5_FILTER_AVAILABLE_FOLDERS), _filterProject);
                }
                else
                {
                    GridUpdater(dataGridViewSelection, _filterDealer, _filterBuilder, _filterProject);
                }
            }
            else
            {
                // A non-empty prefix is applied on top of the dealer, builder and project
                // selections, not the sub-folder selection.
                labelAttachmentFilter.Text = "Attachment Sub-Filter: >" + _keyChars + "<";
                GridUpdater(dataGridViewSelection, _filterDealer, _filterBuilder, _filterProject, _keyChars);
            }
        }

        /// <summary>
        /// Attached to CellDoubleClick. It downloads and closes like Open, and writes
        /// displayProperties.FilePath the same way.
        /// </summary>
        private void dataGridViewSelection_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            var selectedCells = dataGridViewSelection.SelectedCells;
            if (selectedCells.Count == 1 && selectedCells[0].ColumnIndex == 0)
            {
                var selecteCellIdx = selectedCells[0].RowIndex;
                var attName = ((NameAndID)dataGridViewSelection.Rows[selecteCellIdx].Cells[0].Value).Name;

                var locID = _locationID;
                var projID = ((NameAndID)dataGridViewSelection.Rows[selecteCellIdx].Cells[1].Value).ID;
                var attID = ((NameAndID)dataGridViewSelection.Rows[selecteCellIdx].Cells[0].Value).ID;
                _fileToAccessSubDir = (string)dataGridViewSelection.Rows[selecteCellIdx].Cells[5].Value;

                var workspaceFolder = _bccIntegration.CreateBRAVERIATempDirectoryPath(locID, projID);
                _fileToAccess = _bccIntegration.FileDownload(locID, projID, attID, attName, workspaceFolder);

                DialogResult = DialogResult.OK;
                if (displayProperties != null)
                {
                    displayProperties.FilePath = _fileToAccess;
                }
                Close();
            }
        }

        /// <summary>
        /// A location change clears the cache and fetches again. _locationID is set first because
        /// the background fetch reads it.
        /// </summary>
        private void listBoxLocations_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox comboBoxSender = (ComboBox)sender;
            _selectedLocation = (ILocationData)comboBoxSender.SelectedItem;
            if (_selectedLocation != null)
            {
                _locationID = _selectedLocation.LocationId;
                ClearPrepopulatedProps();
                PrepopulatePropsAsync();
            }
        }

        /// <summary>
        /// Refills the combo from the list that fits the other filters and keeps items whose name
        /// contains the typed text, ignoring case. The no-filter entry is kept by a case-sensitive
        /// Contains check. Example: typing "oak" over no filter, "Oak Ridge" and "Pine" leaves no
        /// filter and "Oak Ridge". The dropdown then opens, and the text and caret are restored
        /// while the flag mutes the selection handler.
        /// </summary>
        private void listBox_TextUpdate(object sender, EventArgs e)
        {
            ComboBox comboBoxSender = (ComboBox)sender;
            var text = comboBoxSender.Text;
            var userInput = comboBoxSender.Text.ToLower();
            IEnumerable<NameAndID> listItems = GetFilterDependentList(comboBoxSender);
            if (userInput.Length > 0)
            {
                listItems = listItems.Where(item => item.ToString().ToLower().Contains(userInput) || item.ToString().Contains(_nofilter)); // Maintain the top option regardless of user input
            }

            while (comboBoxSender.Items.Count > 0)
            {
                comboBoxSender.Items.RemoveAt(0);
            }
            comboBoxSender.Items.AddRange(listItems.ToArray());

            _userInputTextToSearch = true;
            
            // Keeping this state consistent here before opening the dropdown for consistent behavior.
            Cursor.Current = Cursors.Default;
            comboBoxSender.DroppedDown = true;
            _updateComboBoxOnSelectedIndexChanged = false;
            comboBoxSender.Text = text;
            comboBoxSender.SelectionStart = text.Length;

            _updateComboBoxOnSelectedIndexChanged = true;
        }

        /// <summary>
        /// Commits a project choice. A specific project shows only its rows and fills the
        /// sub-folder selector. Choosing no filter resets all three combos to their Tag lists and
        /// their filters to a fresh no-filter entry.
        /// </summary>
        private void listBoxProjects_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_updateComboBoxOnSelectedIndexChanged)
            {
                ComboBox comboBoxSender = (ComboBox)sender;
                if ((NameAndID)comboBoxSender.SelectedItem != null)
                {
                    _filterProject = (NameAndID)comboBoxSender.SelectedItem;
                    _keyChars = string.Empty;
                    labelAttachmentFilter.Text = string.Empty;
                    _singleProject = _filterProject.Name != _nofilter;
                    // Despite the name, true means neither builder nor dealer is filtered, so a
                    // typed-down project list can be restored from Tag rather than rebuilt from
                    // the grid.
                    bool noFilter = _filterBuilder.Name == _nofilter && _filterDealer.Name == _nofilter;
                    var noFilterWhenMultipleProjects = new NameAndID(_nofilter, id: -1);

                    // Re-populate this combo box with filtered values
                    if (_singleProject && _userInputTextToSearch)
                    {
                        PopulateComboBoxBasedOnFilters(comboBoxSender, noFilter, _filterProject);
                        _userInputTextToSearch = false;
                    }

                    // Return back to the original contents of comboboxes once back on 'No Filter'
                    if (!_singleProject)
                    {
                        ResetToOriginalList(comboBoxSender, noFilterWhenMultipleProjects);
                        _filterProject = noFilterWhenMultipleProjects;
                        ResetToOriginalList(listBoxBuilders, noFilterWhenMultipleProjects);
                        _filterBuilder = noFilterWhenMultipleProjects;
                        ResetToOriginalList(listBoxDealers, noFilterWhenMultipleProjects);
                        _filterDealer = noFilterWhenMultipleProjects;
                    }

                    SetComboBoxVisibility(_singleProject);

                    // The grid must be filtered before the sub-folder list is built, because that
                    // list reads visible rows. Setting its SelectedIndex there also fires the
                    // sub-folder handler.
                    GridUpdater(dataGridViewSelection, _filterDealer, _filterBuilder, _filterProject);
                    if (_singleProject)
                    {
                        //singleProject selected
                        PopulateSubFolderComboBoxUsingGridView();
                    }
                }
            }
        }

        /// <summary>
        /// Commits a builder or dealer choice in steps. First the grid is filtered by this choice
        /// alone, and the other combo is refilled from the visible rows, keeping its selection if
        /// it is still present. Then both filters are applied and the project list is rebuilt from
        /// what remains. Example: builder 7 limits the dealer list to dealers appearing in builder
        /// 7's rows.
        /// </summary>
        private void listBoxBuilderDealer_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_updateComboBoxOnSelectedIndexChanged)
            {
                ComboBox comboBoxSender = (ComboBox)sender;
                if ((NameAndID)comboBoxSender.SelectedItem != null)
                {
                    _keyChars = string.Empty;
                    labelAttachmentFilter.Text = string.Empty;
                    bool builderFilterIsChanging = comboBoxSender == listBoxBuilders;
                    var noFilter = new NameAndID(_nofilter, id: -1);
                    var otherComboBox = builderFilterIsChanging ? listBoxDealers : listBoxBuilders;

                    //One off potential optimization on the first selected index changes to not build out the data grid
                    if (builderFilterIsChanging)
                    {
                        _filterBuilder = (NameAndID)comboBoxSender.SelectedItem;
                        GridUpdater(dataGridViewSelection, noFilter, _filterBuilder, noFilter);
                    }
                    else
                    {
                        _filterDealer = (NameAndID)comboBoxSender.SelectedItem;
                        GridUpdater(dataGridViewSelection, _filterDealer, noFilter, noFilter);
                    }

                    //Update the other filter items to match options that exist with other filters
                    var updateSelectedOnThisFilter = builderFilterIsChanging ? _filterBuilder : _filterDealer;
                    var lookupOtherSelection = builderFilterIsChanging ? _filterDealer : _filterBuilder;
                    PopulateComboBoxUsingGridView(otherComboBox, lookupOtherSelection);

                    if (_userInputTextToSearch)
                    {
                        // If the other combo has no filter, the typed-down list returns to the
                        // full Tag list; otherwise it is rebuilt from the intermediate grid.
                        PopulateComboBoxBasedOnFilters(comboBoxSender, lookupOtherSelection.Name == _nofilter, updateSelectedOnThisFilter);
                        _userInputTextToSearch = false;
                    }

                    GridUpdater(dataGridViewSelection, _filterDealer, _filterBuilder, noFilter); // Go back to original

                    // Update the project list to match the selected other filter items
                    _filterProject = noFilter;
                    PopulateComboBoxUsingGridView(listBoxProjects, _filterProject);
                }
            }
        }

        /// <summary>
        /// Receives the selected string; the "available folders" entry shows all rows of the
        /// current project.
        /// </summary>
        private void listBoxSubFolders_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox comboBoxSender = (ComboBox)sender;
            GridUpdater(dataGridViewSelection, (string)comboBoxSender.SelectedItem, _filterProject);
        }

        #region Helpers

        /// <summary>
        /// A combo depends on the others when any selection it must respect is set. The projects
        /// combo respects builder and dealer; builders and dealers respect each other. Any other
        /// combo counts as dependent.
        /// </summary>
        private bool ComboBoxIsDependentOnOtherFilters(ComboBox bx)
        {
            bool bxIsDependent = true;
            if (bx == listBoxProjects)
            {
                bxIsDependent = _filterBuilder.Name != _nofilter || _filterDealer.Name != _nofilter;
            }
            else if (bx == listBoxBuilders)
            {
                bxIsDependent = _filterDealer.Name != _nofilter; // Don't need to check on project since it would always be 'No Filter' if builder was selected
            }
            else if (bx == listBoxDealers)
            {
                bxIsDependent = _filterBuilder.Name != _nofilter; // Don't need to check on project since it would always be 'No Filter' if dealer was selected
            }
            return bxIsDependent;
        }

        /// <summary>
        /// For a dependent combo, it briefly filters the grid by the other selections, reads the
        /// entries that remain, then restores the grid to all current filters. It returns the
        /// no-filter entry followed by those entries in sorted order. Otherwise it returns the Tag
        /// array, so UpdateControls must have run.
        /// </summary>
        private NameAndID[] GetFilterDependentList(ComboBox bx)
        {
            Dictionary<int, string> filters = new Dictionary<int, string>();

            bool bxIsDependent = ComboBoxIsDependentOnOtherFilters(bx);
            if (bxIsDependent)
            {
                SetGridToHoldFilteredList(bx);
                filters = GetListFromGridView(bx);
                GridUpdater(dataGridViewSelection, _filterDealer, _filterBuilder, _filterProject);
            }

            NameAndID[] bxFilteredList = new NameAndID[(bxIsDependent ? filters.Count() : ((NameAndID[])bx.Tag).Count()) + 1];
            if (bxIsDependent)
            {
                int idx = 1;
                bxFilteredList[0] = new NameAndID(_nofilter, id: -1);
                foreach (var item in filters.OrderBy(x => x.Value, AlphaNumericComparer)) // Display and add to original filter order
                {
                    bxFilteredList[idx] = new NameAndID(item.Value, item.Key);
                    idx++;
                }
            }
            else
            {
                bxFilteredList = (NameAndID[])bx.Tag;
            }

            return bxFilteredList;
        }

        /// <summary>
        /// The sub-folder selector and label sit at the same position as the builder selector and
        /// label, so the two swap in place. Dealers reappear only for a distributor location.
        /// </summary>
        private void SetComboBoxVisibility(bool singleProject)
        {
            if (singleProject)
            {
                listBoxSubFolders.Visible = labelSubFolders.Visible = true;
                listBoxDealers.Visible = listBoxBuilders.Visible = labelDealers.Visible = labelBuilders.Visible = false;
            }
            else
            {
                listBoxSubFolders.Visible = labelSubFolders.Visible = false;
                listBoxBuilders.Visible = labelBuilders.Visible = true;
                if (_orgIsDistributor)
                {
                    listBoxDealers.Visible = labelDealers.Visible = true;
                }
            }
        }

        /// <summary>
        /// Does nothing when Tag is null. IndexOf matches by reference, so a new NameAndID with the
        /// same name and ID is not found, and index 0 is selected instead.
        /// </summary>
        private void ResetToOriginalList(ComboBox bx, NameAndID itemToSelectAfterReset)
        {
            if (bx.Tag != null)
            {
                NameAndID[] original = (NameAndID[])bx.Tag;
                bx.Items.Clear();
                bx.Items.AddRange(original);
                int i = bx.Items.IndexOf(itemToSelectAfterReset); // Return back to the original option before the filtering steps
                _updateComboBoxOnSelectedIndexChanged = false;
                bx.SelectedIndex = (itemToSelectAfterReset.Name == _nofilter || i == -1) ? 0 : i;
                _updateComboBoxOnSelectedIndexChanged = true;
            }
        }

        /// <summary>
        /// Unlike ResetToOriginalList, it finds the previous choice by name and ID, so a different
        /// instance still matches. Example: filters {7:"B", 3:"A"} with previous (B, 7) give no
        /// filter, A, B and select index 2.
        /// </summary>
        private void PopulateComboBox(Dictionary<int, string> filters, ComboBox bx, NameAndID itemToSelectAfterPopulating)
        {
            bool previousSelectionStillExists = false;
            bx.Items.Clear();
            bx.Items.Add(new NameAndID(_nofilter, id: -1)); // Maintain the original top option
            int previousSelectedIdx = -1;
            foreach (var filter in filters.OrderBy(x => x.Value, AlphaNumericComparer))
            {
                bx.Items.Add(new NameAndID(filter.Value, filter.Key));

                if (itemToSelectAfterPopulating.Name == filter.Value && itemToSelectAfterPopulating.ID == filter.Key)
                {
                    previousSelectedIdx = (bx.Items.Count - 1);
                    previousSelectionStillExists = true;
                }
            }

            if (bx.Items.Count > 0)
            {
                _updateComboBoxOnSelectedIndexChanged = false;
                bx.SelectedIndex = previousSelectionStillExists ? previousSelectedIdx : 0;
                _updateComboBoxOnSelectedIndexChanged = true;
            }
        }

        /// <summary>
        /// Maps a filter combo to its grid column. Any other combo gives -1, which
        /// GetListFromGridView cannot use as a cell index.
        /// </summary>
        private int GetGridIndexOfComboBox(ComboBox bx)
        {
            int gridIdx = -1;
            if (bx == listBoxProjects)
            {
                gridIdx = 1;
            }
            else if (bx == listBoxBuilders)
            {
                gridIdx = 2;
            }
            else if (bx == listBoxDealers)
            {
                gridIdx = 3;
            }
            return gridIdx;
        }

        /// <summary>
        /// Collects ID-to-name pairs from visible rows only. A repeated ID keeps the last name
        /// read.
        /// </summary>
        private Dictionary<int, string> GetListFromGridView(ComboBox bx)
        {
            Dictionary<int, string> gridValues = new Dictionary<int, string>();
            int gridIdx = GetGridIndexOfComboBox(bx);
            foreach (DataGridViewRow row in dataGridViewSelection.Rows)
            {
                if (row.Visible)
                {
                    gridValues[((NameAndID)row.Cells[gridIdx].Value).ID] = ((NameAndID)row.Cells[gridIdx].Value).Name;
                }
            }
            return gridValues;
        }

        private void PopulateComboBoxUsingGridView(ComboBox bx, NameAndID itemToSelectAfterPopulating)
        {
            Dictionary<int, string> filterListTemp = GetListFromGridView(bx);
            PopulateComboBox(filterListTemp, bx, itemToSelectAfterPopulating);
        }

        /// <summary>
        /// Filters the grid by every selection except the combo's own, so that combo can be
        /// refilled with every entry still reachable. Callers must filter the grid again afterward.
        /// </summary>
        private void SetGridToHoldFilteredList(ComboBox bx)
        {
            NameAndID noFilter = new NameAndID(_nofilter, id: -1);
            if (bx == listBoxProjects)
            {
                GridUpdater(dataGridViewSelection, _filterDealer, _filterBuilder, noFilter);
            }
            else if (bx == listBoxBuilders)
            {
                GridUpdater(dataGridViewSelection, _filterDealer, noFilter, noFilter); // Ignore current builder selection
            }
            else if (bx == listBoxDealers)
            {
                GridUpdater(dataGridViewSelection, noFilter, _filterBuilder, noFilter); // Ignore current dealer selection
            }
        }

        /// <summary>
        /// The repopulated combo selects the given filter again if it still exists; otherwise it
        /// selects no filter.
        /// </summary>
        private void PopulateComboBoxBasedOnFilters(ComboBox bx, bool repopulateUsingFullList, NameAndID selectedFilterAfterRepopulating)
        {
            if (repopulateUsingFullList)
            {
                ResetToOriginalList(bx, selectedFilterAfterRepopulating);
            }
            else
            {
                // This sets the datagrid to an intermediate state that helps further refine the other combo box.
                SetGridToHoldFilteredList(bx);
                PopulateComboBoxUsingGridView(bx, selectedFilterAfterRepopulating);
            }
        }

        /// <summary>
        /// Lists the distinct sub-directories of the visible rows. The "available folders" entry is
        /// added only when there are at least two. Example: rows with "" and "../Specs" give
        /// available folders, "", "../Specs"; rows that are all "" give just "".
        /// </summary>
        private void PopulateSubFolderComboBoxUsingGridView()
        {
            var uniqueSubFolders = new Dictionary<string, string>();

            foreach (DataGridViewRow row in dataGridViewSelection.Rows)
            {
                if (row.Visible)
                {
                    uniqueSubFolders[row.Cells[5].Value.ToString()] = row.Cells[5].Value.ToString();
                }
            }

            listBoxSubFolders.Items.Clear();
            if (uniqueSubFolders.Count > 1)
            {
                listBoxSubFolders.Items.Add(Strings.Text(Strings.ID.BCC_FILE_OPEN_V5_FILTER_AVAILABLE_FOLDERS));
            }

            foreach (var uniqueSub in uniqueSubFolders)
            {
                listBoxSubFolders.Items.Add(uniqueSub.Key);
            }
            listBoxSubFolders.SelectedIndex = 0;
        }

        /// <summary>
        /// Marks Up and Down as input keys so that KeyDown receives them.
        /// </summary>
        private void listBox_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            ComboBox senderComboBox = sender as ComboBox;

            if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)
            {
                e.IsInputKey = true;
            }
        }

        /// <summary>
        /// The first Up or Down in an open dropdown clears the flag and selects the no-filter entry
        /// without filtering. Further arrow moves stay muted until the selection is committed.
        /// </summary>
        private void listBox_KeyDown(object sender, KeyEventArgs e)
        {
            ComboBox comboBoxSender = (ComboBox)sender;
            switch (e.KeyCode)
            {
                case Keys.Up:
                case Keys.Down:
                    if (comboBoxSender.DroppedDown && _updateComboBoxOnSelectedIndexChanged) // Purposely do not allow an up move on the first item until they click into it with the mouse to make a proper selection. This behavior highlights the chosen item.
                    {
                        _updateComboBoxOnSelectedIndexChanged = false;
                        NameAndID noFilter = (NameAndID)comboBoxSender.Items[0];
                        comboBoxSender.SelectedItem = noFilter;
                    }
                    break;

                case Keys.Return:
                    if (!_updateComboBoxOnSelectedIndexChanged)
                    {
                        _updateComboBoxOnSelectedIndexChanged = false;
                        if (comboBoxSender == listBoxProjects)
                        {
                            listBoxProjects_SelectedIndexChanged(comboBoxSender, e);
                        }
                        else // listBoxBuilders, listBoxDealers
                        {
                            listBoxBuilderDealer_SelectedIndexChanged(comboBoxSender, e);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Closing the dropdown sets the flag first, so the handler it calls applies the item left
        /// selected by the arrow keys.
        /// </summary>
        private void listBox_OnDropDownClosed(object sender, EventArgs e)
        {
            ComboBox comboBoxSender = (ComboBox)sender;
            if (!_updateComboBoxOnSelectedIndexChanged)
            {
                _updateComboBoxOnSelectedIndexChanged = true;
                if (comboBoxSender == listBoxProjects)
                {
                    listBoxProjects_SelectedIndexChanged(comboBoxSender, e);
                }
                else // listBoxBuilders, listBoxDealers
                {
                    listBoxBuilderDealer_SelectedIndexChanged(comboBoxSender, e);
                }
            }
        }

        #endregion

        /// <summary>
        /// Looks up the extension list by display key and rebuilds from the cached attachments
        /// without fetching, which resets every filter.
        /// </summary>
        private void fileType_SelectedIndexChanged(object sender, EventArgs e)
        {
            string selectedFileInfo = (string)((ComboBox)sender).SelectedItem;
            _selectedExtensionFilter = _fileTypeMap[selectedFileInfo];
            UpdateControls(_selectedLocation);
        }

        /// <summary>
        /// Recomputed on each opening, so the dropdown fits the longest file-type name.
        /// </summary>
        private void AdjustWidthComboBox_DropDown(object sender, EventArgs e)
        {
            ComboBox senderComboBox = (ComboBox)sender;
            senderComboBox.DropDownWidth = GetDynamicComboBoxDropdownWidth(senderComboBox);
        }

        /// <summary>
        /// Toggle event for hiding projects that are "inactive"
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkbxHideInactiveProjects_CheckedChanged(object sender, EventArgs e)
        {
            // Purposely avoid calling PrepopulatePropsAsync() to avoid unnecessarily refetching data
            if (_selectedLocation != null)
            {
                UpdateControls(_selectedLocation);
            }
        }

        #region Comparer Helper

        /// <summary>
        /// Return an object for comparison of two strings alphabetically and numerically using the current culture's rules
        /// </summary>
        /// <returns>IntelligentStringComparer</returns>
        private static IntelligentStringComparer AlphaNumericComparer
        {
            // A new comparer is created on each access. It compares with current-culture,
            // case-insensitive rules, and every sorted list in this dialog uses it.
            get { return new IntelligentStringComparer(StringComparison.CurrentCultureIgnoreCase); }
        }

        #endregion

        #endregion

        #region Windows Form Designer generated code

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

        #region Form Elements
        private ComboBox listBoxLocations;
        private ComboBox listBoxBuilders;
        private ComboBox listBoxProjects;
        private ComboBox listBoxDealers;
        private DataGridView dataGridViewSelection;
        private Label labelBuilders;
        private Label labelProjects;
        private Button buttonOpen;
        private Button buttonCancel;
        private Label labelDealers;
        private ComboBox listBoxSubFolders;
        private Label labelSubFolders;
        private DataGridViewTextBoxColumn ColumnAttachment;
        private DataGridViewTextBoxColumn columnProject;
        private DataGridViewTextBoxColumn columnBuilder;
        private DataGridViewTextBoxColumn ColumnDealer;
        private DataGridViewTextBoxColumn ColumnLastModified;
        private DataGridViewTextBoxColumn ColumnSubFolder;
        private Label labelAttachmentFilter;
        private ComboBox fileType;
        private Label label1;
        private CheckBox chkbxHideInactiveProjects;
        private Panel panel1;
        private ProgressBar progressBar1;

        #endregion

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle15 = new System.Windows.Forms.DataGridViewCellStyle();
            this.listBoxLocations = new System.Windows.Forms.ComboBox();
            this.listBoxBuilders = new System.Windows.Forms.ComboBox();
            this.listBoxProjects = new System.Windows.Forms.ComboBox();
            this.dataGridViewSelection = new System.Windows.Forms.DataGridView();
            this.ColumnAttachment = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnProject = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnBuilder = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnDealer = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnLastModified = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnSubFolder = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.labelBuilders = new System.Windows.Forms.Label();
            this.labelProjects = new System.Windows.Forms.Label();
            this.buttonOpen = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.listBoxDealers = new System.Windows.Forms.ComboBox();
            this.labelDealers = new System.Windows.Forms.Label();
            this.listBoxSubFolders = new System.Windows.Forms.ComboBox();
            this.labelSubFolders = new System.Windows.Forms.Label();
            this.labelAttachmentFilter = new System.Windows.Forms.Label();
            this.fileType = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.chkbxHideInactiveProjects = new System.Windows.Forms.CheckBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewSelection)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // checkBox_AutoDisplayDialog
            // 
            this.checkBox_AutoDisplayDialog.Enabled = false;
            this.checkBox_AutoDisplayDialog.Location = new System.Drawing.Point(167, 220);
            this.checkBox_AutoDisplayDialog.Visible = false;
            // 
            // okButton
            // 
            this.okButton.Enabled = false;
            this.okButton.Location = new System.Drawing.Point(457, 220);
            this.okButton.Visible = false;
            // 
            // cancelButton
            // 
            this.cancelButton.Enabled = false;
            this.cancelButton.Location = new System.Drawing.Point(551, 220);
            this.cancelButton.Visible = false;
            // 
            // listBoxLocations
            // 
            this.listBoxLocations.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.listBoxLocations.FormattingEnabled = true;
            this.listBoxLocations.Location = new System.Drawing.Point(30, 12);
            this.listBoxLocations.Name = "listBoxLocations";
            this.listBoxLocations.Size = new System.Drawing.Size(375, 21);
            this.listBoxLocations.TabIndex = 0;
            // 
            // listBoxBuilders
            // 
            this.listBoxBuilders.FormattingEnabled = true;
            this.listBoxBuilders.Location = new System.Drawing.Point(413, 69);
            this.listBoxBuilders.Name = "listBoxBuilders";
            this.listBoxBuilders.Size = new System.Drawing.Size(312, 21);
            this.listBoxBuilders.TabIndex = 1;
            // 
            // listBoxProjects
            // 
            this.listBoxProjects.FormattingEnabled = true;
            this.listBoxProjects.Location = new System.Drawing.Point(30, 69);
            this.listBoxProjects.Name = "listBoxProjects";
            this.listBoxProjects.Size = new System.Drawing.Size(375, 21);
            this.listBoxProjects.TabIndex = 2;
            // 
            // dataGridViewSelection
            // 
            this.dataGridViewSelection.AllowUserToAddRows = false;
            this.dataGridViewSelection.AllowUserToDeleteRows = false;
            this.dataGridViewSelection.AllowUserToResizeRows = false;
            this.dataGridViewSelection.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridViewSelection.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewSelection.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnAttachment,
            this.columnProject,
            this.columnBuilder,
            this.ColumnDealer,
            this.ColumnLastModified,
            this.ColumnSubFolder});
            this.dataGridViewSelection.Location = new System.Drawing.Point(30, 127);
            this.dataGridViewSelection.MultiSelect = false;
            this.dataGridViewSelection.Name = "dataGridViewSelection";
            this.dataGridViewSelection.ReadOnly = true;
            this.dataGridViewSelection.RowHeadersVisible = false;
            this.dataGridViewSelection.Size = new System.Drawing.Size(1033, 418);
            this.dataGridViewSelection.TabIndex = 3;
            // 
            // ColumnAttachment
            // 
            this.ColumnAttachment.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColumnAttachment.HeaderText = "Attachment";
            this.ColumnAttachment.Name = "ColumnAttachment";
            this.ColumnAttachment.ReadOnly = true;
            // 
            // columnProject
            // 
            this.columnProject.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.columnProject.HeaderText = "Projects";
            this.columnProject.Name = "columnProject";
            this.columnProject.ReadOnly = true;
            // 
            // columnBuilder
            // 
            this.columnBuilder.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.columnBuilder.HeaderText = "Builder";
            this.columnBuilder.Name = "columnBuilder";
            this.columnBuilder.ReadOnly = true;
            // 
            // ColumnDealer
            // 
            this.ColumnDealer.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColumnDealer.HeaderText = "Dealer";
            this.ColumnDealer.Name = "ColumnDealer";
            this.ColumnDealer.ReadOnly = true;
            // 
            // ColumnLastModified
            // 
            this.ColumnLastModified.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle15.Format = "MM/dd/yy h:mm tt";
            this.ColumnLastModified.DefaultCellStyle = dataGridViewCellStyle15;
            this.ColumnLastModified.HeaderText = "Last Modified";
            this.ColumnLastModified.Name = "ColumnLastModified";
            this.ColumnLastModified.ReadOnly = true;
            // 
            // ColumnSubFolder
            // 
            this.ColumnSubFolder.HeaderText = "SubFolder";
            this.ColumnSubFolder.Name = "ColumnSubFolder";
            this.ColumnSubFolder.ReadOnly = true;
            this.ColumnSubFolder.Visible = false;
            // 
            // labelBuilders
            // 
            this.labelBuilders.AutoSize = true;
            this.labelBuilders.Location = new System.Drawing.Point(410, 52);
            this.labelBuilders.Name = "labelBuilders";
            this.labelBuilders.Size = new System.Drawing.Size(64, 13);
            this.labelBuilders.TabIndex = 4;
            this.labelBuilders.Text = "Builder Filter";
            // 
            // labelProjects
            // 
            this.labelProjects.AutoSize = true;
            this.labelProjects.Location = new System.Drawing.Point(27, 52);
            this.labelProjects.Name = "labelProjects";
            this.labelProjects.Size = new System.Drawing.Size(65, 13);
            this.labelProjects.TabIndex = 5;
            this.labelProjects.Text = "Project Filter";
            // 
            // buttonOpen
            // 
            this.buttonOpen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOpen.Location = new System.Drawing.Point(988, 563);
            this.buttonOpen.Name = "buttonOpen";
            this.buttonOpen.Size = new System.Drawing.Size(75, 23);
            this.buttonOpen.TabIndex = 6;
            this.buttonOpen.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.Location = new System.Drawing.Point(886, 563);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 7;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // listBoxDealers
            // 
            this.listBoxDealers.FormattingEnabled = true;
            this.listBoxDealers.Location = new System.Drawing.Point(746, 69);
            this.listBoxDealers.Name = "listBoxDealers";
            this.listBoxDealers.Size = new System.Drawing.Size(304, 21);
            this.listBoxDealers.TabIndex = 9;
            // 
            // labelDealers
            // 
            this.labelDealers.AutoSize = true;
            this.labelDealers.Location = new System.Drawing.Point(743, 51);
            this.labelDealers.Name = "labelDealers";
            this.labelDealers.Size = new System.Drawing.Size(63, 13);
            this.labelDealers.TabIndex = 10;
            this.labelDealers.Text = "Dealer Filter";
            // 
            // listBoxSubFolders
            // 
            this.listBoxSubFolders.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.listBoxSubFolders.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.listBoxSubFolders.FormattingEnabled = true;
            this.listBoxSubFolders.Location = new System.Drawing.Point(413, 69);
            this.listBoxSubFolders.Name = "listBoxSubFolders";
            this.listBoxSubFolders.Size = new System.Drawing.Size(637, 21);
            this.listBoxSubFolders.TabIndex = 11;
            // 
            // labelSubFolders
            // 
            this.labelSubFolders.AutoSize = true;
            this.labelSubFolders.Location = new System.Drawing.Point(410, 51);
            this.labelSubFolders.Name = "labelSubFolders";
            this.labelSubFolders.Size = new System.Drawing.Size(83, 13);
            this.labelSubFolders.TabIndex = 12;
            this.labelSubFolders.Text = "Sub-Folder Filter";
            // 
            // labelAttachmentFilter
            // 
            this.labelAttachmentFilter.AutoSize = true;
            this.labelAttachmentFilter.Location = new System.Drawing.Point(30, 102);
            this.labelAttachmentFilter.Name = "labelAttachmentFilter";
            this.labelAttachmentFilter.Size = new System.Drawing.Size(105, 13);
            this.labelAttachmentFilter.TabIndex = 13;
            this.labelAttachmentFilter.Text = "labelAttachmentFilter";
            // 
            // fileType
            // 
            this.fileType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.fileType.FormattingEnabled = true;
            this.fileType.Location = new System.Drawing.Point(648, 563);
            this.fileType.Name = "fileType";
            this.fileType.Size = new System.Drawing.Size(195, 21);
            this.fileType.TabIndex = 14;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(595, 568);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(50, 13);
            this.label1.TabIndex = 15;
            this.label1.Text = "File Type";
            // 
            // chkbxHideInactiveProjects
            // 
            this.chkbxHideInactiveProjects.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkbxHideInactiveProjects.AutoSize = true;
            this.chkbxHideInactiveProjects.Location = new System.Drawing.Point(33, 563);
            this.chkbxHideInactiveProjects.Name = "chkbxHideInactiveProjects";
            this.chkbxHideInactiveProjects.Size = new System.Drawing.Size(130, 17);
            this.chkbxHideInactiveProjects.TabIndex = 16;
            this.chkbxHideInactiveProjects.Text = "Hide Inactive Projects";
            this.chkbxHideInactiveProjects.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.panel1.Controls.Add(this.progressBar1);
            this.panel1.Location = new System.Drawing.Point(277, 310);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(589, 48);
            this.panel1.TabIndex = 19;
            // 
            // progressBar1
            // 
            this.progressBar1.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.progressBar1.Location = new System.Drawing.Point(14, 13);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(561, 23);
            this.progressBar1.TabIndex = 17;
            // 
            // BCCFileOpenV5
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1087, 598);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.chkbxHideInactiveProjects);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.fileType);
            this.Controls.Add(this.labelAttachmentFilter);
            this.Controls.Add(this.labelSubFolders);
            this.Controls.Add(this.listBoxSubFolders);
            this.Controls.Add(this.labelDealers);
            this.Controls.Add(this.listBoxDealers);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOpen);
            this.Controls.Add(this.labelProjects);
            this.Controls.Add(this.labelBuilders);
            this.Controls.Add(this.dataGridViewSelection);
            this.Controls.Add(this.listBoxProjects);
            this.Controls.Add(this.listBoxBuilders);
            this.Controls.Add(this.listBoxLocations);
            this.MinimumSize = new System.Drawing.Size(1103, 616);
            this.Name = "BCCFileOpenV5";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Controls.SetChildIndex(this.okButton, 0);
            this.Controls.SetChildIndex(this.cancelButton, 0);
            this.Controls.SetChildIndex(this.checkBox_AutoDisplayDialog, 0);
            this.Controls.SetChildIndex(this.listBoxLocations, 0);
            this.Controls.SetChildIndex(this.listBoxBuilders, 0);
            this.Controls.SetChildIndex(this.listBoxProjects, 0);
            this.Controls.SetChildIndex(this.dataGridViewSelection, 0);
            this.Controls.SetChildIndex(this.labelBuilders, 0);
            this.Controls.SetChildIndex(this.labelProjects, 0);
            this.Controls.SetChildIndex(this.buttonOpen, 0);
            this.Controls.SetChildIndex(this.buttonCancel, 0);
            this.Controls.SetChildIndex(this.listBoxDealers, 0);
            this.Controls.SetChildIndex(this.labelDealers, 0);
            this.Controls.SetChildIndex(this.listBoxSubFolders, 0);
            this.Controls.SetChildIndex(this.labelSubFolders, 0);
            this.Controls.SetChildIndex(this.labelAttachmentFilter, 0);
            this.Controls.SetChildIndex(this.fileType, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.chkbxHideInactiveProjects, 0);
            this.Controls.SetChildIndex(this.panel1, 0);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewSelection)).EndInit();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
