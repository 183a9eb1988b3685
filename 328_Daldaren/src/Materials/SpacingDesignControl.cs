/*
 * A WinForms user control for picking a material, a ply count and an on-center spacing from design
 * results, starting from a SpacingDesignSelection and handing back a new one through GetSelection.
 * The constructor copies the selection into fields and maps its spacings onto five slots: four
 * fixed ones and a custom slot at index 4. OnLoad then puts one PlyStateListControl on each
 * spacing tab, and SetFilteredMaterials fills those lists with items whose per-ply statuses come
 * from IDesignStatusResults. A single click records a "clicked" material, ply and spacing index.
 * Select Material or a double click promotes that to the "selected" triple and raises
 * SelectedMaterialChanged. The ply and spacing check boxes and the custom text box change which
 * plies are listed and which spacings are reported.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Daldaren.Shared;
using Daldaren.Security;
using Daldaren.Utilities;
using Lormenix.Design;

namespace Daldaren.Materials
{
    public class SpacingDesignControl : UserControl, IChildDesignSelectionControl
    {
        #region | Constants |

        /// <summary>
        /// Slot of the custom spacing in _spacingValues. Slots 0 to 3 hold the fixed spacings, and
        /// loops that match fixed spacings stop before this index.
        /// </summary>
        private const byte CustomIndex = 4;
        #endregion
        #region | Fields |

        /// <summary>
        /// Five spacings in internal distance units, in the same order as the tab pages, spacing
        /// check boxes and status labels. The custom slot holds 0 until the constructor or the
        /// custom text box sets it, and 0 means no custom spacing.
        /// </summary>
        private float[] _spacingValues;
        public float[] SpacingValues
        {
            get { return _spacingValues; }
        }

        private MaterialApplicationCategory _appCat;

        private ConsiderList _considerList;
        private InventoryMaterials _originalConsideredMaterials;

        /// <summary>
        /// Selected triple: the material, its ply and the spacing index that GetSelection reports;
        /// a ply of 0 or 1 both mean single ply.
        /// </summary>
        private InventoryMaterial _materialSelected;
        private byte _plySelected;
        private byte _spacingSelected;
        /// <summary>
        /// Bit set of plies whose statuses are listed; the ply check boxes rebuild it.
        /// </summary>
        private PlyFlag _selectedPlies;
        /// <summary>
        /// Spacing indices whose boxes are checked; only the constructor can put the custom index
        /// here.
        /// </summary>
        private byte[] _selectedSpacingIndices;

        /// <summary>
        /// Working collections edited by this control; flatMaterials holds the materials currently
        /// marked flat.
        /// </summary>
        private InventoryMaterials consideredMaterials;
        private InventoryMaterials flatMaterials;

        private IDesignStatusResults results;

        /// <summary>
        /// Clicked triple; "nothing clicked" is a null material, ply 0 and spacing byte.MaxValue.
        /// </summary>
        private InventoryMaterial _materialClicked;
        private byte _plyClicked;
        private byte _spacingClicked;

        private EventHandler _selectedMaterialChangedEvent;
        private EventHandler<MemberReportEventArgs> _showMemberReportEvent;

        private MaterialSelectionFilterBase _materialSelectionFilter;

        private SpacingDesignSelection _selection;
        private bool _showFlatBox;
        /// <summary>
        /// When true, Select Material is enabled only for clicks on the _spacingOriginal tab.
        /// </summary>
        private bool _freezeSpacing;
        private byte _spacingOriginal;
        /// <summary>
        /// Created in OnLoad with one list per tab, so a list's array index equals its spacing
        /// index; null before OnLoad.
        /// </summary>
        private PlyStateListControl[] _plyStateListControls;
        private Daldaren.Shared.Units _units;
        #endregion
        #region | Designer Fields |

        private System.ComponentModel.IContainer components;
        private Button _buttonShowReport;
        private Button _buttonSelectMaterial;
        private GroupBox _groupBoxModifiers;
        private Label _labelCustom;
        private TabPage _tabSpacing0;
        private TabPage _tabSpacing1;
        private TabPage _tabSpacing2;
        private TabPage _tabSpacing3;
        private TabPage _tabSpacing4;
        private CheckBox _checkBoxOverrideDesign;
        private TextBox _textBoxCustomOC;
        private CheckBox _checkBoxSpacing3;
        private CheckBox _checkBoxSpacing2;
        private CheckBox _checkBoxSpacing1;
        private CheckBox _checkBoxSpacing0;
        private CheckBox _checkBoxFivePly;
        private CheckBox _checkBoxFourPly;
        private CheckBox _checkBoxThreePly;
        private CheckBox _checkBoxTwoPly;
        private CheckBox _checkBoxOnePly;
        private TabControl _tabControlMaterials;
        private ImageList _imageListMaterialSelector;
        private Label _labelStatus0;
        private Label _labelStatus1;
        private Label _labelStatus2;
        private Label _labelStatus3;
        private Label _labelStatus4;
        #endregion
        #region | Properties |
        public MaterialApplicationCategory AppCat
        {
            get { return _appCat; }
        }
        public ConsiderList SelectedConsiderList
        {
            get { return _considerList; }
        }
        public InventoryMaterials OriginalConsideredMaterials
        {
            get { return _originalConsideredMaterials; }
        }

        public IInventoryMaterial SelectedMaterial
        {
            get { return _materialSelected; }
        }
        /// <summary>
        /// Builds the name from the tab caption of the selected spacing and omits the ply for ply 0
        /// or 1. For example, ply 2 of material "A" on a tab captioned 16" O.C. gives "2 PLY A @
        /// 16" O.C.".
        /// </summary>
        public string SelectedMaterialDisplayName
        {
            get
            {
                if (_materialSelected == null) return "";
                string spacing = _tabControlMaterials.TabPages[_spacingSelected].Text;
                return _plySelected < 2 ? _materialSelected.Name + " @ " + spacing
                                        : _plySelected.ToString() + " PLY " + _materialSelected.Name + " @ " + spacing;
            }
        }
        public bool SelectedIsFlat
        {
            get { return _materialSelected != null && flatMaterials != null && flatMaterials.Contains(_materialSelected.ID); }
        }
        public byte SelectedPly
        {
            get { return _plySelected; }
        }
        public byte SelectedSpacing
        {
            get { return _spacingSelected; }
        }
        public PlyFlag SelectedPlies
        {
            get { return _selectedPlies; }
        }
        /// <summary>
        /// Maps the checked indices to spacing values, then lets the text box decide on the custom
        /// value: it is removed when the box is empty and added when it is not. This holds even
        /// though the spacing check boxes never record index 4.
        /// </summary>
        public float[] SelectedSpacingValues
        {
            get
            {
                List<float> spacings = new List<float>();
                foreach (byte index in _selectedSpacingIndices)
                    spacings.Add(_spacingValues[index]);
                if (string.IsNullOrEmpty(_textBoxCustomOC.Text))
                {
                    if (spacings.Contains(_spacingValues[CustomIndex])) spacings.Remove(_spacingValues[CustomIndex]);
                }
                else
                {
                    if (!spacings.Contains(_spacingValues[CustomIndex])) spacings.Add(_spacingValues[CustomIndex]);
                }
                return spacings.ToArray();
            }
        }

        public IInventoryMaterial ClickedMaterial
        {
            get { return _materialClicked; }
        }
        public byte ClickedPly
        {
            get { return _plyClicked; }
        }
        public byte ClickedSpacing
        {
            get { return _spacingClicked; }
        }

        public EventHandler SelectedMaterialChanged
        {
            get { return _selectedMaterialChangedEvent; }
            set { _selectedMaterialChangedEvent = value; }
        }
        public EventHandler<MemberReportEventArgs> ShowMemberReport
        {
            get { return _showMemberReportEvent; }
            set { _showMemberReportEvent = value; }
        }
        public MaterialSelectionFilterBase MaterialSelectionFilter
        {
            get { return _materialSelectionFilter; }
        }
        public bool OverrideDesign
        {
            get { return _checkBoxOverrideDesign.Checked; }
        }
        #endregion
        #region | Constructors |

        /// <summary>
        /// Picks the four fixed spacings by configuration: 450/600/750/900 mm for CIS,
        /// 300/400/450/480 mm for BC when IsMiveLor is set, and 12/16/19.2/24 inches otherwise. The
        /// custom slot starts at 0, and InitializeComponent runs last so the designer controls
        /// exist for the other constructors.
        /// </summary>
        public SpacingDesignControl()
        {
            _units = Daldaren.Shared.UnitsFactory.DefaultInstance;
            if (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.CIS))
            {
                _spacingValues = new float[] {
                    _units.DistanceToInternal(450, Daldaren.Shared.Units.LengthUnits.MM), 
                    _units.DistanceToInternal(600, Daldaren.Shared.Units.LengthUnits.MM), 
                    _units.DistanceToInternal(750, Daldaren.Shared.Units.LengthUnits.MM), 
                    _units.DistanceToInternal(900, Daldaren.Shared.Units.LengthUnits.MM), 
                    0.0f };
            }
            else if (SecurityChecker.IsMiveLor && ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.BC))
            {
                _spacingValues = new float[]
                {
                    _units.DistanceToInternal(300, Daldaren.Shared.Units.LengthUnits.MM),
                    _units.DistanceToInternal(400, Daldaren.Shared.Units.LengthUnits.MM),
                    _units.DistanceToInternal(450, Daldaren.Shared.Units.LengthUnits.MM),
                    _units.DistanceToInternal(480, Daldaren.Shared.Units.LengthUnits.MM),
                    0.0f
                };
            }
            else
            {
                _spacingValues = new float[] {
                    _units.DistanceToInternal(12, Daldaren.Shared.Units.LengthUnits.Inches),
                    _units.DistanceToInternal(16, Daldaren.Shared.Units.LengthUnits.Inches),
                    _units.DistanceToInternal(19.2f, Daldaren.Shared.Units.LengthUnits.Inches),
                    _units.DistanceToInternal(24, Daldaren.Shared.Units.LengthUnits.Inches),
                    0.0f };
            }
            InitializeComponent();
        }

        /// <summary>
        /// Same as the four-argument constructor, then stores a filter that SetFilteredMaterials
        /// consults for each material.
        /// </summary>
        public SpacingDesignControl(SpacingDesignSelection selection, bool showFlatBox,
            bool freezeSpacing, IDesignStatusResults results, MaterialSelectionFilterBase materialSelectionFilter)
            : this(selection, showFlatBox, freezeSpacing, results)
        {
            _materialSelectionFilter = materialSelectionFilter;
        }

        /// <summary>
        /// Chains to the default constructor first, so the spacing array and controls exist before
        /// the selection is mapped onto them.
        /// </summary>
        public SpacingDesignControl(SpacingDesignSelection selection, bool showFlatBox, bool freezeSpacing, IDesignStatusResults results)
            : this()
        {
            this._selection = selection;
            this._showFlatBox = showFlatBox;
            this._freezeSpacing = freezeSpacing;

            _appCat = _selection.AppCat;

            _considerList = _selection.SelectedInventoryConsiderList;

            _materialSelected = _selection.Material;
            _plySelected = _selection.SelectedPly;

            // Builds new collections from arrays of the selection's lists, so adds and removes
            // here act on this control's collections.
            consideredMaterials = new InventoryMaterials(_selection.ConsideredMaterials.ToArray());
            flatMaterials = new InventoryMaterials(_selection.FlatMaterials.ToArray());
            
            // Keeps the flat set consistent with the selection's flat flag for the selected
            // material.
            if (_selection.SelectedIsFlat && !flatMaterials.Contains(_materialSelected.ID))
                flatMaterials.Add(_materialSelected);

            this.results = results;

            // Ensures the selected ply is always among the listed plies; ply 0 is treated as one
            // ply.
            _selectedPlies = _selection.SelectedPlies;
            // we need to check plies as well.
            switch (_plySelected)
            {
                case 0:
                case 1:
                    _selectedPlies |= PlyFlag.One;
                    break;
                case 2:
                    _selectedPlies |= PlyFlag.Two;
                    break;
                case 3:
                    _selectedPlies |= PlyFlag.Three;
                    break;
                case 4:
                    _selectedPlies |= PlyFlag.Four;
                    break;
                case 5:
                    _selectedPlies |= PlyFlag.Five;
                    break;
            }

            // we need to check spacings as well.
            List<float> checkedSpacings = new List<float>();
            // Merges the selected spacing into the checked spacings, then matches each one to a
            // fixed slot within Units.ToleranceDistance. Example with the inch set: checked 16"
            // and 20" give index 1 for 16", and index 4 with the custom slot set to 20". Only the
            // first unmatched spacing takes the custom slot; later unmatched ones are dropped.
            checkedSpacings.AddRange(_selection.SelectedSpacings);
            float selectedSpacing = _selection.SelectedSpacing;
            if (!checkedSpacings.Contains(selectedSpacing))
                checkedSpacings.Add(selectedSpacing);
            List<byte> selectedIndices = new List<byte>();
            foreach (float checkedSpacing in checkedSpacings)
            {
                // spacing is not custom
                bool found = false;
                for (byte i = 0; i < CustomIndex; i++) 
                {
                    if (Math.Abs(_spacingValues[i] - checkedSpacing) < Units.ToleranceDistance) {
                        if (!selectedIndices.Contains(i))
                            selectedIndices.Add(i);
                        found = true;
                        break;
                    }
                }
                // spacing is custom
                if (!found && !selectedIndices.Contains(CustomIndex))
                {
                    selectedIndices.Add(CustomIndex);
                    _spacingValues[CustomIndex] = checkedSpacing;
                }
            }
            _selectedSpacingIndices = selectedIndices.ToArray();
            
            // byte.MaxValue marks "not found". This search also covers the custom slot just filled
            // above.
            _spacingSelected = byte.MaxValue;
            for (byte i = 0; i < _spacingValues.Length; i++)
            {
                if (Math.Abs(_spacingValues[i] - selectedSpacing) < Units.ToleranceDistance)
                {
                    _spacingSelected = i;
                    break;
                }
            }
            // An unmatched selected spacing overwrites the custom slot, even if a checked spacing
            // had put a value there.
            if (_spacingSelected == byte.MaxValue)
            {
                _spacingValues[CustomIndex] = selectedSpacing;
                _spacingSelected = CustomIndex;
            }
            // Baseline for the _freezeSpacing check in ShowClickedState.
            _spacingOriginal = _spacingSelected;

            // Original considered materials, with the selected material added if it was missing.
            _originalConsideredMaterials = new InventoryMaterials(selection.ConsideredMaterials.ToArray());
            if (_materialSelected != null && !_originalConsideredMaterials.Contains(_materialSelected.ID))
                _originalConsideredMaterials.Add(_materialSelected);

            SuspendLayout();
            
            // Setting Checked here already fires OnOverrideDesignCheckedChanged, which is wired in
            // InitializeComponent. That handler tolerates the still-null list array.
            _checkBoxOverrideDesign.Checked = _selection.OverrideDesign;

            // Replaces the designer's inch captions with the actual spacings in the current
            // display units.
            _tabSpacing0.Text = _checkBoxSpacing0.Text = MakeSpacingDisplayString(_spacingValues[0], true);
            _tabSpacing1.Text = _checkBoxSpacing1.Text = MakeSpacingDisplayString(_spacingValues[1], true);
            _tabSpacing2.Text = _checkBoxSpacing2.Text = MakeSpacingDisplayString(_spacingValues[2], true);
            _tabSpacing3.Text = _checkBoxSpacing3.Text = MakeSpacingDisplayString(_spacingValues[3], true);
            // A positive custom spacing is shown in the text box without " O.C." and on the tab
            // with it; otherwise the tab gets its placeholder caption.
            if (_spacingValues[4] > 0)
            {
                _textBoxCustomOC.Text = MakeSpacingDisplayString(_spacingValues[4], false);
                _tabSpacing4.Text = MakeSpacingDisplayString(_spacingValues[4], true);
            }
            else
            {
                _textBoxCustomOC.Text = "";
                _tabSpacing4.Text = "Custom O.C.";
            }

            // Check states are set before the handlers are attached, so this initial state does
            // not run OnSelectedPlyChanged while _plyStateListControls is still null.
            _checkBoxOnePly.Checked = (_selectedPlies & PlyFlag.One) == PlyFlag.One;
            _checkBoxTwoPly.Checked = (_selectedPlies & PlyFlag.Two) == PlyFlag.Two;
            _checkBoxThreePly.Checked = (_selectedPlies & PlyFlag.Three) == PlyFlag.Three;
            _checkBoxFourPly.Checked = (_selectedPlies & PlyFlag.Four) == PlyFlag.Four;
            _checkBoxFivePly.Checked = (_selectedPlies & PlyFlag.Five) == PlyFlag.Five;

            _checkBoxOnePly.CheckedChanged += OnSelectedPlyChanged;
            _checkBoxTwoPly.CheckedChanged += OnSelectedPlyChanged;
            _checkBoxThreePly.CheckedChanged += OnSelectedPlyChanged;
            _checkBoxFourPly.CheckedChanged += OnSelectedPlyChanged;
            _checkBoxFivePly.CheckedChanged += OnSelectedPlyChanged;

            // The custom spacing has no check box; its inclusion follows the text box (see
            // SelectedSpacingValues).
            _checkBoxSpacing0.Checked = ContainsSpacing(0);
            _checkBoxSpacing1.Checked = ContainsSpacing(1);
            _checkBoxSpacing2.Checked = ContainsSpacing(2);
            _checkBoxSpacing3.Checked = ContainsSpacing(3);
            _checkBoxSpacing0.CheckedChanged += OnSelectedSpacingChanged;
            _checkBoxSpacing1.CheckedChanged += OnSelectedSpacingChanged;
            _checkBoxSpacing2.CheckedChanged += OnSelectedSpacingChanged;
            _checkBoxSpacing3.CheckedChanged += OnSelectedSpacingChanged;

            // Opens the tab of the selected spacing.
            _tabControlMaterials.SelectedIndex = _spacingSelected;

            CheckReportControls();

            ResumeLayout();
        }
        #endregion
        #region | Methods |

        /// <summary>
        /// Converts an internal distance to the display unit and formats it. Example: 19.2 inches
        /// under an imperial unit set gives 19.2", plus " O.C." when appendOC is true; 600 mm under
        /// Metric1 gives "600 mm", and " O.C." is never appended for metric.
        /// </summary>
        private string MakeSpacingDisplayString(float spacing, bool appendOC)
        {
            string formatString;
            Units.LengthUnits lengthUnits;
            bool requireOC;
            GetSpacingDisplayStringFormattingParameters(out formatString, out lengthUnits, out requireOC);

            string displayString = string.Format(formatString, _units.InternalToDistance(spacing, lengthUnits));
            if (appendOC && requireOC) displayString += " O.C.";                
            return displayString;
        }

        /// <summary>
        /// A bare number is read in the display unit, so "16" under an imperial set means 16
        /// inches. Text with units goes to DisplayStringToInternal instead. Returns null for empty
        /// or unparseable text.
        /// </summary>
        private float? ParseSpacingDisplayString(string displayString)
        {
            if (string.IsNullOrEmpty(displayString)) return null;
            
            float number;
            if (float.TryParse(displayString, out number))
            {
                string formatString;
                Units.LengthUnits lengthUnits;
                bool requireOC;
                GetSpacingDisplayStringFormattingParameters(out formatString, out lengthUnits, out requireOC);
                return _units.DistanceToInternal(number, lengthUnits); 
            }

            bool wasParseSuccessful = false;
            float spacing = _units.DisplayStringToInternal(displayString, Units.Type.Distance, out wasParseSuccessful);
            return wasParseSuccessful ? spacing : (float?)null;
        }

        /// <summary>
        /// Shared by formatting and parsing so both use the same unit; any unit set not listed
        /// falls back to inches with " O.C.".
        /// </summary>
        private void GetSpacingDisplayStringFormattingParameters(out string formatString, out Units.LengthUnits lengthUnits, out bool requireOC)
        {
            switch (_units.DisplayUnits)
            {
                case Units.UnitSet.Imperial_Output:
                case Units.UnitSet.Imperial2_Output:
                case Units.UnitSet.Imperial3_Output:
                case Units.UnitSet.Imperial4_Output:
                    formatString = "{0:0.#}\"";
                    lengthUnits = Daldaren.Shared.Units.LengthUnits.Inches;
                    requireOC = true;
                    return;
                case Units.UnitSet.Metric1_Output:
                    formatString = "{0:f0} mm";
                    lengthUnits = Daldaren.Shared.Units.LengthUnits.MM;
                    requireOC = false;
                    return;
                case Units.UnitSet.Metric2_Output:
                case Units.UnitSet.Metric3_Output:
                case Units.UnitSet.MetricUK_Output:
                    formatString = "{0:0.#} cm";
                    lengthUnits = Daldaren.Shared.Units.LengthUnits.CM;
                    requireOC = false;
                    return;
                default:
                    formatString = "{0:0.#}\"";
                    lengthUnits = Daldaren.Shared.Units.LengthUnits.Inches;
                    requireOC = true;
                    return;
            }
        }

        /// <summary>
        /// Creates and wires the five lists after the control loads. SetFilteredMaterials,
        /// ShowClickedState and the custom-spacing handlers depend on them.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            _tabControlMaterials.SuspendLayout();

            TabPage[] spacingTabs = new TabPage[] { _tabSpacing0, _tabSpacing1, _tabSpacing2, _tabSpacing3, _tabSpacing4 };
            _plyStateListControls = new PlyStateListControl[] { new PlyStateListControl(),
                                                                new PlyStateListControl(),
                                                                new PlyStateListControl(),
                                                                new PlyStateListControl(),
                                                                new PlyStateListControl() };
            for (byte i = 0; i < _plyStateListControls.Length; i++)
            {
                PlyStateListControl plyStateListControl = _plyStateListControls[i];

                spacingTabs[i].Controls.Add(plyStateListControl);

                plyStateListControl.Dock = DockStyle.Fill;
                plyStateListControl.Name = "plyStateList" + i.ToString();
                plyStateListControl.TabIndex = i;
                // Each list receives its spacing index i, the show-flat option and the current
                // override state.
                plyStateListControl.InitializeControl(_showFlatBox, _checkBoxOverrideDesign.Checked, i);
                plyStateListControl.ShowReportEvent += OnShowReport;
                plyStateListControl.ShowSummaryEvent += OnShowSummary;
                plyStateListControl.SingleClickEvent += OnSingleClick;
                plyStateListControl.DoubleClickEvent += OnDoubleClick;
                plyStateListControl.FlatClickEvent += OnFlatClick;
            }
            // The custom tab's list stays disabled until a custom spacing has been entered.
            _plyStateListControls[4].Enabled = _textBoxCustomOC.Text.Length > 0;

            _tabControlMaterials.ResumeLayout();
        }
        /// <summary>
        /// Linear search of the checked spacing indices.
        /// </summary>
        private bool ContainsSpacing(byte index)
        {
            for (byte i = 0; i < _selectedSpacingIndices.Length; i++)
                if (_selectedSpacingIndices[i] == index)
                    return true;
            return false;
        }

        /// <summary>
        /// Takes the status of the clicked triple if one is complete, otherwise the status of the
        /// selected one. The report button is enabled when that status is not Undesigned or when
        /// Override Design is checked.
        /// </summary>
        private void CheckReportControls()
        {
            MaterialDesignStatus status = MaterialDesignStatus.Undesigned;
            if (_materialClicked != null && _plyClicked > 0 && _spacingClicked != byte.MaxValue)
            {
                bool flat = flatMaterials.Contains(_materialClicked.ID);
                Guid materialID = _materialClicked.ID;
                status = results.GetProductDesignStatus(materialID, flat, _plyClicked, _spacingValues[_spacingClicked], Daldaren.Shared.UnitsFactory.DefaultInstance.UnitDistance);
            }
            else if (_materialSelected != null && _plySelected > 0)
            {
                bool flat = flatMaterials.Contains(_materialSelected.ID);
                Guid materialID = _materialSelected.ID;
                status = results.GetProductDesignStatus(materialID, flat, _plySelected, _spacingValues[_spacingSelected], Daldaren.Shared.UnitsFactory.DefaultInstance.UnitDistance);
            }

            bool showReportEnabled = _checkBoxOverrideDesign.Checked || status != MaterialDesignStatus.Undesigned;
            _buttonShowReport.Enabled = showReportEnabled;
        }

        /// <summary>
        /// Replaces the considered materials and keeps only flat marks for materials still
        /// considered or currently selected. It then rebuilds every list at that list's spacing:
        /// the selected material goes first if the new set lacks it, so it stays visible; the
        /// others appear only when no filter is set or the filter shows them. Needs OnLoad to have
        /// run.
        /// </summary>
        public void SetFilteredMaterials(ConsiderList considerList, InventoryMaterials materials)
        {
            _considerList = considerList;

            consideredMaterials = new InventoryMaterials(materials);
            InventoryMaterials newFlats = new InventoryMaterials();
            foreach (InventoryMaterial material in flatMaterials)
            {
                if (consideredMaterials.Contains(material.ID) || (_materialSelected != null && _materialSelected.ID == material.ID))
                    newFlats.Add(material);
            }
            flatMaterials = newFlats;

            foreach (PlyStateListControl plyStateListControl in _plyStateListControls)
            {
                float spacing = _spacingValues[plyStateListControl.Spacing];
                List<PlyStateListItem> items = new List<PlyStateListItem>();
            
                if (_materialSelected != null && !materials.Contains(_materialSelected.ID))
                    items.Add(CreateListItem(_materialSelected, SelectedIsFlat, _materialSelected.ID, spacing));
                
                foreach (InventoryMaterial material in materials)
                {
                    if (_materialSelectionFilter == null ||
                        _materialSelectionFilter.IsMaterialVisible(material))
                    {
                        bool flat = flatMaterials.Contains(material.ID);
                        items.Add(CreateListItem(material, flat, material.ID, spacing));
                    }
                }
                plyStateListControl.UpdateItems(items.ToArray(), _selectedPlies);
            }
            ShowClickedState();
        }

        /// <summary>
        /// Adds one status pair for each ply in _selectedPlies, and also the selected ply even if
        /// its box is unchecked. Each status is looked up at this item's spacing.
        /// </summary>
        private PlyStateListItem CreateListItem(InventoryMaterial material, bool isFlat, Guid id, float spacing)
        {
            List<PlyStatusPair> pairs = new List<PlyStatusPair>();
            if ((_selectedPlies & PlyFlag.One) == PlyFlag.One || _plySelected == 1)
                pairs.Add(new PlyStatusPair(1, results.GetProductDesignStatus(id, isFlat, 1, spacing, Daldaren.Shared.UnitsFactory.DefaultInstance.UnitDistance)));
            if ((_selectedPlies & PlyFlag.Two) == PlyFlag.Two || _plySelected == 2)
                pairs.Add(new PlyStatusPair(2, results.GetProductDesignStatus(id, isFlat, 2, spacing, Daldaren.Shared.UnitsFactory.DefaultInstance.UnitDistance)));
            if ((_selectedPlies & PlyFlag.Three) == PlyFlag.Three || _plySelected == 3)
                pairs.Add(new PlyStatusPair(3, results.GetProductDesignStatus(id, isFlat, 3, spacing, Daldaren.Shared.UnitsFactory.DefaultInstance.UnitDistance)));
            if ((_selectedPlies & PlyFlag.Four) == PlyFlag.Four || _plySelected == 4)
                pairs.Add(new PlyStatusPair(4, results.GetProductDesignStatus(id, isFlat, 4, spacing, Daldaren.Shared.UnitsFactory.DefaultInstance.UnitDistance)));
            if ((_selectedPlies & PlyFlag.Five) == PlyFlag.Five || _plySelected == 5)
                pairs.Add(new PlyStatusPair(5, results.GetProductDesignStatus(id, isFlat, 5, spacing, Daldaren.Shared.UnitsFactory.DefaultInstance.UnitDistance)));

            return new PlyStateListItem(material, isFlat, pairs.ToArray());
        }

        /// <summary>
        /// When the consider list is unchanged, adds the selected material to consideredMaterials
        /// if it is missing; this changes the field itself. The spacing reported is the value in
        /// the selected slot, and the checked spacings come from SelectedSpacingValues.
        /// </summary>
        public SpacingDesignSelection GetSelection()
        {
            if (_considerList.ID == _selection.SelectedInventoryConsiderList.ID)
            {
                bool containsSelectedMaterial = false;
                foreach (IInventoryMaterial material in consideredMaterials)
                {
                    if (((InventoryMaterial)material).ID == _materialSelected.ID)
                    {
                        containsSelectedMaterial = true;
                        break;
                    }
                }
                if (!containsSelectedMaterial) consideredMaterials.Add(_materialSelected);
            }
            return new SpacingDesignSelection(_selection.AppCat, string.Empty, 
                _considerList, 
                _materialSelected, _plySelected, _spacingValues[_spacingSelected], _selectedPlies, SelectedSpacingValues,
                consideredMaterials.ToArray(), flatMaterials.ToArray(),
                _checkBoxOverrideDesign.Checked);
        }

        /// <summary>
        /// Checks the box of a fixed spacing slot, which fires OnSelectedSpacingChanged. Index 4
        /// has no box and is ignored.
        /// </summary>
        private void CheckOnSpacing(byte spacingIndex)
        {
            switch (spacingIndex)
            {
                case 0:
                    _checkBoxSpacing0.Checked = true;
                    break;
                case 1:
                    _checkBoxSpacing1.Checked = true;
                    break;
                case 2:
                    _checkBoxSpacing2.Checked = true;
                    break;
                case 3:
                    _checkBoxSpacing3.Checked = true;
                    break;
            }
        }

        /// <summary>
        /// Releases designer components only when disposing is true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }
        #endregion
        #region | UI Event Handlers |

        /// <summary>
        /// Promotes the clicked triple to the selected triple only when it is complete, then clears
        /// the click and refreshes. The change event is raised even when nothing was clicked.
        /// </summary>
        private void OnSelectMaterial(object sender, EventArgs e)
        {
            if (_materialClicked != null && _plyClicked > 0 && _spacingClicked != byte.MaxValue)
            {
                _materialSelected = _materialClicked;
                _plySelected = _plyClicked;
                _spacingSelected = _spacingClicked;
                CheckOnSpacing(_spacingSelected);

                _materialClicked = null;
                _plyClicked = 0;
                _spacingClicked = byte.MaxValue;
                ShowClickedState();
                CheckReportControls();
            }
            if (_selectedMaterialChangedEvent != null)
                _selectedMaterialChangedEvent(this, new EventArgs());
        }

        /// <summary>
        /// Report for the clicked triple if complete, otherwise for the selected one. Nothing is
        /// raised when neither exists or no handler is attached.
        /// </summary>
        private void OnShowReport(object sender, EventArgs e)
        {
            if (_showMemberReportEvent != null)
            {
                IDesignMaterial material = null;
                if (_materialClicked != null && _plyClicked > 0 && _spacingClicked != byte.MaxValue)
                    material = DesignMaterial.NewInstance(_materialClicked, _appCat, flatMaterials.Contains(_materialClicked.ID), _plyClicked, _spacingValues[_spacingClicked]);
                else if (_materialSelected != null && _plySelected > 0)
                    material = DesignMaterial.NewInstance(_materialSelected, _appCat, flatMaterials.Contains(_materialSelected.ID), _plySelected, _spacingValues[_spacingSelected]);
                if (material != null)
                    _showMemberReportEvent(this, new MemberReportEventArgs(material));
            }
        }
        /// <summary>
        /// Report requested from a list entry, using that entry's material, ply and spacing index.
        /// </summary>
        private void OnShowReport(PlyStateControl plyStateControl, Label labelControl, byte ply, byte spacing)
        {
            if (_showMemberReportEvent != null)
            {
                IDesignMaterial material = DesignMaterial.NewInstance(plyStateControl.Material, _appCat, flatMaterials.Contains(plyStateControl.Material.ID), ply, _spacingValues[spacing]);
                _showMemberReportEvent(this, new MemberReportEventArgs(material));
            }
        }
        /// <summary>
        /// Anchors the summary at the centre of the clicked label in screen coordinates. Example: a
        /// label at (10,20) sized 40x16 gives (30,28), converted through plyStateControl.
        /// </summary>
        private void OnShowSummary(PlyStateControl plyStateControl, Label labelControl, byte ply, byte spacing)
        {
            if (_showMemberReportEvent != null)
            {
                int x = labelControl.Location.X + labelControl.Size.Width / 2;
                int y = labelControl.Location.Y + labelControl.Size.Height / 2;
                Point screenLocation = plyStateControl.PointToScreen(new Point(x, y));
                IDesignMaterial material = DesignMaterial.NewInstance(plyStateControl.Material, _appCat, flatMaterials.Contains(plyStateControl.Material.ID), ply, _spacingValues[spacing]);
                _showMemberReportEvent(this, new MemberReportEventArgs(material, screenLocation));
            }
        }
        /// <summary>
        /// Clicking the cell that is already selected clears the click instead of recording it; any
        /// other cell becomes the clicked triple.
        /// </summary>
        private void OnSingleClick(PlyStateControl plyStateControl, Label labelControl, byte ply, byte spacing)
        {
            if (spacing == _spacingSelected && ply == _plySelected && plyStateControl.Material.ID == _materialSelected.ID)
            {
                _spacingClicked = byte.MaxValue;
                _plyClicked = 0;
                _materialClicked = null;
            }
            else
            {
                _spacingClicked = spacing;
                _plyClicked = ply;
                _materialClicked = plyStateControl.Material;
            }
            ShowClickedState();
            CheckReportControls();
        }
        /// <summary>
        /// Selects the double-clicked cell directly, clears any click and raises
        /// SelectedMaterialChanged.
        /// </summary>
        private void OnDoubleClick(PlyStateControl plyStateControl, Label labelControl, byte ply, byte spacing)
        {
            _spacingSelected = spacing;
            _plySelected = ply;
            _materialSelected = plyStateControl.Material;
            CheckOnSpacing(_spacingSelected);

            _spacingClicked = byte.MaxValue;
            _plyClicked = 0;
            _materialClicked = null;
            ShowClickedState();
            CheckReportControls();
            if (_selectedMaterialChangedEvent != null)
                _selectedMaterialChangedEvent(this, new EventArgs());
        }
        /// <summary>
        /// Brings flatMaterials in line with the list control's IsFlat state; nothing changes when
        /// they already agree.
        /// </summary>
        private void OnFlatClick(PlyStateControl plyStateControl, Label labelControl, byte ply, byte spacing)
        {
            InventoryMaterial material = plyStateControl.Material;
            bool wasFlat = flatMaterials.Contains(material.ID);
            if (wasFlat && !plyStateControl.IsFlat)
                flatMaterials.Remove(material);
            else if (!wasFlat && plyStateControl.IsFlat)
                flatMaterials.Add(material);
        }

        /// <summary>
        /// Rebuilds the ply flags from the five boxes and pushes them to every list.
        /// </summary>
        private void OnSelectedPlyChanged(object sender, EventArgs e)
        {
            _selectedPlies = PlyFlag.Empty;
            if (_checkBoxOnePly.Checked)
                _selectedPlies |= PlyFlag.One;
            if (_checkBoxTwoPly.Checked)
                _selectedPlies |= PlyFlag.Two;
            if (_checkBoxThreePly.Checked)
                _selectedPlies |= PlyFlag.Three;
            if (_checkBoxFourPly.Checked)
                _selectedPlies |= PlyFlag.Four;
            if (_checkBoxFivePly.Checked)
                _selectedPlies |= PlyFlag.Five;

            foreach (PlyStateListControl plyStateListControl in _plyStateListControls)
                plyStateListControl.SetSelectedPlies(_selectedPlies);

            ShowClickedState();
        }

        /// <summary>
        /// Rebuilds indices from the four fixed boxes only, so a custom index set by the
        /// constructor is dropped here.
        /// </summary>
        private void OnSelectedSpacingChanged(object sender, EventArgs e)
        {
            List<byte> indices = new List<byte>();
            if (_checkBoxSpacing0.Checked) indices.Add(0);
            if (_checkBoxSpacing1.Checked) indices.Add(1);
            if (_checkBoxSpacing2.Checked) indices.Add(2);
            if (_checkBoxSpacing3.Checked) indices.Add(3);
            _selectedSpacingIndices = indices.ToArray();
        }

        /// <summary>
        /// Clears every list's highlight, then marks the clicked cell on its tab and the selected
        /// cell on its tab. Select Material is enabled only for a click, and only on the original
        /// tab when spacing is frozen. It then shows the status of the clicked (else selected)
        /// material and ply at all five spacings.
        /// </summary>
        private void ShowClickedState()
        {
            _buttonSelectMaterial.Enabled = false;
            
            for (byte i = 0; i < _plyStateListControls.Length; i++)
            {
                PlyStateListControl plyStateListControl = _plyStateListControls[i];

                plyStateListControl.Unselect();
                if (_materialClicked != null && _plyClicked > 0 && _spacingClicked == i)
                {
                    plyStateListControl.PlySingleClick(_materialClicked, _plyClicked);
                    if (!_freezeSpacing || _spacingClicked == _spacingOriginal)
                        _buttonSelectMaterial.Enabled = true;
                }
                if (_materialSelected != null && _plySelected > 0 && _spacingSelected == i)
                    plyStateListControl.PlyDoubleClick(_materialSelected, _plySelected);
            }

            Guid materialID;
            byte ply;
            bool flat;
            if (_materialClicked != null && _plyClicked > 0)
            {
                materialID = _materialClicked.ID;
                flat = flatMaterials.Contains(materialID);
                ply = _plyClicked;
            }
            else if (_materialSelected != null && _plySelected > 0)
            {
                materialID = _materialSelected.ID;
                flat = flatMaterials.Contains(materialID);
                ply = _plySelected;
            }
            else
            {
                return;
            }
            MaterialDesignStatus ds0 = results.GetProductDesignStatus(materialID, flat, ply, _spacingValues[0], Daldaren.Shared.UnitsFactory.DefaultInstance.UnitDistance);
            MaterialDesignStatus ds1 = results.GetProductDesignStatus(materialID, flat, ply, _spacingValues[1], Daldaren.Shared.UnitsFactory.DefaultInstance.UnitDistance);
            MaterialDesignStatus ds2 = results.GetProductDesignStatus(materialID, flat, ply, _spacingValues[2], Daldaren.Shared.UnitsFactory.DefaultInstance.UnitDistance);
            MaterialDesignStatus ds3 = results.GetProductDesignStatus(materialID, flat, ply, _spacingValues[3], Daldaren.Shared.UnitsFactory.DefaultInstance.UnitDistance);
            MaterialDesignStatus ds4 = results.GetProductDesignStatus(materialID, flat, ply, _spacingValues[4], Daldaren.Shared.UnitsFactory.DefaultInstance.UnitDistance);
            // The status enum's integer value is used directly as the index into
            // _imageListMaterialSelector.
            _labelStatus0.ImageIndex = (int)ds0;
            _labelStatus1.ImageIndex = (int)ds1;
            _labelStatus2.ImageIndex = (int)ds2;
            _labelStatus3.ImageIndex = (int)ds3;
            _labelStatus4.ImageIndex = (int)ds4;
        }

        /// <summary>
        /// Clamps a parsed custom spacing to 6..48 inches when internal units are imperial, or to
        /// 150..1250 mm otherwise, then rewrites the text in display form. Example under an
        /// imperial set: "60" becomes 48". Unparseable text is cleared and validation is cancelled.
        /// </summary>
        private void OnValidatingCustomSpacing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (_textBoxCustomOC.Text.Length > 0)
            {
                float? spacing = ParseSpacingDisplayString(_textBoxCustomOC.Text);
                if (spacing != null)
                {
                    if (_units.IsCurrentInternalInImperial) {
                        if (spacing < _units.DistanceToInternal(6, Daldaren.Shared.Units.LengthUnits.Inches))
                            spacing = _units.DistanceToInternal(6, Daldaren.Shared.Units.LengthUnits.Inches);
                        if (spacing > _units.DistanceToInternal(48, Daldaren.Shared.Units.LengthUnits.Inches))
                            spacing = _units.DistanceToInternal(48, Daldaren.Shared.Units.LengthUnits.Inches);
                    }
                    else {
                        if (spacing < _units.DistanceToInternal(150, Daldaren.Shared.Units.LengthUnits.MM))
                            spacing = _units.DistanceToInternal(150, Daldaren.Shared.Units.LengthUnits.MM);
                        if (spacing > _units.DistanceToInternal(1250, Daldaren.Shared.Units.LengthUnits.MM))
                            spacing = _units.DistanceToInternal(1250, Daldaren.Shared.Units.LengthUnits.MM);
                    }
                    _textBoxCustomOC.Text = MakeSpacingDisplayString(spacing.Value, false);                    
                }
                else
                {
                    _textBoxCustomOC.Text = string.Empty;
                    e.Cancel = true;
                }
            }
        }
        /// <summary>
        /// Stores the validated custom spacing, relabels the tab and enables its list. Empty text
        /// resets the slot to 0, restores the placeholder caption and disables the list.
        /// </summary>
        private void OnValidatedCustomSpacing(object sender, EventArgs e)
        {
            float? spacing = ParseSpacingDisplayString(_textBoxCustomOC.Text);
            if (spacing != null && spacing > 0)
            {
                _spacingValues[CustomIndex] = spacing.Value;
                _tabSpacing4.Text = MakeSpacingDisplayString(_spacingValues[CustomIndex], true);
                _plyStateListControls[CustomIndex].Enabled = true;
            }
            else
            {
                _spacingValues[CustomIndex] = 0;
                _tabSpacing4.Text = "Custom O.C.";
                _plyStateListControls[CustomIndex].Enabled = false;             
            }
        }

        /// <summary>
        /// The null check covers the call made from the constructor before OnLoad has created the
        /// lists.
        /// </summary>
        private void OnOverrideDesignCheckedChanged(object sender, EventArgs e)
        {
            if (_plyStateListControls != null)
            {
                foreach (PlyStateListControl plyStateListControl in _plyStateListControls)
                    plyStateListControl.OverrideDesign = _checkBoxOverrideDesign.Checked;
            }
            CheckReportControls();
        }
        #endregion
        #region | Component Designer generated code |

        /// <summary>
        /// Designer layout. Spacing captions set here are replaced in the constructor, and the tab
        /// page order matches the spacing indices.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SpacingDesignControl));
            this._buttonShowReport = new System.Windows.Forms.Button();
            this._buttonSelectMaterial = new System.Windows.Forms.Button();
            this._checkBoxOverrideDesign = new System.Windows.Forms.CheckBox();
            this._groupBoxModifiers = new System.Windows.Forms.GroupBox();
            this._textBoxCustomOC = new System.Windows.Forms.TextBox();
            this._checkBoxSpacing3 = new System.Windows.Forms.CheckBox();
            this._checkBoxSpacing2 = new System.Windows.Forms.CheckBox();
            this._checkBoxSpacing1 = new System.Windows.Forms.CheckBox();
            this._checkBoxSpacing0 = new System.Windows.Forms.CheckBox();
            this._checkBoxFivePly = new System.Windows.Forms.CheckBox();
            this._checkBoxFourPly = new System.Windows.Forms.CheckBox();
            this._checkBoxThreePly = new System.Windows.Forms.CheckBox();
            this._checkBoxTwoPly = new System.Windows.Forms.CheckBox();
            this._checkBoxOnePly = new System.Windows.Forms.CheckBox();
            this._labelCustom = new System.Windows.Forms.Label();
            this._tabControlMaterials = new System.Windows.Forms.TabControl();
            this._tabSpacing0 = new System.Windows.Forms.TabPage();
            this._tabSpacing1 = new System.Windows.Forms.TabPage();
            this._tabSpacing2 = new System.Windows.Forms.TabPage();
            this._tabSpacing3 = new System.Windows.Forms.TabPage();
            this._tabSpacing4 = new System.Windows.Forms.TabPage();
            this._imageListMaterialSelector = new System.Windows.Forms.ImageList(this.components);
            this._labelStatus0 = new System.Windows.Forms.Label();
            this._labelStatus1 = new System.Windows.Forms.Label();
            this._labelStatus2 = new System.Windows.Forms.Label();
            this._labelStatus3 = new System.Windows.Forms.Label();
            this._labelStatus4 = new System.Windows.Forms.Label();
            this._groupBoxModifiers.SuspendLayout();
            this._tabControlMaterials.SuspendLayout();
            this.SuspendLayout();
            // 
            // _buttonShowReport
            // 
            this._buttonShowReport.Enabled = false;
            this._buttonShowReport.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._buttonShowReport.Location = new System.Drawing.Point(323, 190);
            this._buttonShowReport.Name = "_buttonShowReport";
            this._buttonShowReport.Size = new System.Drawing.Size(80, 23);
            this._buttonShowReport.TabIndex = 19;
            this._buttonShowReport.Text = "Show Report";
            this._buttonShowReport.Click += new System.EventHandler(this.OnShowReport);
            // 
            // _buttonSelectMaterial
            // 
            this._buttonSelectMaterial.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._buttonSelectMaterial.Location = new System.Drawing.Point(227, 190);
            this._buttonSelectMaterial.Name = "_buttonSelectMaterial";
            this._buttonSelectMaterial.Size = new System.Drawing.Size(80, 23);
            this._buttonSelectMaterial.TabIndex = 18;
            this._buttonSelectMaterial.Text = "Select Material";
            this._buttonSelectMaterial.Click += new System.EventHandler(this.OnSelectMaterial);
            // 
            // _checkBoxOverrideDesign
            // 
            this._checkBoxOverrideDesign.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._checkBoxOverrideDesign.Location = new System.Drawing.Point(27, 190);
            this._checkBoxOverrideDesign.Name = "_checkBoxOverrideDesign";
            this._checkBoxOverrideDesign.Size = new System.Drawing.Size(112, 24);
            this._checkBoxOverrideDesign.TabIndex = 17;
            this._checkBoxOverrideDesign.Text = "Override Design";
            this._checkBoxOverrideDesign.CheckedChanged += new System.EventHandler(this.OnOverrideDesignCheckedChanged);
            // 
            // _groupBoxModifiers
            // 
            this._groupBoxModifiers.Controls.Add(this._textBoxCustomOC);
            this._groupBoxModifiers.Controls.Add(this._checkBoxSpacing3);
            this._groupBoxModifiers.Controls.Add(this._checkBoxSpacing2);
            this._groupBoxModifiers.Controls.Add(this._checkBoxSpacing1);
            this._groupBoxModifiers.Controls.Add(this._checkBoxSpacing0);
            this._groupBoxModifiers.Controls.Add(this._checkBoxFivePly);
            this._groupBoxModifiers.Controls.Add(this._checkBoxFourPly);
            this._groupBoxModifiers.Controls.Add(this._checkBoxThreePly);
            this._groupBoxModifiers.Controls.Add(this._checkBoxTwoPly);
            this._groupBoxModifiers.Controls.Add(this._checkBoxOnePly);
            this._groupBoxModifiers.Controls.Add(this._labelCustom);
            this._groupBoxModifiers.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._groupBoxModifiers.Location = new System.Drawing.Point(28, -2);
            this._groupBoxModifiers.Name = "_groupBoxModifiers";
            this._groupBoxModifiers.Size = new System.Drawing.Size(384, 50);
            this._groupBoxModifiers.TabIndex = 11;
            this._groupBoxModifiers.TabStop = false;
            this._groupBoxModifiers.Text = "Modifiers";
            // 
            // _textBoxCustomOC
            // 
            this._textBoxCustomOC.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._textBoxCustomOC.Location = new System.Drawing.Point(280, 24);
            this._textBoxCustomOC.MaxLength = 7;
            this._textBoxCustomOC.Name = "_textBoxCustomOC";
            this._textBoxCustomOC.Size = new System.Drawing.Size(50, 20);
            this._textBoxCustomOC.TabIndex = 9;
            this._textBoxCustomOC.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this._textBoxCustomOC.WordWrap = false;
            this._textBoxCustomOC.Validating += new System.ComponentModel.CancelEventHandler(this.OnValidatingCustomSpacing);
            this._textBoxCustomOC.Validated += new System.EventHandler(this.OnValidatedCustomSpacing);
            // 
            // _checkBoxSpacing3
            // 
            this._checkBoxSpacing3.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._checkBoxSpacing3.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._checkBoxSpacing3.Location = new System.Drawing.Point(208, 28);
            this._checkBoxSpacing3.Name = "_checkBoxSpacing3";
            this._checkBoxSpacing3.Size = new System.Drawing.Size(56, 16);
            this._checkBoxSpacing3.TabIndex = 8;
            this._checkBoxSpacing3.Text = "24\" O.C.";
            // 
            // _checkBoxSpacing2
            // 
            this._checkBoxSpacing2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._checkBoxSpacing2.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._checkBoxSpacing2.Location = new System.Drawing.Point(136, 28);
            this._checkBoxSpacing2.Name = "_checkBoxSpacing2";
            this._checkBoxSpacing2.Size = new System.Drawing.Size(64, 16);
            this._checkBoxSpacing2.TabIndex = 7;
            this._checkBoxSpacing2.Text = "19.2\" O.C.";
            // 
            // _checkBoxSpacing1
            // 
            this._checkBoxSpacing1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._checkBoxSpacing1.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._checkBoxSpacing1.Location = new System.Drawing.Point(72, 28);
            this._checkBoxSpacing1.Name = "_checkBoxSpacing1";
            this._checkBoxSpacing1.Size = new System.Drawing.Size(56, 16);
            this._checkBoxSpacing1.TabIndex = 6;
            this._checkBoxSpacing1.Text = "16\" O.C.";
            // 
            // _checkBoxSpacing0
            // 
            this._checkBoxSpacing0.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._checkBoxSpacing0.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._checkBoxSpacing0.Location = new System.Drawing.Point(8, 28);
            this._checkBoxSpacing0.Name = "_checkBoxSpacing0";
            this._checkBoxSpacing0.Size = new System.Drawing.Size(56, 16);
            this._checkBoxSpacing0.TabIndex = 5;
            this._checkBoxSpacing0.Text = "12\" O.C.";
            // 
            // _checkBoxFivePly
            // 
            this._checkBoxFivePly.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._checkBoxFivePly.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._checkBoxFivePly.Location = new System.Drawing.Point(232, 13);
            this._checkBoxFivePly.Name = "_checkBoxFivePly";
            this._checkBoxFivePly.Size = new System.Drawing.Size(42, 16);
            this._checkBoxFivePly.TabIndex = 4;
            this._checkBoxFivePly.Text = "5PLY";
            // 
            // _checkBoxFourPly
            // 
            this._checkBoxFourPly.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._checkBoxFourPly.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._checkBoxFourPly.Location = new System.Drawing.Point(176, 13);
            this._checkBoxFourPly.Name = "_checkBoxFourPly";
            this._checkBoxFourPly.Size = new System.Drawing.Size(48, 16);
            this._checkBoxFourPly.TabIndex = 3;
            this._checkBoxFourPly.Text = "4PLY";
            // 
            // _checkBoxThreePly
            // 
            this._checkBoxThreePly.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._checkBoxThreePly.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._checkBoxThreePly.Location = new System.Drawing.Point(120, 13);
            this._checkBoxThreePly.Name = "_checkBoxThreePly";
            this._checkBoxThreePly.Size = new System.Drawing.Size(48, 16);
            this._checkBoxThreePly.TabIndex = 2;
            this._checkBoxThreePly.Text = "3PLY";
            // 
            // _checkBoxTwoPly
            // 
            this._checkBoxTwoPly.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._checkBoxTwoPly.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._checkBoxTwoPly.Location = new System.Drawing.Point(64, 13);
            this._checkBoxTwoPly.Name = "_checkBoxTwoPly";
            this._checkBoxTwoPly.Size = new System.Drawing.Size(48, 16);
            this._checkBoxTwoPly.TabIndex = 1;
            this._checkBoxTwoPly.Text = "2PLY";
            // 
            // _checkBoxOnePly
            // 
            this._checkBoxOnePly.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._checkBoxOnePly.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._checkBoxOnePly.Location = new System.Drawing.Point(8, 13);
            this._checkBoxOnePly.Name = "_checkBoxOnePly";
            this._checkBoxOnePly.Size = new System.Drawing.Size(48, 16);
            this._checkBoxOnePly.TabIndex = 0;
            this._checkBoxOnePly.Text = "1PLY";
            // 
            // _labelCustom
            // 
            this._labelCustom.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._labelCustom.Location = new System.Drawing.Point(330, 28);
            this._labelCustom.Name = "_labelCustom";
            this._labelCustom.Size = new System.Drawing.Size(24, 16);
            this._labelCustom.TabIndex = 10;
            this._labelCustom.Text = "O.C.";
            this._labelCustom.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _tabControlMaterials
            // 
            this._tabControlMaterials.Controls.Add(this._tabSpacing0);
            this._tabControlMaterials.Controls.Add(this._tabSpacing1);
            this._tabControlMaterials.Controls.Add(this._tabSpacing2);
            this._tabControlMaterials.Controls.Add(this._tabSpacing3);
            this._tabControlMaterials.Controls.Add(this._tabSpacing4);
            this._tabControlMaterials.HotTrack = true;
            this._tabControlMaterials.ItemSize = new System.Drawing.Size(74, 17);
            this._tabControlMaterials.Location = new System.Drawing.Point(28, 70);
            this._tabControlMaterials.Name = "_tabControlMaterials";
            this._tabControlMaterials.SelectedIndex = 0;
            this._tabControlMaterials.Size = new System.Drawing.Size(378, 120);
            this._tabControlMaterials.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
            this._tabControlMaterials.TabIndex = 10;
            // 
            // _tabSpacing0
            // 
            this._tabSpacing0.Location = new System.Drawing.Point(4, 21);
            this._tabSpacing0.Name = "_tabSpacing0";
            this._tabSpacing0.Size = new System.Drawing.Size(370, 95);
            this._tabSpacing0.TabIndex = 0;
            this._tabSpacing0.Text = "12\" O.C.";
            this._tabSpacing0.UseVisualStyleBackColor = true;
            // 
            // _tabSpacing1
            // 
            this._tabSpacing1.Location = new System.Drawing.Point(4, 21);
            this._tabSpacing1.Name = "_tabSpacing1";
            this._tabSpacing1.Size = new System.Drawing.Size(370, 95);
            this._tabSpacing1.TabIndex = 1;
            this._tabSpacing1.Text = "16\" O.C.";
            this._tabSpacing1.UseVisualStyleBackColor = true;
            // 
            // _tabSpacing2
            // 
            this._tabSpacing2.Location = new System.Drawing.Point(4, 21);
            this._tabSpacing2.Name = "_tabSpacing2";
            this._tabSpacing2.Size = new System.Drawing.Size(370, 95);
            this._tabSpacing2.TabIndex = 2;
            this._tabSpacing2.Text = "19.2\" O.C.";
            this._tabSpacing2.UseVisualStyleBackColor = true;
            // 
            // _tabSpacing3
            // 
            this._tabSpacing3.Location = new System.Drawing.Point(4, 21);
            this._tabSpacing3.Name = "_tabSpacing3";
            this._tabSpacing3.Size = new System.Drawing.Size(370, 95);
            this._tabSpacing3.TabIndex = 3;
            this._tabSpacing3.Text = "24\" O.C.";
            this._tabSpacing3.UseVisualStyleBackColor = true;
            // 
            // _tabSpacing4
            // 
            this._tabSpacing4.Location = new System.Drawing.Point(4, 21);
            this._tabSpacing4.Name = "_tabSpacing4";
            this._tabSpacing4.Size = new System.Drawing.Size(370, 95);
            this._tabSpacing4.TabIndex = 4;
            this._tabSpacing4.Text = "Custom O.C.";
            this._tabSpacing4.UseVisualStyleBackColor = true;
            // 
            // _imageListMaterialSelector
            // 
            this._imageListMaterialSelector.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_imageListMaterialSelector.ImageStream")));
            this._imageListMaterialSelector.TransparentColor = System.Drawing.Color.Transparent;
            this._imageListMaterialSelector.Images.SetKeyName(0, "fancyPicker.undesigned.ico");
            this._imageListMaterialSelector.Images.SetKeyName(1, "fancyPicker.pass.ico");
            this._imageListMaterialSelector.Images.SetKeyName(2, "fancyPicker.fail.ico");
            this._imageListMaterialSelector.Images.SetKeyName(3, "fancyPicker.probablePass.ico");
            this._imageListMaterialSelector.Images.SetKeyName(4, "jobTree.designDesignOverride_overlay.ico");
            // 
            // _labelStatus0
            // 
            this._labelStatus0.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._labelStatus0.ImageList = this._imageListMaterialSelector;
            this._labelStatus0.Location = new System.Drawing.Point(60, 52);
            this._labelStatus0.Name = "_labelStatus0";
            this._labelStatus0.Size = new System.Drawing.Size(16, 16);
            this._labelStatus0.TabIndex = 20;
            // 
            // _labelStatus1
            // 
            this._labelStatus1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._labelStatus1.ImageList = this._imageListMaterialSelector;
            this._labelStatus1.Location = new System.Drawing.Point(132, 52);
            this._labelStatus1.Name = "_labelStatus1";
            this._labelStatus1.Size = new System.Drawing.Size(16, 16);
            this._labelStatus1.TabIndex = 21;
            // 
            // _labelStatus2
            // 
            this._labelStatus2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._labelStatus2.ImageList = this._imageListMaterialSelector;
            this._labelStatus2.Location = new System.Drawing.Point(204, 52);
            this._labelStatus2.Name = "_labelStatus2";
            this._labelStatus2.Size = new System.Drawing.Size(16, 16);
            this._labelStatus2.TabIndex = 22;
            // 
            // _labelStatus3
            // 
            this._labelStatus3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._labelStatus3.ImageList = this._imageListMaterialSelector;
            this._labelStatus3.Location = new System.Drawing.Point(276, 52);
            this._labelStatus3.Name = "_labelStatus3";
            this._labelStatus3.Size = new System.Drawing.Size(16, 16);
            this._labelStatus3.TabIndex = 23;
            // 
            // _labelStatus4
            // 
            this._labelStatus4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._labelStatus4.ImageList = this._imageListMaterialSelector;
            this._labelStatus4.Location = new System.Drawing.Point(348, 52);
            this._labelStatus4.Name = "_labelStatus4";
            this._labelStatus4.Size = new System.Drawing.Size(16, 16);
            this._labelStatus4.TabIndex = 24;
            // 
            // SpacingDesignControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._labelStatus4);
            this.Controls.Add(this._labelStatus3);
            this.Controls.Add(this._labelStatus2);
            this.Controls.Add(this._labelStatus1);
            this.Controls.Add(this._labelStatus0);
            this.Controls.Add(this._buttonShowReport);
            this.Controls.Add(this._buttonSelectMaterial);
            this.Controls.Add(this._checkBoxOverrideDesign);
            this.Controls.Add(this._groupBoxModifiers);
            this.Controls.Add(this._tabControlMaterials);
            this.Name = "SpacingDesignControl";
            this.Size = new System.Drawing.Size(415, 213);
            this._groupBoxModifiers.ResumeLayout(false);
            this._groupBoxModifiers.PerformLayout();
            this._tabControlMaterials.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

    }
}
