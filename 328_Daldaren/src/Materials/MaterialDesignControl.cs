/*
 * A WinForms control that lets a user pick one material from a list of considered materials, each
 * shown as a MaterialStateControl row with its design status. It tracks two materials: the
 * selected one, which is the committed choice, and the clicked one, a pending highlight that the
 * Select Material button or a double-click turns into the selection. The constructor copies the
 * considered and flat lists from a MaterialDesignSelection, but rows are only built when
 * SetFilteredMaterials calls UpdateStateControls. GetSelection packs the current state back into a
 * copy of that selection, and report requests from rows or buttons go out through the
 * ShowMemberReport delegate.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Daldaren.Shared;
using Lormenix.Design;
using System.Linq;

namespace Daldaren.Materials
{
	public class MaterialDesignControl : UserControl, IChildDesignSelectionControl
	{
        private MaterialApplicationCategory _appCat;
        ConsiderList _considerList;
        /// <summary>
        /// Built once in the constructor from the selection's considered list plus the selected
        /// material; nothing below changes it afterwards, so it keeps the starting list while
        /// consideredMaterials is replaced.
        /// </summary>
        InventoryMaterials _originalConsideredMaterials;
        /// <summary>
        /// The committed choice, which may sit outside consideredMaterials; _materialClicked holds
        /// the separate pending choice.
        /// </summary>
        InventoryMaterial _materialSelected;

        EventHandler _selectedMaterialChangedEvent;
        EventHandler<MemberReportEventArgs> _showMemberReportEvent;
        MaterialSelectionFilterBase _materialSelectionFilter;

        public MaterialApplicationCategory AppCat { get { return _appCat; } }
        public ConsiderList SelectedConsiderList { get { return _considerList; } }
        public InventoryMaterials OriginalConsideredMaterials { get { return _originalConsideredMaterials; } }
        public IInventoryMaterial SelectedMaterial { get { return _materialSelected; } }
        public string SelectedMaterialDisplayName
        {
            get
            {
                if (_materialSelected == null)
                    return "";
                return _materialSelected.Name;
            }
        }

        /// <summary>
        /// These are plain delegate properties rather than events, so assigning one replaces any
        /// handler set before it.
        /// </summary>
        public EventHandler SelectedMaterialChanged { get { return _selectedMaterialChangedEvent; } set { _selectedMaterialChangedEvent = value; } }
        public EventHandler<MemberReportEventArgs> ShowMemberReport { get { return _showMemberReportEvent; } set { _showMemberReportEvent = value; } }
        public MaterialSelectionFilterBase MaterialSelectionFilter { get { return _materialSelectionFilter; } }

        /// <summary>
        /// Replaces the considered list and prunes the flat set so it keeps only IDs still
        /// considered, plus the selected material. Example: flat {A,B}, new considered {B,C},
        /// selected A gives flat {A,B}; with nothing selected it gives {B}. The rows are then
        /// rebuilt.
        /// </summary>
        public void SetFilteredMaterials(ConsiderList considerList, InventoryMaterials materials)
        {
            _considerList = considerList;
            consideredMaterials = new InventoryMaterials(materials);

            var newFlatMaterials = new InventoryMaterials();
            foreach (InventoryMaterial material in flatMaterials)
                if (consideredMaterials.Contains(material.ID) || (_materialSelected != null && _materialSelected.ID == material.ID))
                    newFlatMaterials.Add(material);

            flatMaterials = newFlatMaterials;

            UpdateStateControls();
        }
        /// <summary>
        /// consideredMaterials is the list the rows are built from; flatMaterials holds the
        /// materials marked flat; results supplies each material's design status.
        /// </summary>
        InventoryMaterials consideredMaterials;
        InventoryMaterials flatMaterials;
        IDesignStatusResults results;

        public bool SelectedIsFlat
        {
            // False when nothing is selected or the flat list is null.
            get { return (_materialSelected != null && flatMaterials != null && flatMaterials.Contains(_materialSelected.ID)); }
        }
        public bool OverrideDesign
        {
            get { return _checkBoxOverrideDesign.Checked; }
        }

        /// <summary>
        /// Set by a single click on a row other than the selected one; cleared when it is committed
        /// or when the selected row is clicked.
        /// </summary>
        InventoryMaterial _materialClicked;

        public IInventoryMaterial ClickedMaterial
        {
            get { return _materialClicked; }
        }

        /// <summary>
        /// Kept for its spacing, ply and app category, and used as the template in GetSelection.
        /// </summary>
        MaterialDesignSelection _selection;
        bool _showFlatBox;

		private System.ComponentModel.IContainer components;


		public MaterialDesignControl()
		{
			InitializeComponent();
		}
        /// <summary>
        /// The filter is assigned after the chained constructor runs. No rows exist yet at that
        /// point, so the first SetFilteredMaterials call is the first to apply it.
        /// </summary>
        public MaterialDesignControl(MaterialDesignSelection selection, bool showFlatBox, IDesignStatusResults results,
            MaterialSelectionFilterBase materialSelectionFilter)
            :this(selection, showFlatBox, results)
        {
            _materialSelectionFilter = materialSelectionFilter;
        }

        public MaterialDesignControl(MaterialDesignSelection selection, bool showFlatBox, IDesignStatusResults results)
        {
            _selection = selection;
            _showFlatBox = showFlatBox;

            _appCat = _selection.AppCat;
            _considerList = _selection.SelectedInventoryConsiderList;
            _materialSelected = _selection.Material;

            _originalConsideredMaterials = new InventoryMaterials(selection.ConsideredMaterials.ToArray());
            // Ensures the selected material is always part of the considered list, even if the
            // selection did not list it.
            if (_materialSelected != null && !_originalConsideredMaterials.Contains(_materialSelected.ID))
                _originalConsideredMaterials.Add(_materialSelected);

            consideredMaterials = new InventoryMaterials(_originalConsideredMaterials.InternalToArray());

            flatMaterials = new InventoryMaterials(_selection.FlatMaterials.ToArray());
            // The selected material joins the flat list only when the selection marks it as flat.
            if (_materialSelected != null && _selection.SelectedIsFlat && !flatMaterials.Contains(_materialSelected.ID))
                flatMaterials.Add(_materialSelected);

            // Must be set before the override checkbox is set below, because changing Checked runs
            // CheckReportControls, which queries results when a material is selected.
            this.results = results;

            InitializeComponent();

            SuspendLayout();

            _checkBoxOverrideDesign.Checked = _selection.OverrideDesign;
            if (!_showFlatBox)
            {
                _panelFlat.Visible = false;
                // Widens the material label over the hidden flat column: 236 + 46 gives 282
                // pixels.
                _labelMaterial.Size = new Size(_labelMaterial.Size.Width + _panelFlat.Size.Width, _labelMaterial.Size.Height);
            }

            CheckReportControls();
            ResumeLayout();
        }
        /// <summary>
        /// Disposes all existing rows and rebuilds them from consideredMaterials and flatMaterials,
        /// then reapplies the clicked and selected highlights.
        /// </summary>
        void UpdateStateControls()
        {
            SuspendLayout();

            // The child list is snapshotted with ToList before disposal, because disposing a child
            // control removes it from the panel's collection during iteration. The Cast assumes
            // every child is a MaterialStateControl.
            foreach (MaterialStateControl control in _panelMaterials.Controls.Cast<MaterialStateControl>().ToList())
                control.Dispose();

            _panelMaterials.Controls.Clear();

            int listIndex;
            listIndex = 0;
            // A selected material outside the considered list gets the top row. That row ignores
            // the filter.
            if (_materialSelected != null && !consideredMaterials.Contains(_materialSelected.ID))
            {
                _panelMaterials.Controls.Add(CreateListItem(_materialSelected, SelectedIsFlat, listIndex));
                listIndex++;
            }

            foreach (InventoryMaterial material in consideredMaterials)
            {
                // Filtered-out materials do not advance listIndex, so the remaining rows stay
                // packed with no gaps.
                if (_materialSelectionFilter != null && !_materialSelectionFilter.IsMaterialVisible(material))
                    continue;

                bool isFlat = flatMaterials.Contains(material.ID);

                _panelMaterials.Controls.Add(CreateListItem(material, isFlat, listIndex));
                listIndex++;

                // The list stops at 120 rows, counting the selected row placed ahead of the
                // considered ones.
                if (listIndex >= 120)
                    break;
            }

            ResumeLayout();

            // Rebuilt rows start unhighlighted, so the clicked and selected marks must be
            // reapplied.
            ShowClickedState();
        }
        MaterialStateControl CreateListItem(InventoryMaterial material, bool isFlat, int index)
        {
            MaterialDesignStatus status;
            // The status here is queried with a ply of 1, while the report paths pass
            // _selection.SelectedPly.
            status = results.GetProductDesignStatus(material.ID, isFlat, 1, _selection.SelectedSpacing, UnitsFactory.DefaultInstance.UnitDistance);

            MaterialStateControl control;
            control = new MaterialStateControl(new MaterialDesignState(AppCat, material, isFlat, status), _showFlatBox);
            // Rows are stacked 17 pixels apart, so index 3 sits at y = 51; the panel scrolls for
            // rows past its 126-pixel height.
            control.Location = new Point(0, index * 17);

            control.MaterialShowReportEvent += new MaterialStateControl.MaterialStateDelegate(OnShowReport);
            control.MaterialShowSummaryEvent += new MaterialStateControl.MaterialStateDelegate(OnShowSummary);
            control.MaterialSingleClickEvent += new MaterialStateControl.MaterialStateDelegate(OnMaterialSingleClick);
            control.MaterialDoubleClickEvent += new MaterialStateControl.MaterialStateDelegate(OnMaterialDoubleClick);

            return control;
        }
        public MaterialDesignSelection GetSelection()
        {
            // Returns the current committed state: considered list, flat list, selected material
            // and override flag.
            return _selection.Copy(string.Empty, _considerList, _materialSelected, _checkBoxOverrideDesign.Checked, consideredMaterials, flatMaterials);
        }

        /// <summary>
        /// Enables Show Report when override is checked or the relevant material has a nonzero
        /// status. The clicked material takes precedence over the selected one; with neither, the
        /// status stays 0, so only override can enable the button.
        /// </summary>
        void CheckReportControls()
        {
            MaterialDesignStatus status;

            status = 0;
            if (_materialClicked != null)
            {
                var isFlat = flatMaterials.Contains(_materialClicked.ID);
                var productID = _materialClicked.ID;
                status = results.GetProductDesignStatus(productID, isFlat, 1, _selection.SelectedSpacing, UnitsFactory.DefaultInstance.UnitDistance);
            }
            else if (_materialSelected != null)
            {
                var isFlat = flatMaterials.Contains(_materialSelected.ID);
                var productID = _materialSelected.ID;
                status = results.GetProductDesignStatus(productID, isFlat, 1, _selection.SelectedSpacing, UnitsFactory.DefaultInstance.UnitDistance);
            }

            var enableReport = (_checkBoxOverrideDesign.Checked || status != 0);
            _buttonShowReport.Enabled = enableReport;
        }

        void OnOverrideDesignChanged(object sender, EventArgs e)
        {
            CheckReportControls();
        }

        /// <summary>
        /// Pushes the header flat checkbox value to every row currently in the panel.
        /// </summary>
        void OnAllFlatChanged(object sender, EventArgs e)
        {
            var value = _checkBoxFlat.Checked;
            foreach (MaterialStateControl control in _panelMaterials.Controls)
                control.SetFlatCheckBox(value);
        }

        /// <summary>
        /// Commits the clicked material as the selection. The change delegate fires even when
        /// nothing was clicked and the selection is unchanged.
        /// </summary>
        void OnSelectMaterial(object sender, EventArgs e)
        {
            if (_materialClicked != null)
            {
                _materialSelected = _materialClicked;
                _materialClicked = null;
                ShowClickedState();

                CheckReportControls();
            }

            if (_selectedMaterialChangedEvent != null)
                _selectedMaterialChangedEvent(this, new EventArgs());
        }
        /// <summary>
        /// The Show Report button reports the clicked material, else the selected one. With
        /// neither, nothing is raised.
        /// </summary>
        void OnShowReport(object sender, EventArgs e)
        {
            if (_showMemberReportEvent != null)
            {
                IDesignMaterial designMaterial = null;
                if (_materialClicked != null)
                {
                    designMaterial = DesignMaterial.NewInstance(_materialClicked, _appCat,
                        flatMaterials.Contains(_materialClicked.ID), (int)_selection.SelectedPly, _selection.SelectedSpacing);
                }
                else if (_materialSelected != null)
                {
                    designMaterial = DesignMaterial.NewInstance(_materialSelected, _appCat,
                        flatMaterials.Contains(_materialSelected.ID), (int)_selection.SelectedPly, _selection.SelectedSpacing);
                }

                if (designMaterial != null)
                    _showMemberReportEvent(this, new MemberReportEventArgs(designMaterial));
            }
        }
        /// <summary>
        /// Commits the row's material directly, dropping any pending click, and notifies listeners.
        /// </summary>
        void OnMaterialDoubleClick(MaterialStateControl materialStateControl, Label labelControl)
        {
            _materialSelected = materialStateControl.MaterialDesignState.Material;
            _materialClicked = null;
            ShowClickedState();
            CheckReportControls();

            if (_selectedMaterialChangedEvent != null)
                _selectedMaterialChangedEvent(this, new EventArgs());
        }
        /// <summary>
        /// Clicking the row that is already selected clears the pending click rather than setting
        /// it, which leaves Select Material disabled.
        /// </summary>
        void OnMaterialSingleClick(MaterialStateControl materialStateControl, Label labelControl)
        {
            if (_materialSelected != null && materialStateControl.MaterialDesignState.Material.ID == _materialSelected.ID)
                _materialClicked = null;
            else
                _materialClicked = materialStateControl.MaterialDesignState.Material;

            ShowClickedState();
            CheckReportControls();
        }
        /// <summary>
        /// A row's report request always reports that row's material, whatever is clicked or
        /// selected.
        /// </summary>
        void OnShowReport(MaterialStateControl materialStateControl, Label labelControl)
        {
            if (_showMemberReportEvent != null)
            {
                IInventoryMaterial material;
                material = materialStateControl.MaterialDesignState.Material;

                IDesignMaterial designMaterial;
                designMaterial = DesignMaterial.NewInstance(material, _appCat,
                    flatMaterials.Contains(material.ID), (int)_selection.SelectedPly, _selection.SelectedSpacing);
                _showMemberReportEvent(this, new MemberReportEventArgs(designMaterial));
            }
        }
        void OnShowSummary(MaterialStateControl materialStateControl, Label labelControl)
        {
            if (_showMemberReportEvent != null)
            {
                int x;
                int y;
                // Takes the centre of the row's label in row coordinates, e.g. label at (100, 0)
                // sized 80x17 gives (140, 8), then converts it to screen coordinates for
                // positioning the summary.
                x = labelControl.Location.X + labelControl.Size.Width / 2;
                y = labelControl.Location.Y + labelControl.Size.Height / 2;
                Point screenPoint;
                screenPoint = materialStateControl.PointToScreen(new Point(x, y));

                IInventoryMaterial material;
                material = materialStateControl.MaterialDesignState.Material;

                IDesignMaterial designMaterial;
                designMaterial = DesignMaterial.NewInstance(material, _appCat,
                    flatMaterials.Contains(material.ID), (int)_selection.SelectedPly, _selection.SelectedSpacing);
                _showMemberReportEvent(this, new MemberReportEventArgs(designMaterial, screenPoint));
            }
        }

        /// <summary>
        /// Clears all highlights and disables Select Material, then marks the clicked row, then the
        /// selected row. The button is enabled whenever a material is clicked, even if its row has
        /// been filtered out.
        /// </summary>
        void ShowClickedState()
        {
            _buttonSelectMaterial.Enabled = false;

            foreach (MaterialStateControl control in _panelMaterials.Controls)
                control.Unselect();

            // The clicked and selected materials can never be the same at this point, because a
            // single click on the selected row clears the click.
            if (_materialClicked != null)
            {
                foreach (MaterialStateControl control in _panelMaterials.Controls)
                    if (control.MaterialDesignState.Material.ID == _materialClicked.ID)
                    {
                        control.MaterialSingleClick();
                        break;
                    }

                _buttonSelectMaterial.Enabled = true;
            }

            if (_materialSelected != null)
            {
                foreach (MaterialStateControl control in _panelMaterials.Controls)
                    if (control.MaterialDesignState.Material.ID == _materialSelected.ID)
                    {
                        control.MaterialDoubleClick();
                        break;
                    }
            }
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this._groupBoxSelection = new System.Windows.Forms.GroupBox();
            this._panelMaterials = new System.Windows.Forms.Panel();
            this._panelFlat = new System.Windows.Forms.Panel();
            this._checkBoxFlat = new System.Windows.Forms.CheckBox();
            this._labelSelection = new System.Windows.Forms.Label();
            this._labelMaterial = new System.Windows.Forms.Label();
            this._checkBoxOverrideDesign = new System.Windows.Forms.CheckBox();
            this._buttonShowReport = new System.Windows.Forms.Button();
            this._buttonSelectMaterial = new System.Windows.Forms.Button();
            this._groupBoxSelection.SuspendLayout();
            this._panelFlat.SuspendLayout();
            this.SuspendLayout();
            // 
            // _groupBoxSelection
            // 
            this._groupBoxSelection.Controls.Add(this._panelMaterials);
            this._groupBoxSelection.Controls.Add(this._panelFlat);
            this._groupBoxSelection.Controls.Add(this._labelSelection);
            this._groupBoxSelection.Controls.Add(this._labelMaterial);
            this._groupBoxSelection.Controls.Add(this._checkBoxOverrideDesign);
            this._groupBoxSelection.Controls.Add(this._buttonShowReport);
            this._groupBoxSelection.Controls.Add(this._buttonSelectMaterial);
            this._groupBoxSelection.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._groupBoxSelection.Location = new System.Drawing.Point(22, 12);
            this._groupBoxSelection.Name = "_groupBoxSelection";
            this._groupBoxSelection.Size = new System.Drawing.Size(386, 196);
            this._groupBoxSelection.TabIndex = 11;
            this._groupBoxSelection.TabStop = false;
            this._groupBoxSelection.Text = "Material Selector";
            // 
            // _panelMaterials
            // 
            this._panelMaterials.AutoScroll = true;
            this._panelMaterials.Location = new System.Drawing.Point(5, 32);
            this._panelMaterials.Name = "_panelMaterials";
            this._panelMaterials.Size = new System.Drawing.Size(380, 126);
            this._panelMaterials.TabIndex = 15;
            // 
            // _panelFlat
            // 
            this._panelFlat.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._panelFlat.Controls.Add(this._checkBoxFlat);
            this._panelFlat.Location = new System.Drawing.Point(240, 16);
            this._panelFlat.Name = "_panelFlat";
            this._panelFlat.Size = new System.Drawing.Size(46, 16);
            this._panelFlat.TabIndex = 14;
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
            // _labelSelection
            // 
            this._labelSelection.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._labelSelection.Location = new System.Drawing.Point(285, 16);
            this._labelSelection.Name = "_labelSelection";
            this._labelSelection.Size = new System.Drawing.Size(86, 16);
            this._labelSelection.TabIndex = 13;
            this._labelSelection.Text = "Selection";
            // 
            // _labelMaterial
            // 
            this._labelMaterial.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._labelMaterial.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._labelMaterial.Location = new System.Drawing.Point(5, 16);
            this._labelMaterial.Name = "_labelMaterial";
            this._labelMaterial.Size = new System.Drawing.Size(236, 16);
            this._labelMaterial.TabIndex = 12;
            this._labelMaterial.Text = "Material";
            // 
            // _checkBoxOverrideDesign
            // 
            this._checkBoxOverrideDesign.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._checkBoxOverrideDesign.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._checkBoxOverrideDesign.Location = new System.Drawing.Point(6, 164);
            this._checkBoxOverrideDesign.Name = "_checkBoxOverrideDesign";
            this._checkBoxOverrideDesign.Size = new System.Drawing.Size(160, 24);
            this._checkBoxOverrideDesign.TabIndex = 11;
            this._checkBoxOverrideDesign.Text = "Override Design";
            this._checkBoxOverrideDesign.CheckedChanged += new System.EventHandler(this.OnOverrideDesignChanged);
            // 
            // _buttonShowReport
            // 
            this._buttonShowReport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._buttonShowReport.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._buttonShowReport.Location = new System.Drawing.Point(294, 164);
            this._buttonShowReport.Name = "_buttonShowReport";
            this._buttonShowReport.Size = new System.Drawing.Size(84, 23);
            this._buttonShowReport.TabIndex = 10;
            this._buttonShowReport.Text = "Show Report";
            this._buttonShowReport.Click += new System.EventHandler(this.OnShowReport);
            // 
            // _buttonSelectMaterial
            // 
            this._buttonSelectMaterial.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._buttonSelectMaterial.Enabled = false;
            this._buttonSelectMaterial.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._buttonSelectMaterial.Location = new System.Drawing.Point(194, 164);
            this._buttonSelectMaterial.Name = "_buttonSelectMaterial";
            this._buttonSelectMaterial.Size = new System.Drawing.Size(88, 23);
            this._buttonSelectMaterial.TabIndex = 9;
            this._buttonSelectMaterial.Text = "Select Material";
            this._buttonSelectMaterial.Click += new System.EventHandler(this.OnSelectMaterial);
            // 
            // MaterialDesignControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._groupBoxSelection);
            this.Name = "MaterialDesignControl";
            this.Size = new System.Drawing.Size(415, 213);
            this._groupBoxSelection.ResumeLayout(false);
            this._panelFlat.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

        private GroupBox _groupBoxSelection;
        private Panel _panelFlat;
        private CheckBox _checkBoxFlat;
        private Label _labelSelection;
        private Label _labelMaterial;
        private Button _buttonShowReport;
        private CheckBox _checkBoxOverrideDesign;
        private Button _buttonSelectMaterial;
        private Panel _panelMaterials;
    }
}
