/*
 * A Windows Forms control that lists inventory materials, each as a row of per-ply design
 * statuses, and lets the user pick one material and ply count. The constructor copies its starting
 * state from a PlyDesignSelection, but rows appear only after SetFilteredMaterials calls
 * UpdateStateControls, which builds one PlyStateControl per material and wires its events back
 * here. A single click records a tentative material and ply; a double click or the Select Material
 * button commits it. After each change ShowClickedState repaints the highlights and
 * CheckReportControls enables Show Report. GetSelection packs the committed state into a new
 * PlyDesignSelection.
 */
using Lormenix.Design;
using Daldaren.Shared;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Daldaren.Materials
{
    public partial class PlyDesignControl : UserControl, IChildDesignSelectionControl
    {
        /// <summary>
        /// Taken from the starting selection and passed to every DesignMaterial.NewInstance call
        /// for reports.
        /// </summary>
        MaterialApplicationCategory _appCat;
        /// <summary>
        /// Replaced by SetFilteredMaterials; GetSelection compares its ID with the starting
        /// selection's list to decide whether to add the selected material.
        /// </summary>
        ConsiderList _considerList = null;
        /// <summary>
        /// Snapshot of the starting considered materials, plus the starting selected material when
        /// it was missing; SetFilteredMaterials does not change it.
        /// </summary>
        InventoryMaterials _originalConsideredMaterials = null;

        /// <summary>
        /// With _plySelected this is the committed choice; _materialClicked and _plyClicked hold
        /// the tentative one.
        /// </summary>
        InventoryMaterial _materialSelected;
        System.EventHandler _selectedMaterialChangedEvent = null;
        System.EventHandler<MemberReportEventArgs> _showMemberReportEvent = null;
        MaterialSelectionFilterBase _materialSelectionFilter = null;

        /// <summary>
        /// Ply count of the committed choice; 0 means no ply is chosen, and most checks require it
        /// to be above 0.
        /// </summary>
        byte _plySelected = 0;
        /// <summary>
        /// Bit set of ply columns the user asked to see; rebuilt from the five ply check boxes in
        /// OnSelectedPlyChanged.
        /// </summary>
        PlyFlag _selectedPlies = PlyFlag.Empty;

        /// <summary>
        /// Source of the rows built by UpdateStateControls.
        /// </summary>
        InventoryMaterials consideredMaterials;
        /// <summary>
        /// IDs of materials treated as flat; each status query and report passes membership in this
        /// set, and OnFlatClick adds or removes entries.
        /// </summary>
        InventoryMaterials flatMaterials;
        IDesignStatusResults results;

        /// <summary>
        /// Ply of the tentative click; 0 with a null _materialClicked means nothing is pending.
        /// </summary>
        byte _plyClicked = 0;
        InventoryMaterial _materialClicked = null;
        /// <summary>
        /// Starting selection; its spacing is used for every status query and report, and its
        /// consider list is compared in GetSelection.
        /// </summary>
        PlyDesignSelection _selection = null;

        bool _showFlatBox;

        private System.ComponentModel.IContainer components = null;
        private Panel _panelFlat;
        private CheckBox _checkBoxFlat;
        private Label _labelMaterial;
        private GroupBox _groupBoxModifiers;
        private GroupBox _groupBoxMaterialSelector;
        private Button _buttonShowReport;
        private Button _buttonSelectMaterial;
        private CheckBox _checkBoxOverrideDesign;
        private CheckBox _checkBoxOnePly;
        private CheckBox _checkBoxTwoPly;
        private CheckBox _checkBoxThreePly;
        private CheckBox _checkBoxFourPly;
        private CheckBox _checkBoxFivePly;
        private CheckBox _checkBoxCustom;
        private ImageList _imageListMaterialSelector;
        private Label _labelOnePly;
        private Label _labelTwoPly;
        private Label _labelThreePly;
        private Label _labelFourPly;
        private Label _labelFivePly;
        private Panel _panelMaterials;


        public MaterialApplicationCategory AppCat { get { return _appCat; } }
        public ConsiderList SelectedConsiderList { get { return _considerList; } }
        public InventoryMaterials OriginalConsideredMaterials { get { return _originalConsideredMaterials; } }
        public IInventoryMaterial SelectedMaterial { get { return _materialSelected; } }
        /// <summary>
        /// Plies 0 and 1 give the bare name; for example ply 3 of a material named Beam gives "3
        /// PLY Beam". With no material the result is an empty string.
        /// </summary>
        public string SelectedMaterialDisplayName
        {
            get
            {
                if (_materialSelected == null) { return ""; }
                if (_plySelected < 2) { return _materialSelected.Name; }
                return _plySelected.ToString() + " PLY " + _materialSelected.Name;
            }
        }
        public System.EventHandler SelectedMaterialChanged { get { return _selectedMaterialChangedEvent; } set { _selectedMaterialChangedEvent = value; } }
        public System.EventHandler<MemberReportEventArgs> ShowMemberReport { get { return _showMemberReportEvent; } set { _showMemberReportEvent = value; } }
        public MaterialSelectionFilterBase MaterialSelectionFilter { get { return _materialSelectionFilter; } }

        /// <summary>
        /// Swaps in a new considered list, trims the flat set and rebuilds all rows. The flat set
        /// only shrinks here, so a flat material dropped now stays non-flat if it returns later.
        /// </summary>
        public void SetFilteredMaterials(ConsiderList considerList, InventoryMaterials materials)
        {
            _considerList = considerList;

            consideredMaterials = new InventoryMaterials(materials);

            InventoryMaterials newFlatMaterials = new InventoryMaterials();
            foreach (InventoryMaterial material in flatMaterials)
            {
                // The committed material keeps its flat mark even when it is no longer considered,
                // so SelectedIsFlat and its extra row stay correct.
                if ((consideredMaterials.Contains(material.ID)) || (_materialSelected != null && _materialSelected.ID == material.ID))
                {
                    newFlatMaterials.Add(material);
                }
            }

            flatMaterials = newFlatMaterials;
            UpdateStateControls();
        }
        public bool SelectedIsFlat { get { return _materialSelected != null && flatMaterials != null && flatMaterials.Contains(_materialSelected.ID); } }
        public byte SelectedPly { get { return _plySelected; } }
        public PlyFlag SelectedPlies { get { return _selectedPlies; } }
        public bool OverrideDesign { get { return _checkBoxOverrideDesign.Checked; } }
        public byte ClickedPly { get { return _plyClicked; } }
        public IInventoryMaterial ClickedMaterial { get { return _materialClicked; } }


        public PlyDesignControl()
        {
            InitializeComponent();
        }
        /// <summary>
        /// The filter is read only by UpdateStateControls, which the chained constructor never
        /// calls, so assigning it afterwards is in time.
        /// </summary>
        public PlyDesignControl(PlyDesignSelection selection, bool showFlatBox, IDesignStatusResults results, MaterialSelectionFilterBase materialSelectionFilter)
            : this(selection, showFlatBox, results)
        {
            _materialSelectionFilter = materialSelectionFilter;
        }
        /// <summary>
        /// Requires the selection's Material to be non-null when SelectedIsFlat is true, because
        /// its ID is read.
        /// </summary>
        public PlyDesignControl(PlyDesignSelection selection, bool showFlatBox, IDesignStatusResults results)
        {
            _selection = selection;
            _showFlatBox = showFlatBox;
            _appCat = _selection.AppCat;
            _considerList = _selection.SelectedInventoryConsiderList;
            _materialSelected = _selection.Material;
            _plySelected = _selection.SelectedPly;
            _selectedPlies = _selection.SelectedPlies;
            consideredMaterials = new InventoryMaterials(_selection.ConsideredMaterials.ToArray());
            flatMaterials = new InventoryMaterials(_selection.FlatMaterials.ToArray());

            if (_selection.SelectedIsFlat)
            {
                if (!flatMaterials.Contains(_materialSelected.ID))
                {
                    flatMaterials.Add(_materialSelected);
                }
            }

            this.results = results;

            // Makes sure the committed ply's column is shown. For example, ply 3 with flags One
            // gives One|Three; plies 0 and 1 both add One, and values above 5 add nothing.
            switch (_plySelected)
            {
                case 0:
                case 1:
                    _selectedPlies = _selectedPlies | PlyFlag.One;
                    break;
                case 2:
                    _selectedPlies = _selectedPlies | PlyFlag.Two;
                    break;
                case 3:
                    _selectedPlies = _selectedPlies | PlyFlag.Three;
                    break;
                case 4:
                    _selectedPlies = _selectedPlies | PlyFlag.Four;
                    break;
                case 5:
                    _selectedPlies = _selectedPlies | PlyFlag.Five;
                    break;
            }
            // Built separately from consideredMaterials, so additions made later by GetSelection
            // do not reach it.
            _originalConsideredMaterials = new InventoryMaterials(selection.ConsideredMaterials.ToArray());

            if (_materialSelected != null && !_originalConsideredMaterials.Contains(_materialSelected.ID))
            {
                _originalConsideredMaterials.Add(_materialSelected);
            }

            // The check boxes exist only after InitializeComponent, so all state shown on them is
            // set after this call.
            InitializeComponent();
            this.SuspendLayout();


            this._checkBoxOverrideDesign.Checked = _selection.OverrideDesign;
            // When the flat column is hidden, the material header takes over its width, 148 + 45 =
            // 193 pixels.
            if (!_showFlatBox)
            {
                _panelFlat.Visible = false;
                _labelMaterial.Size = new Size(_labelMaterial.Size.Width + _panelFlat.Size.Width, _labelMaterial.Size.Height);
            }
            this._checkBoxOnePly.Checked = (_selectedPlies & PlyFlag.One) == PlyFlag.One;
            this._checkBoxTwoPly.Checked = (_selectedPlies & PlyFlag.Two) == PlyFlag.Two;
            this._checkBoxThreePly.Checked = (_selectedPlies & PlyFlag.Three) == PlyFlag.Three;
            this._checkBoxFourPly.Checked = (_selectedPlies & PlyFlag.Four) == PlyFlag.Four;
            this._checkBoxFivePly.Checked = (_selectedPlies & PlyFlag.Five) == PlyFlag.Five;

            // Handlers are attached only after the boxes are checked above, so setting the
            // starting values does not run OnSelectedPlyChanged and overwrite _selectedPlies.
            this._checkBoxOnePly.CheckedChanged += new EventHandler(this.OnSelectedPlyChanged);
            this._checkBoxTwoPly.CheckedChanged += new EventHandler(this.OnSelectedPlyChanged);
            this._checkBoxThreePly.CheckedChanged += new EventHandler(this.OnSelectedPlyChanged);
            this._checkBoxFourPly.CheckedChanged += new EventHandler(this.OnSelectedPlyChanged);
            this._checkBoxFivePly.CheckedChanged += new EventHandler(this.OnSelectedPlyChanged);
            // Enables Show Report from the committed material's status before any click happens.
            CheckReportControls();
            this.ResumeLayout();
        }
        /// <summary>
        /// Rebuilds the rows. If the committed material is not considered, it goes first at index
        /// 0; then come considered materials that pass the filter. Each row is placed at its index
        /// times 17 pixels, and the highlights are restored at the end.
        /// </summary>
        private void UpdateStateControls()
        {
            this.SuspendLayout();
            // The panel is assumed to hold only PlyStateControl rows, since Cast throws on
            // anything else. The snapshot is taken because disposing a control removes it from its
            // parent's collection during the loop.
            foreach (PlyStateControl plyStateControl in this._panelMaterials.Controls.Cast<PlyStateControl>().ToArray())
            {
                plyStateControl.Dispose();
            }
            this._panelMaterials.Controls.Clear();

            int index = 0;
            if (_materialSelected != null && !consideredMaterials.Contains(_materialSelected.ID))
            {
                this._panelMaterials.Controls.Add(CreateListItem(_materialSelected, SelectedIsFlat, _materialSelected.ID, index));
                index++;
            }

            foreach (InventoryMaterial material in consideredMaterials)
            {
                if (_materialSelectionFilter == null || _materialSelectionFilter.IsMaterialVisible(material))
                {
                    bool isFlat = flatMaterials.Contains(material.ID);
                    this._panelMaterials.Controls.Add(CreateListItem(material, isFlat, material.ID, index));
                    // The cap counts the extra row for a committed material that is not
                    // considered, so in that case only 119 considered materials are listed.
                    index++;
                    //only show the first 120 materials of the list
                    if (index >= 120)
                        break;
                }
            }
            this.ResumeLayout();
            ShowClickedState();
        }
        /// <summary>
        /// Queries one status per ply, in order 1 to 5, for each ply whose flag is set or which
        /// equals the committed ply. For example, flags Two|Four with committed ply 1 queries plies
        /// 1, 2 and 4.
        /// </summary>
        private PlyStateControl CreateListItem(InventoryMaterial material, bool isFlat, Guid id, int index)
        {
            List<PlyStatusPair> plyStatuses = new List<PlyStatusPair>();

            if ((_selectedPlies & PlyFlag.One) == PlyFlag.One || _plySelected == 1)
            {
                plyStatuses.Add(new PlyStatusPair(1, results.GetProductDesignStatus(id, isFlat, 1, _selection.SelectedSpacing, UnitsFactory.DefaultInstance.UnitDistance)));
            }

            if ((_selectedPlies & PlyFlag.Two) == PlyFlag.Two || _plySelected == 2)
            {
                plyStatuses.Add(new PlyStatusPair(2, results.GetProductDesignStatus(id, isFlat, 2, _selection.SelectedSpacing, UnitsFactory.DefaultInstance.UnitDistance)));
            }

            if ((_selectedPlies & PlyFlag.Three) == PlyFlag.Three || _plySelected == 3)
            {
                plyStatuses.Add(new PlyStatusPair(3, results.GetProductDesignStatus(id, isFlat, 3, _selection.SelectedSpacing, UnitsFactory.DefaultInstance.UnitDistance)));
            }

            if ((_selectedPlies & PlyFlag.Four) == PlyFlag.Four || _plySelected == 4)
            {
                plyStatuses.Add(new PlyStatusPair(4, results.GetProductDesignStatus(id, isFlat, 4, _selection.SelectedSpacing, UnitsFactory.DefaultInstance.UnitDistance)));
            }

            if ((_selectedPlies & PlyFlag.Five) == PlyFlag.Five || _plySelected == 5)
            {
                plyStatuses.Add(new PlyStatusPair(5, results.GetProductDesignStatus(id, isFlat, 5, _selection.SelectedSpacing, UnitsFactory.DefaultInstance.UnitDistance)));
            }

            // The override state is copied in at creation; later changes reach the rows through
            // OnOverrideDesignCheckedChanged.
            PlyStateControl control = new PlyStateControl( _imageListMaterialSelector, material, isFlat
                , plyStatuses.ToArray(), _selectedPlies, _showFlatBox, this._checkBoxOverrideDesign.Checked);
            
            // Rows are 17 pixels tall, so the fourth row (index 3) sits at y = 51.
            control.Location = new Point(0, index * 17);
            // Every row event is routed to a handler here, so the tentative and committed state
            // live only in this control.
            control.PlyShowReportEvent += new PlyStateControl.PlyStateDelegate(this.OnShowReport);
            control.PlyShowSummaryEvent += new PlyStateControl.PlyStateDelegate(this.OnShowSummary);
            control.PlySingleClickEvent += new PlyStateControl.PlyStateDelegate(this.OnPlySingleClick);
            control.PlyDoubleClickEvent += new PlyStateControl.PlyStateDelegate(this.OnPlyDoubleClick);
            control.FlatClickEvent += new PlyStateControl.PlyStateDelegate(this.OnFlatClick);

            return control;
        }

        /// <summary>
        /// Requires _considerList to be set. While the consider list still matches the starting
        /// one, the committed material is added to consideredMaterials if it is missing. That
        /// changes this control's own list, so later calls find it and add no duplicate.
        /// </summary>
        public PlyDesignSelection GetSelection()
        {
            if (_considerList.ID == _selection.SelectedInventoryConsiderList.ID)
            {
                bool foundInList = false;
                foreach (InventoryMaterial consideredMaterial in consideredMaterials)
                {
                    if (consideredMaterial.ID == _materialSelected.ID)
                    {
                        foundInList = true;
                        break;
                    }
                }

                if (!foundInList)
                {
                    consideredMaterials.Add(_materialSelected);
                }
            }

            PlyDesignSelection result = new PlyDesignSelection(_selection.AppCat, string.Empty, _considerList, _materialSelected, _plySelected, _selectedPlies, consideredMaterials.ToArray(), flatMaterials.ToArray(), _checkBoxOverrideDesign.Checked, _selection.SelectedSpacing);
            return result;
        }
        /// <summary>
        /// A tentative click takes precedence over the committed choice, and flags stays 0 when
        /// neither has a ply above 0. For example, with no selection and override unchecked, Show
        /// Report is disabled.
        /// </summary>
        private void CheckReportControls()
        {
            Lormenix.Design.MaterialDesignStatus flags = 0;

            if (_materialClicked != null && _plyClicked > 0)
            {
                bool isFlat = flatMaterials.Contains(_materialClicked.ID);
                Guid materialId = _materialClicked.ID;
                flags = results.GetProductDesignStatus(materialId, isFlat, _plyClicked, _selection.SelectedSpacing, UnitsFactory.DefaultInstance.UnitDistance);
            }
            else if (_materialSelected != null && _plySelected > 0)
            {
                bool isFlat = flatMaterials.Contains(_materialSelected.ID);
                Guid materialId = _materialSelected.ID;
                flags = results.GetProductDesignStatus(materialId, isFlat, _plySelected, _selection.SelectedSpacing, UnitsFactory.DefaultInstance.UnitDistance);
            }

            bool enabled = _checkBoxOverrideDesign.Checked || flags != 0;
            _buttonShowReport.Enabled = enabled;
        }

        /// <summary>
        /// Pushes the header Flat box onto every row; flatMaterials is changed only when a row
        /// raises its flat click event.
        /// </summary>
        private void OnAllFlatChanged(object sender, EventArgs e)
        {
            bool flat = this._checkBoxFlat.Checked;

            foreach (PlyStateControl control in this._panelMaterials.Controls)
            {
                control.SetFlatCheckBox(flat);
            }
        }
        /// <summary>
        /// The button is enabled only while a tentative pair exists, which is then promoted to the
        /// committed one. The change event is raised even when nothing was pending.
        /// </summary>
        private void OnSelectMaterial(object sender, EventArgs e)
        {
            if (_materialClicked != null && _plyClicked > 0)
            {
                _materialSelected = _materialClicked;
                _plySelected = _plyClicked;
                _materialClicked = null;
                _plyClicked = 0;

                ShowClickedState();
                CheckReportControls();
            }
            if (_selectedMaterialChangedEvent != null)
            {
                _selectedMaterialChangedEvent(this, new EventArgs());
            }
        }
        /// <summary>
        /// The button handler prefers the tentative pair over the committed one; when neither has a
        /// ply above 0, nothing is raised.
        /// </summary>
        private void OnShowReport(object sender, EventArgs e)
        {
            if (_showMemberReportEvent != null)
            {
                IDesignMaterial material = null;

                if (_materialClicked != null && _plyClicked > 0)
                {
                    material = DesignMaterial.NewInstance(_materialClicked, _appCat, flatMaterials.Contains(_materialClicked.ID), _plyClicked, _selection.SelectedSpacing);
                }
                else if (_materialSelected != null && _plySelected > 0)
                {
                    material = DesignMaterial.NewInstance(_materialSelected, _appCat, flatMaterials.Contains(_materialSelected.ID), _plySelected, _selection.SelectedSpacing);
                }
                if (material != null)
                {
                    _showMemberReportEvent(this, new MemberReportEventArgs(material));
                }
            }
        }
        /// <summary>
        /// The row's report request uses that row's material and the ply it passes, whatever is
        /// tentative or committed.
        /// </summary>
        private void OnShowReport(PlyStateControl plyStateControl, Label labelControl, byte ply)
        {
            if (_showMemberReportEvent != null)
            {
                IDesignMaterial material = DesignMaterial.NewInstance(plyStateControl.Material, _appCat, flatMaterials.Contains(plyStateControl.Material.ID), ply, _selection.SelectedSpacing);
                _showMemberReportEvent(this, new MemberReportEventArgs(material));
            }
        }
        /// <summary>
        /// Anchors the summary at the label's centre, mapped to screen coordinates through the row.
        /// For example, a label at (197,0) sized 32x16 maps from (213,8).
        /// </summary>
        private void OnShowSummary(PlyStateControl plyStateControl, Label labelControl, byte ply)
        {
            if (_showMemberReportEvent != null)
            {
                int labelX = labelControl.Location.X + labelControl.Size.Width / 2;
                int labelY = labelControl.Location.Y + labelControl.Size.Height / 2;
                Point location = plyStateControl.PointToScreen(new Point(labelX, labelY));
                IDesignMaterial material = DesignMaterial.NewInstance(plyStateControl.Material, _appCat, flatMaterials.Contains(plyStateControl.Material.ID), ply, _selection.SelectedSpacing);
                _showMemberReportEvent(this, new MemberReportEventArgs(material, location));
            }
        }
        /// <summary>
        /// Commits directly and clears any tentative pair, skipping the Select Material button.
        /// </summary>
        private void OnPlyDoubleClick(PlyStateControl plyStateControl, Label labelControl, byte ply)
        {
            _plySelected = ply;
            _materialSelected = plyStateControl.Material;
            _plyClicked = 0;
            _materialClicked = null;
            ShowClickedState();
            CheckReportControls();

            if (_selectedMaterialChangedEvent != null)
            {
                _selectedMaterialChangedEvent(this, new EventArgs());
            }
        }
        /// <summary>
        /// Clicking the cell that is already committed clears the tentative pair instead of
        /// duplicating it.
        /// </summary>
        private void OnPlySingleClick(PlyStateControl plyStateControl, Label labelControl, byte ply)
        {
            if (ply == _plySelected && _materialSelected != null && plyStateControl.Material.ID == _materialSelected.ID)
            {
                _plyClicked = 0;
                _materialClicked = null;
            }
            else
            {
                _plyClicked = ply;
                _materialClicked = plyStateControl.Material;
            }

            ShowClickedState();
            CheckReportControls();
        }
        /// <summary>
        /// Brings flatMaterials in line with the row's IsFlat, adding or removing the material;
        /// when the two already agree it does nothing.
        /// </summary>
        private void OnFlatClick(PlyStateControl plyStateControl, Label labelControl, byte ply)
        {
            InventoryMaterial inventoryMaterial = plyStateControl.Material;
            bool isFlat = flatMaterials.Contains(inventoryMaterial.ID);
            if (isFlat && !plyStateControl.IsFlat)
            {
                flatMaterials.Remove(inventoryMaterial);
            }
            else if (!isFlat && plyStateControl.IsFlat)
            {
                flatMaterials.Add(inventoryMaterial);
            }
        }
        /// <summary>
        /// Unlike the constructor, this rebuilds the flags only from the check boxes and does not
        /// add the committed ply. Rows are told the new flags, and highlights are reapplied.
        /// </summary>
        private void OnSelectedPlyChanged(object sender, EventArgs e)
        {
            _selectedPlies = PlyFlag.Empty;
            if (this._checkBoxOnePly.Checked)
            {
                _selectedPlies = _selectedPlies | PlyFlag.One;
            }
            if (this._checkBoxTwoPly.Checked)
            {
                _selectedPlies = _selectedPlies | PlyFlag.Two;
            }
            if (this._checkBoxThreePly.Checked)
            {
                _selectedPlies = _selectedPlies | PlyFlag.Three;
            }
            if (this._checkBoxFourPly.Checked)
            {
                _selectedPlies = _selectedPlies | PlyFlag.Four;
            }
            if (this._checkBoxFivePly.Checked)
            {
                _selectedPlies = _selectedPlies | PlyFlag.Five;
            }

            foreach (PlyStateControl control in this._panelMaterials.Controls)
            {
                control.SetSelectedPlies(_selectedPlies);
            }

            ShowClickedState();
        }
        private void OnSpecialPlyChanged(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Clears every row and then reapplies both marks: the tentative one as a single click and
        /// the committed one as a double click, each on the first row whose ID matches. Select
        /// Material is enabled only when a tentative pair exists.
        /// </summary>
        private void ShowClickedState()
        {
            _buttonSelectMaterial.Enabled = false;
            foreach (PlyStateControl control in this._panelMaterials.Controls)
            {
                control.Unselect();
            }

            if (_materialClicked != null && _plyClicked > 0)
            {
                foreach (PlyStateControl control in this._panelMaterials.Controls)
                {
                    if (control.Material.ID == _materialClicked.ID)
                    {
                        control.PlySingleClick(_plyClicked);
                        break;
                    }
                }
                _buttonSelectMaterial.Enabled = true;
            }

            if (_materialSelected != null && _plySelected > 0)
            {
                foreach (PlyStateControl control in this._panelMaterials.Controls)
                {
                    if (control.Material.ID == _materialSelected.ID)
                    {
                        control.PlyDoubleClick(_plySelected);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Override is pushed to every row, and the report button is rechecked because override
        /// alone enables it.
        /// </summary>
        private void OnOverrideDesignCheckedChanged(object sender, EventArgs e)
        {
            foreach (PlyStateControl control in this._panelMaterials.Controls)
            {
                control.OverrideDesign = _checkBoxOverrideDesign.Checked;
            }
            CheckReportControls();
        }

        //overridden methods
        protected override void Dispose(bool disposing)
        {
            // Rows inside the materials panel are disposed first, then every direct child; each
            // loop works on a snapshot because disposal removes controls from the collection.
            if (disposing)
            {
                foreach (PlyStateControl control in this._panelMaterials.Controls.Cast<PlyStateControl>().ToArray())
                {
                    control.Dispose();
                }
                foreach (Control control in this.Controls.Cast<Control>().ToArray())
                {
                    control.Dispose();
                }
                this.Controls.Clear();

                if (components != null)
                    components.Dispose();
            }
            // The base class still releases the control's own handle and resources after the
            // children are gone.
            base.Dispose(disposing);
        }


        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlyDesignControl));
            this._buttonShowReport = new System.Windows.Forms.Button();
            this._buttonSelectMaterial = new System.Windows.Forms.Button();
            this._checkBoxOverrideDesign = new System.Windows.Forms.CheckBox();
            this._groupBoxMaterialSelector = new System.Windows.Forms.GroupBox();
            this._panelMaterials = new System.Windows.Forms.Panel();
            this._panelFlat = new System.Windows.Forms.Panel();
            this._checkBoxFlat = new System.Windows.Forms.CheckBox();
            this._imageListMaterialSelector = new System.Windows.Forms.ImageList(this.components);
            this._labelFivePly = new System.Windows.Forms.Label();
            this._labelFourPly = new System.Windows.Forms.Label();
            this._labelThreePly = new System.Windows.Forms.Label();
            this._labelTwoPly = new System.Windows.Forms.Label();
            this._labelMaterial = new System.Windows.Forms.Label();
            this._labelOnePly = new System.Windows.Forms.Label();
            this._groupBoxModifiers = new System.Windows.Forms.GroupBox();
            this._checkBoxCustom = new System.Windows.Forms.CheckBox();
            this._checkBoxFourPly = new System.Windows.Forms.CheckBox();
            this._checkBoxFivePly = new System.Windows.Forms.CheckBox();
            this._checkBoxThreePly = new System.Windows.Forms.CheckBox();
            this._checkBoxTwoPly = new System.Windows.Forms.CheckBox();
            this._checkBoxOnePly = new System.Windows.Forms.CheckBox();
            this._groupBoxMaterialSelector.SuspendLayout();
            this._panelFlat.SuspendLayout();
            this._groupBoxModifiers.SuspendLayout();
            this.SuspendLayout();
            // 
            // _buttonShowReport
            // 
            this._buttonShowReport.Enabled = false;
            this._buttonShowReport.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._buttonShowReport.Location = new System.Drawing.Point(323, 190);
            this._buttonShowReport.Name = "_buttonShowReport";
            this._buttonShowReport.Size = new System.Drawing.Size(80, 23);
            this._buttonShowReport.TabIndex = 9;
            this._buttonShowReport.Text = "Show Report";
            this._buttonShowReport.Click += new System.EventHandler(this.OnShowReport);
            // 
            // _buttonSelectMaterial
            // 
            this._buttonSelectMaterial.Enabled = false;
            this._buttonSelectMaterial.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._buttonSelectMaterial.Location = new System.Drawing.Point(227, 190);
            this._buttonSelectMaterial.Name = "_buttonSelectMaterial";
            this._buttonSelectMaterial.Size = new System.Drawing.Size(88, 23);
            this._buttonSelectMaterial.TabIndex = 8;
            this._buttonSelectMaterial.Text = "Select Material";
            this._buttonSelectMaterial.Click += new System.EventHandler(this.OnSelectMaterial);
            // 
            // _checkBoxOverrideDesign
            // 
            this._checkBoxOverrideDesign.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._checkBoxOverrideDesign.Location = new System.Drawing.Point(27, 190);
            this._checkBoxOverrideDesign.Name = "_checkBoxOverrideDesign";
            this._checkBoxOverrideDesign.Size = new System.Drawing.Size(112, 24);
            this._checkBoxOverrideDesign.TabIndex = 7;
            this._checkBoxOverrideDesign.Text = "Override Design";
            this._checkBoxOverrideDesign.CheckedChanged += new System.EventHandler(this.OnOverrideDesignCheckedChanged);
            // 
            // _groupBoxMaterialSelector
            // 
            this._groupBoxMaterialSelector.Controls.Add(this._panelMaterials);
            this._groupBoxMaterialSelector.Controls.Add(this._panelFlat);
            this._groupBoxMaterialSelector.Controls.Add(this._labelFivePly);
            this._groupBoxMaterialSelector.Controls.Add(this._labelFourPly);
            this._groupBoxMaterialSelector.Controls.Add(this._labelThreePly);
            this._groupBoxMaterialSelector.Controls.Add(this._labelTwoPly);
            this._groupBoxMaterialSelector.Controls.Add(this._labelMaterial);
            this._groupBoxMaterialSelector.Controls.Add(this._labelOnePly);
            this._groupBoxMaterialSelector.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._groupBoxMaterialSelector.Location = new System.Drawing.Point(27, 54);
            this._groupBoxMaterialSelector.Name = "_groupBoxMaterialSelector";
            this._groupBoxMaterialSelector.Size = new System.Drawing.Size(384, 132);
            this._groupBoxMaterialSelector.TabIndex = 6;
            this._groupBoxMaterialSelector.TabStop = false;
            this._groupBoxMaterialSelector.Text = "Material Selector";
            // 
            // _panelMaterials
            // 
            this._panelMaterials.AutoScroll = true;
            this._panelMaterials.Location = new System.Drawing.Point(5, 32);
            this._panelMaterials.Name = "_panelMaterials";
            this._panelMaterials.Size = new System.Drawing.Size(374, 99);
            this._panelMaterials.TabIndex = 16;
            // 
            // _panelFlat
            // 
            this._panelFlat.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._panelFlat.Controls.Add(this._checkBoxFlat);
            this._panelFlat.Location = new System.Drawing.Point(152, 16);
            this._panelFlat.Name = "_panelFlat";
            this._panelFlat.Size = new System.Drawing.Size(45, 16);
            this._panelFlat.TabIndex = 15;
            // 
            // _checkBoxFlat
            // 
            this._checkBoxFlat.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this._checkBoxFlat.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._checkBoxFlat.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._checkBoxFlat.Location = new System.Drawing.Point(3, -1);
            this._checkBoxFlat.Name = "_checkBoxFlat";
            this._checkBoxFlat.Size = new System.Drawing.Size(46, 16);
            this._checkBoxFlat.TabIndex = 15;
            this._checkBoxFlat.Text = "Flat";
            this._checkBoxFlat.CheckedChanged += new System.EventHandler(this.OnAllFlatChanged);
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
            // _labelFivePly
            // 
            this._labelFivePly.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._labelFivePly.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._labelFivePly.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._labelFivePly.Location = new System.Drawing.Point(325, 16);
            this._labelFivePly.Name = "_labelFivePly";
            this._labelFivePly.Size = new System.Drawing.Size(32, 16);
            this._labelFivePly.TabIndex = 9;
            this._labelFivePly.Text = "5PLY";
            this._labelFivePly.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // _labelFourPly
            // 
            this._labelFourPly.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._labelFourPly.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._labelFourPly.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._labelFourPly.Location = new System.Drawing.Point(293, 16);
            this._labelFourPly.Name = "_labelFourPly";
            this._labelFourPly.Size = new System.Drawing.Size(32, 16);
            this._labelFourPly.TabIndex = 8;
            this._labelFourPly.Text = "4PLY";
            this._labelFourPly.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // _labelThreePly
            // 
            this._labelThreePly.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._labelThreePly.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._labelThreePly.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._labelThreePly.Location = new System.Drawing.Point(261, 16);
            this._labelThreePly.Name = "_labelThreePly";
            this._labelThreePly.Size = new System.Drawing.Size(32, 16);
            this._labelThreePly.TabIndex = 7;
            this._labelThreePly.Text = "3PLY";
            this._labelThreePly.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // _labelTwoPly
            // 
            this._labelTwoPly.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._labelTwoPly.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._labelTwoPly.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._labelTwoPly.Location = new System.Drawing.Point(229, 16);
            this._labelTwoPly.Name = "_labelTwoPly";
            this._labelTwoPly.Size = new System.Drawing.Size(32, 16);
            this._labelTwoPly.TabIndex = 6;
            this._labelTwoPly.Text = "2PLY";
            this._labelTwoPly.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // _labelMaterial
            // 
            this._labelMaterial.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._labelMaterial.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._labelMaterial.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._labelMaterial.Location = new System.Drawing.Point(5, 16);
            this._labelMaterial.Name = "_labelMaterial";
            this._labelMaterial.Size = new System.Drawing.Size(148, 16);
            this._labelMaterial.TabIndex = 5;
            this._labelMaterial.Text = "Material";
            // 
            // _labelOnePly
            // 
            this._labelOnePly.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._labelOnePly.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._labelOnePly.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._labelOnePly.Location = new System.Drawing.Point(197, 16);
            this._labelOnePly.Name = "_labelOnePly";
            this._labelOnePly.Size = new System.Drawing.Size(32, 16);
            this._labelOnePly.TabIndex = 5;
            this._labelOnePly.Text = "1PLY";
            this._labelOnePly.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // _groupBoxModifiers
            // 
            this._groupBoxModifiers.Controls.Add(this._checkBoxCustom);
            this._groupBoxModifiers.Controls.Add(this._checkBoxFourPly);
            this._groupBoxModifiers.Controls.Add(this._checkBoxFivePly);
            this._groupBoxModifiers.Controls.Add(this._checkBoxThreePly);
            this._groupBoxModifiers.Controls.Add(this._checkBoxTwoPly);
            this._groupBoxModifiers.Controls.Add(this._checkBoxOnePly);
            this._groupBoxModifiers.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._groupBoxModifiers.Location = new System.Drawing.Point(27, 6);
            this._groupBoxModifiers.Name = "_groupBoxModifiers";
            this._groupBoxModifiers.Size = new System.Drawing.Size(384, 42);
            this._groupBoxModifiers.TabIndex = 5;
            this._groupBoxModifiers.TabStop = false;
            this._groupBoxModifiers.Text = "Modifiers";
            // 
            // _checkBoxCustom
            // 
            this._checkBoxCustom.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._checkBoxCustom.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._checkBoxCustom.Location = new System.Drawing.Point(275, 9);
            this._checkBoxCustom.Name = "_checkBoxCustom";
            this._checkBoxCustom.Size = new System.Drawing.Size(103, 32);
            this._checkBoxCustom.TabIndex = 14;
            this._checkBoxCustom.Text = "Match Header to Wall Thickness.";
            this._checkBoxCustom.Visible = false;
            this._checkBoxCustom.CheckedChanged += new System.EventHandler(this.OnSpecialPlyChanged);
            // 
            // _checkBoxFourPly
            // 
            this._checkBoxFourPly.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._checkBoxFourPly.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._checkBoxFourPly.Location = new System.Drawing.Point(176, 13);
            this._checkBoxFourPly.Name = "_checkBoxFourPly";
            this._checkBoxFourPly.Size = new System.Drawing.Size(48, 24);
            this._checkBoxFourPly.TabIndex = 4;
            this._checkBoxFourPly.Text = "4PLY";
            // 
            // _checkBoxFivePly
            // 
            this._checkBoxFivePly.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._checkBoxFivePly.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._checkBoxFivePly.Location = new System.Drawing.Point(232, 13);
            this._checkBoxFivePly.Name = "_checkBoxFivePly";
            this._checkBoxFivePly.Size = new System.Drawing.Size(48, 24);
            this._checkBoxFivePly.TabIndex = 3;
            this._checkBoxFivePly.Text = "5PLY";
            // 
            // _checkBoxThreePly
            // 
            this._checkBoxThreePly.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._checkBoxThreePly.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._checkBoxThreePly.Location = new System.Drawing.Point(120, 13);
            this._checkBoxThreePly.Name = "_checkBoxThreePly";
            this._checkBoxThreePly.Size = new System.Drawing.Size(48, 24);
            this._checkBoxThreePly.TabIndex = 2;
            this._checkBoxThreePly.Text = "3PLY";
            // 
            // _checkBoxTwoPly
            // 
            this._checkBoxTwoPly.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._checkBoxTwoPly.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._checkBoxTwoPly.Location = new System.Drawing.Point(64, 13);
            this._checkBoxTwoPly.Name = "_checkBoxTwoPly";
            this._checkBoxTwoPly.Size = new System.Drawing.Size(48, 24);
            this._checkBoxTwoPly.TabIndex = 1;
            this._checkBoxTwoPly.Text = "2PLY";
            // 
            // _checkBoxOnePly
            // 
            this._checkBoxOnePly.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._checkBoxOnePly.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._checkBoxOnePly.Location = new System.Drawing.Point(8, 13);
            this._checkBoxOnePly.Name = "_checkBoxOnePly";
            this._checkBoxOnePly.Size = new System.Drawing.Size(48, 24);
            this._checkBoxOnePly.TabIndex = 0;
            this._checkBoxOnePly.Text = "1PLY";
            // 
            // PlyDesignControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this._buttonShowReport);
            this.Controls.Add(this._buttonSelectMaterial);
            this.Controls.Add(this._checkBoxOverrideDesign);
            this.Controls.Add(this._groupBoxMaterialSelector);
            this.Controls.Add(this._groupBoxModifiers);
            this.Name = "PlyDesignControl";
            this.Size = new System.Drawing.Size(415, 213);
            this._groupBoxMaterialSelector.ResumeLayout(false);
            this._panelFlat.ResumeLayout(false);
            this._groupBoxModifiers.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
