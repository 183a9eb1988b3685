/*
 * A picker panel for choosing a material, meant to be shown through an IWindowsFormsEditorService
 * drop-down, which the caller reads back through its read-only properties once the drop-down
 * closes. Each constructor ends in Init, which fills the combo box with usable consider lists.
 * OnLoad then selects one, and the resulting SelectedIndexChanged rebuilds the material list
 * through BuildMaterialList and takes a snapshot of its rows for the search box. Typing filters
 * that snapshot by substring. CloseControl copies the chosen row and checkbox states into the
 * result fields and sets DialogResult to OK; cancelling leaves them as constructed.
 */
using LormeNix.Materials.ModelAccess;
using LormeNix.Utilities;
using Daldaren.LocalizedStrings;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Daldaren.Materials
{
    public class MaterialPickerForm : UserControl
    {
        #region Properties

        /// <summary>
        /// The list shown at close time. It can change through the combo box, and OnMaterial can
        /// set it to a temporary list that the combo box does not contain.
        /// </summary>
        public ConsiderList ConsiderList
        {
            get { return _considerList; }
        }
        /// <summary>
        /// Comes from the chosen row's Tag at close. The None and Auto rows carry no Tag, so
        /// picking either of them leaves this null.
        /// </summary>
        public IInventoryMaterial Material
        {
            get { return _material; }
        }
        public bool IsFlat
        {
            get { return _isFlat; }
        }
        public bool ApplyToAllMaterials
        {
            get { return _applyToAllMaterials; }
        }
        /// <summary>
        /// Stays Cancel unless CloseControl finds a selected row, including when Escape or the
        /// Cancel button closes the drop-down.
        /// </summary>
        public DialogResult DialogResult
        {
            get { return _dialogResult; }
        }
        
        /// <summary>
        /// Starts from the SelectedMaterialIsNone option and is recomputed at close by comparing
        /// the chosen row's text with the localized None string.
        /// </summary>
        public bool NoneIsSelected
        {
            get { return _noneIsSelected; }
        }
        public bool AutoIsSelected
        {
            get { return _autoIsSelected; }
        }

        #endregion

        /// <summary>
        /// Does not call Init, so the combo box stays empty, no search handlers are attached and
        /// _facilityAccessor stays null.
        /// </summary>
        public MaterialPickerForm()
        {
            InitializeComponent();

            _edSvc = null;
            _formOptions = MaterialPickerOptions.None;
            _considerList = null;
            _material = null;
            _isFlat = false;
            _applyToAllMaterials = false;
            _ignoredConsiderLists = new List<ConsiderList>();
            _dialogResult = DialogResult.Cancel;
            _materialSelectionFilter = null;
        }

        /// <summary>
        /// Uses the caller's array of lists as given instead of asking DataMap. It has no ignored
        /// lists and no filter.
        /// </summary>
        public MaterialPickerForm(MaterialPickerOptions formOptions,
                                   ConsiderList considerList,
                                   IInventoryMaterial material,
                                   bool isFlat,
                                   ConsiderList[] considerLists,
                                   IWindowsFormsEditorService edSvc,
                                   IFacilityAccessor facilityAcc)
        {
            InitializeComponent();

            _edSvc = edSvc;
            _formOptions = formOptions;
            _ignoredConsiderLists = new List<ConsiderList>();
            _material = material;
            _isFlat = isFlat;
            _applyToAllMaterials = false;
            _considerList = considerList;
            _dialogResult = DialogResult.Cancel;
            _facilityAccessor = facilityAcc;
            _materialSelectionFilter = null;
            Init(considerLists);

            // Hidden after Init, so OnMaterial cannot be reached by clicking in this variant.
            _buttonMaterial.Visible = false;
        }

        public MaterialPickerForm(MaterialPickerOptions formOptions, 
                                   ConsiderList considerList, 
                                   IInventoryMaterial material, 
                                   bool isFlat,
                                   IWindowsFormsEditorService edSvc,
                                   IFacilityAccessor facilityAcc)
        {
            InitializeComponent();

            _edSvc = edSvc;
            _formOptions = formOptions;
            _ignoredConsiderLists = new List<ConsiderList>();
            _material = material;
            _isFlat = isFlat;
            _applyToAllMaterials = false;
            _considerList = considerList;
            _dialogResult = DialogResult.Cancel;
            _facilityAccessor = facilityAcc;
            _materialSelectionFilter = null;
            // Looks up every list in the current list's application category. A null list gives an
            // empty array, so the combo box stays empty and OK stays disabled.
            ConsiderList[] considerLists = (_considerList != null)
                                                 ? DataMap.GetConsiderLists(_facilityAccessor).GetConsiderLists(_considerList.ApplicationCategory)
                                                 : new ConsiderList[0];
            Init(considerLists);
        }

        public MaterialPickerForm(MaterialPickerOptions formOptions,
                                   List<ConsiderList> ignoredConsiderLists, 
                                   bool applyToAllMaterials,
                                   ConsiderList considerList, 
                                   IInventoryMaterial material, 
                                   bool isFlat,
                                   IWindowsFormsEditorService edSvc,
                                   IFacilityAccessor facAccessor,
                                   MaterialSelectionFilterBase materialSelectionFilter)
        {
            InitializeComponent();

            _edSvc = edSvc;
            _formOptions = formOptions;
            // The caller's list is kept by reference and read by UseConsiderList in both Init and
            // OnMaterial.
            _ignoredConsiderLists = ignoredConsiderLists;
            _material = material;
            _isFlat = isFlat;
            _applyToAllMaterials = applyToAllMaterials;
            _considerList = considerList;
            _dialogResult = DialogResult.Cancel;
            _facilityAccessor = facAccessor;
            _materialSelectionFilter = materialSelectionFilter;
            ConsiderList[] considerLists = (_considerList != null)
                                                ? DataMap.GetConsiderLists(_facilityAccessor).GetConsiderLists(_considerList.ApplicationCategory)
                                                : new ConsiderList[0];
            Init(considerLists);
        }

        /// <summary>
        /// Adds only lists that have at least one internal licensed material and are not ignored,
        /// then maps the option flags onto the checkboxes and the None/Auto state. The images must
        /// be loaded before ListViewSearch_SetDefaultTextArea, which assigns the magnifier image.
        /// The combo box index is not set here; OnLoad sets it.
        /// </summary>
        private void Init(ConsiderList[] considerLists)
        {
            foreach (ConsiderList cl in considerLists)
            {
                if ((cl.InternalLicensedMaterials.Length != 0) &&
                    UseConsiderList(cl))
                {
                    _comboBoxConsiderList.Items.Add(cl);
                }
            }

            // With no usable list, OnLoad sets no index, so OnSelectedConsiderListChanged never
            // runs to enable OK again.
            if (_comboBoxConsiderList.Items.Count < 1)
            {
                _buttonOK.Enabled = false;
            }

            _checkBoxFlat.Checked = _isFlat;

            // Each flag is tested by masking and comparing with the flag itself. For example,
            // ShowFlatBox together with ShowFlatBoxDisabled shows the box with its initial state
            // but does not let the user change it.
            _checkBoxFlat.Visible = ((_formOptions & MaterialPickerOptions.ShowFlatBox) == MaterialPickerOptions.ShowFlatBox);
            _checkBoxFlat.Enabled = !((_formOptions & MaterialPickerOptions.ShowFlatBoxDisabled) == MaterialPickerOptions.ShowFlatBoxDisabled);
            _checkBoxApply.Checked = _applyToAllMaterials;
            _checkBoxApply.Visible = ((_formOptions & MaterialPickerOptions.ShowApplyToAllBox) == MaterialPickerOptions.ShowApplyToAllBox);
            // The IsConsiderListOption flags add the None or Auto row to the list, and the
            // IsSelected flags preselect that row.
            _noneIsConsiderListOption = ((_formOptions & MaterialPickerOptions.DisplayNoneAsConsiderListOption) == MaterialPickerOptions.DisplayNoneAsConsiderListOption);
            _noneIsSelected = ((_formOptions & MaterialPickerOptions.SelectedMaterialIsNone) == MaterialPickerOptions.SelectedMaterialIsNone);
            _autoIsConsiderListOption = ((_formOptions & MaterialPickerOptions.DisplayAutoAsConsiderListOption) == MaterialPickerOptions.DisplayAutoAsConsiderListOption);
            _autoIsSelected = ((_formOptions & MaterialPickerOptions.SelectedMaterialIsAuto) == MaterialPickerOptions.SelectedMaterialIsAuto);
            _labelConsiderList.Text = Strings.Text(Strings.ID.MM_Label_ConsiderList);

            // Images are looked up by name in this control's resources. A missing name gives null,
            // and the button then shows no image.
            ResourceManager rm = new ResourceManager(typeof(MaterialPickerForm));
            _searchImage_RedX = (Image)rm.GetObject("red_x");
            _searchImage_Magnify = (Image)rm.GetObject("magnifying_glass");

            ListViewSearch_SetDefaultTextArea();

            // TextChanged is not attached here. It is attached only while the search box has
            // focus, in the GotFocus and LostFocus handlers.
            _searchButton.Click += SearchButton_Click;
            _searchTextBox.GotFocus += SearchTextBox_GotFocus;
            _searchTextBox.LostFocus += SearchTextBox_LostFocus;
            _listViewMaterials.KeyPress += ListView_KeyPress;

        }

        /// <summary>
        /// Matches by ID rather than by reference, so a different instance of an ignored list is
        /// still excluded. An empty ignore list accepts every list.
        /// </summary>
        private bool UseConsiderList(ConsiderList cl)
        {
            foreach (ConsiderList ignore in _ignoredConsiderLists)
            {
                if (cl.ID == ignore.ID)
                    return false;
            }
            return true;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (_comboBoxConsiderList.Items.Count > 0)
            {
                // The combo box starts with no selection, so setting the index raises
                // SelectedIndexChanged, and that is what first fills the material list.
                _comboBoxConsiderList.SelectedIndex = IndexOfConsiderList(_considerList);
            }

            // Gives the list focus so that typed characters reach ListView_KeyPress and are
            // redirected into the search box.
            _listViewMaterials.Select();
        }

        /// <summary>
        /// Finds the combo position by ID, falling back to 0 when cl is null or absent. For
        /// example, with items A, B and C, list B gives 1, while an ignored list D gives 0.
        /// </summary>
        private int IndexOfConsiderList(ConsiderList cl)
        {
            int result = 0;

            for (int i = 0; i < _comboBoxConsiderList.Items.Count; i++)
            {
                if (cl != null && ((ConsiderList)_comboBoxConsiderList.Items[i]).ID == cl.ID)
                {
                    result = i;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Appends rows without clearing, so the caller clears first, and it expects a non-null
        /// _considerList. Rows are added in order: the None row, the Auto row, then the materials
        /// that pass the filter.
        /// </summary>
        private void BuildMaterialList()
        {
            if (_noneIsConsiderListOption)
            {
                ListViewItem item = new ListViewItem(Strings.Text(Strings.ID.String_None));
                if (_noneIsSelected)
                {
                    item.Selected = true;
                }

                _listViewMaterials.Items.Add(item);
            }

            if (_autoIsConsiderListOption)
            {
                ListViewItem item = new ListViewItem(Strings.Text(Strings.ID.String_Auto));
                if (_autoIsSelected)
                {
                    item.Selected = true;
                }

                _listViewMaterials.Items.Add(item);
            }

            foreach (InventoryMaterial im in _considerList.AllMaterials)
            {
                if (UseMaterial(im))
                {
                    ListViewItem item = new ListViewItem(im.Name);
                    item.Tag = im;
                    if (_material != null)
                    {
                        // A material row is preselected only if its ID matches the current
                        // material and neither None nor Auto is marked selected.
                        item.Selected = ((im.ID == _material.ID) && !_noneIsSelected && !_autoIsSelected);
                    }

                    _listViewMaterials.Items.Add(item);
                }
            }

            if (_listViewMaterials.SelectedIndices.Count > 0)
            {
                _listViewMaterials.EnsureVisible(_listViewMaterials.SelectedIndices[0]);
            }

            // Sizes the single column to its content plus a 20-pixel margin, but never narrower
            // than the client area. For example, content 180 wide gives a minimum of 200, which
            // becomes 300 in a 300-wide view; content 350 wide gives 370, which is wider than the
            // view.
            if (_listViewMaterials.Items.Count > 0)
            {
                _columnHeaderName.AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
                int minWidth = _columnHeaderName.Width + 20;
                int clientWidth = _listViewMaterials.ClientSize.Width;
                int columnWidth = Math.Max(clientWidth, minWidth);
                _columnHeaderName.Width = columnWidth;
            }
        }

        private void OnSelectedConsiderListChanged(object sender, EventArgs e)
        {
            _listViewMaterials.SuspendLayout();
            _listViewMaterials.Items.Clear();
            // Using as yields null when the combo box has no selection, in which case only the
            // placeholder row below is shown.
            _considerList = _comboBoxConsiderList.SelectedItem as ConsiderList;

            if (_considerList != null)
            {
                BuildMaterialList();
            }

            // The placeholder row uses fixed text and is not selected, so Enter reaches
            // CloseControl and returns early. OK and the list are disabled.
            if (_listViewMaterials.Items.Count < 1)
            {
                ListViewItem item = new ListViewItem("No Licensed Materials");
                item.Selected = false;
                item.Tag = _material;
                _listViewMaterials.Items.Add(item);
                _listViewMaterials.Enabled = false;
                _buttonOK.Enabled = false;
            }
            else
            {
                _buttonOK.Enabled = true;
                _listViewMaterials.Enabled = true;
            }

            _listViewMaterials.ResumeLayout(true);
            _listViewMaterials.Focus();
            // Retakes the search snapshot after the rebuild, so filtering works on the new rows
            // rather than the old ones.
            ListViewSearch_Initialize();
        }

        /// <summary>
        /// Without a filter, every material in the list is shown.
        /// </summary>
        private bool UseMaterial(InventoryMaterial material)
        {
            if (_materialSelectionFilter == null)
            {
                return true;
            }
            else
            {
                return _materialSelectionFilter.IsMaterialVisible(material);
            }
        }

        /// <summary>
        /// Escape first clears an active search, and a second Escape cancels. Enter commits even
        /// while OK is disabled. Both return true, so these keys do not reach child controls.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            bool result = true;

            switch (keyData)
            {
                case Keys.Escape:
                    if (IsSearchPromptActive)
                    {
                        ClearListViewSearch();
                    }
                    else
                    {
                        OnCancel(null, new EventArgs());
                    }
                    break;
                case Keys.Enter:
                    CloseControl();
                    break;
                default:
                    result = base.ProcessCmdKey(ref msg, keyData);
                    break;
            }

            return result;
        }

        private void OnDoubleClickMaterial(object sender, EventArgs e)
        {
            CloseControl();
        }

        /// <summary>
        /// Only closes the drop-down. The result fields keep their constructor values and
        /// DialogResult remains Cancel.
        /// </summary>
        private void OnCancel(object sender, EventArgs e)
        {
            if (_edSvc != null)
            {
                _edSvc.CloseDropDown();
            }
        }

        private void OnOK(object sender, EventArgs e)
        {
            CloseControl();
        }

        /// <summary>
        /// With nothing selected, nothing changes and the drop-down stays open. The None and Auto
        /// rows are recognised by their localized text.
        /// </summary>
        private void CloseControl()
        {
            if (_listViewMaterials.SelectedItems.Count < 1)
            {
                return;
            }

            ListViewItem item = _listViewMaterials.SelectedItems[0];
            _material = item.Tag as IInventoryMaterial;
            _noneIsSelected = (item.Text == Strings.Text(Strings.ID.String_None));
            _autoIsSelected = (item.Text == Strings.Text(Strings.ID.String_Auto));
            // Both checkbox states are read even when the checkboxes are hidden, so hidden boxes
            // return the values passed in.
            _isFlat = _checkBoxFlat.Checked;
            _applyToAllMaterials = _checkBoxApply.Checked;
            _dialogResult = DialogResult.OK;
            if (_edSvc != null)
            {
                _edSvc.CloseDropDown();
            }
        }

        /// <summary>
        /// Needs a current list and an application category that maps to a suite category, and
        /// opens the selector dialog owned by this control's window. On success it refreshes
        /// DataMap, rebuilds the combo box with the same rules as Init, and then tries to show the
        /// returned material.
        /// </summary>
        private void OnMaterial(object sender, EventArgs e)
        {
            if (_considerList == null)
                return;

            Guid appUID;
            if (!_considerList.ApplicationCategory.MapToSuiteAppCat(out appUID))
                return;

            MaterialHandle material;
            if (LormeNix.Materials.MainWindow.MaterialUI.Instance.OpenMaterialSelectorDialog(appUID, _considerList.ID, (LormeNix.Common.IOrganization)null, this.Handle, out material))
            {
                DataMap.RefreshDefaults();
                // _considerList was checked at entry, so the lookup branch is the one taken here.
                ConsiderList[] considerLists = (_considerList != null)
                                                ? DataMap.GetConsiderLists(_facilityAccessor).GetConsiderLists(_considerList.ApplicationCategory)
                                                : new ConsiderList[0];
                // Clearing the combo box removes its selection, so the later index assignment
                // counts as a change and rebuilds the material list.
                _comboBoxConsiderList.Items.Clear();
                foreach (ConsiderList cl in considerLists)
                {
                    if ((cl.InternalLicensedMaterials.Length != 0) &&
                        UseConsiderList(cl))
                    {
                        _comboBoxConsiderList.Items.Add(cl);
                    }
                }

                IInventoryMaterial mat = Daldaren.SuiteHelpers.Materials.GetInventoryMaterial(material);
                if (mat != null)
                {
                    _material = mat;

                    // If the current list already holds the returned material, that list is shown
                    // again with the material selected.
                    if (!_considerList.AllMaterials.Any(m => m.ID == mat.ID))
                    {
                        // The category is saved before _considerList is cleared, because the
                        // temporary list needs it.
                        MaterialApplicationCategory cat = _considerList.ApplicationCategory;
                        _considerList = null;
                        foreach (ConsiderList cl in _comboBoxConsiderList.Items.OfType<ConsiderList>())
                        {
                            if (cl.AllMaterials.Any(m => m.ID == mat.ID))
                            {
                                _considerList = cl;
                                break;
                            }
                        }

                        if (_considerList == null)
                        {
                            _listViewMaterials.SuspendLayout();
                            _listViewMaterials.Items.Clear();
                            // Builds a list with a new ID that holds only the returned material
                            // and is not added to the combo box. The direct cast requires the
                            // material to be an InventoryMaterial.
                            _considerList = new ConsiderList(Guid.NewGuid(), "Temporary", cat, false, _material.MaterialCategory, new InventoryMaterial[] { (InventoryMaterial)_material }, false, _facilityAccessor.FacilityID);
                            ListViewItem item = new ListViewItem(_material.Name);
                            item.Tag = _material;
                            item.Selected = true;
                            _listViewMaterials.Items.Add(item);
                            _listViewMaterials.ResumeLayout(true);
                            // The snapshot is reset so that search works on the single temporary
                            // row.
                            ListViewSearch_Initialize();
                        }
                        else
                        {
                            // Selecting the found list rebuilds the material rows through
                            // OnSelectedConsiderListChanged, with _material selected.
                            _comboBoxConsiderList.SelectedItem = _considerList;
                        }

                        Invalidate();
                    }
                    else if (_comboBoxConsiderList.Items.Count > 0)
                    {
                        // The current list already holds the material; reselecting it by ID
                        // rebuilds the rows with the material selected, or falls back to index 0
                        // if the list is no longer offered.
                        _comboBoxConsiderList.SelectedIndex = IndexOfConsiderList(_considerList);
                    }
                }
                else if (_comboBoxConsiderList.Items.Count > 0)
                {
                    // The returned handle gave no inventory material, so _material is kept and the
                    // current list is reselected.
                    _comboBoxConsiderList.SelectedIndex = IndexOfConsiderList(_considerList);
                }
            }
        }

        #region List Search

        /// <summary>
        /// Filtering always starts from this snapshot and not from the visible rows, so shortening
        /// the search text brings rows back.
        /// </summary>
        private void ListViewSearch_Initialize()
        {
            if( _masterListViewItems == null )
                _masterListViewItems = new List<ListViewItem>();
            else
                _masterListViewItems.Clear();

            foreach( ListViewItem item in _listViewMaterials.Items )
                _masterListViewItems.Add( item );

            if( IsSearchPromptActive )
            {
                // Focus leaves the search box first so that LostFocus detaches TextChanged before
                // the prompt text is written. Otherwise the prompt word would be applied as a
                // filter.
                _listViewMaterials.Focus();
                ListViewSearch_SetDefaultTextArea();
            }
        }

        private void ListViewSearch_Reset()
        {
            ListViewSearch_Reset( true );
        }

        /// <summary>
        /// An empty or missing snapshot leaves the visible rows as they are. Passing false keeps
        /// the text the user typed.
        /// </summary>
        private void ListViewSearch_Reset( bool resetTextArea )
        {
            if( _masterListViewItems != null  &&  _masterListViewItems.Count > 0 )
            {
                PopulateListViewFromItems( _masterListViewItems );
            }

            if( resetTextArea )
            {
                ListViewSearch_SetDefaultTextArea();
            }
        }

        /// <summary>
        /// Re-adds the same row objects after clearing. The previously selected row object is
        /// marked selected again, which only shows if it is among the new rows. BeginUpdate and
        /// EndUpdate hold back redrawing while the rows change.
        /// </summary>
        private void PopulateListViewFromItems(List<ListViewItem> newListItems)
        {
            ListViewItem selectedItem = null;

            if( _listViewMaterials.SelectedItems.Count == 1 )
            {
                selectedItem = _listViewMaterials.SelectedItems[ 0 ];
            }

            _listViewMaterials.BeginUpdate( );
            _listViewMaterials.Items.Clear( );

            foreach( ListViewItem filteredItem in newListItems )
                _listViewMaterials.Items.Add( filteredItem );

            if( selectedItem != null )
                selectedItem.Selected = true;

            _listViewMaterials.EndUpdate( );
        }

        /// <summary>
        /// Gray italic text marks the idle prompt. IsSearchPromptIdle and IsSearchPromptActive read
        /// the colour, and the disabled button with the magnifier signals that there is nothing to
        /// clear.
        /// </summary>
        private void ListViewSearch_SetDefaultTextArea()
        {
            _searchTextBox.Text = SearchPromptString;
            _searchTextBox.ForeColor = SearchPromptColorIdle;
            _searchTextBox.Font = SearchPromptFont;
            _searchButton.Enabled = false;
            _searchButton.Image = _searchImage_Magnify;
        }

        /// <summary>
        /// The field initializer runs before any constructor body, so the localized text is ready
        /// when Init first writes the prompt.
        /// </summary>
        private string SearchPromptString = Strings.Text( Strings.ID.GenericText_Search );

        private Color SearchPromptColorIdle
        {
            get { return Color.Gray; }
        }

        private Color SearchPromptColorActive
        {
            get { return Color.Black; }
        }

        /// <summary>
        /// Created once from the control's font and cached in _promptFont. It is null while the
        /// control has no font.
        /// </summary>
        private Font SearchPromptFont
        {
            get
            {
                if( _promptFont == null  &&  Font != null )
                {
                    _promptFont = new Font( Font, FontStyle.Italic );
                }

                return _promptFont;
            }
        }

        /// <summary>
        /// The search state is kept only in the text colour: gray means idle, black means active,
        /// and any other colour counts as neither.
        /// </summary>
        private bool IsSearchPromptIdle
        {
            get { return _searchTextBox.ForeColor == SearchPromptColorIdle; }
        }
        private bool IsSearchPromptActive
        {
            get { return _searchTextBox.ForeColor == SearchPromptColorActive; }
        }
        /// <summary>
        /// The first change after the prompt enables the button and shows the red X. A later change
        /// to empty restores every snapshot row but not the prompt. Non-empty text filters the
        /// snapshot; for example, rows Steel, Stainless and Oak with the text "st" leave Steel and
        /// Stainless.
        /// </summary>
        private void SearchTextBox_TextChanged(object sender, EventArgs e)
        {
            if( _searchButton.Enabled == false )
            {
                _searchButton.Enabled = true;
                _searchButton.Image = _searchImage_RedX;
            }
            else if (_searchTextBox.Text == string.Empty)
            {
                ListViewSearch_Reset(false);
            }

            if( _searchTextBox.Text.Length > 0 )
            {
                List<ListViewItem> newListItems = FilterListViewItems( _masterListViewItems, _searchTextBox.Text );
                PopulateListViewFromItems( newListItems );
            }
        }

        /// <summary>
        /// Does a case-insensitive ordinal substring match and keeps the snapshot order. Empty text
        /// matches every row, because IndexOf returns 0 for an empty string.
        /// </summary>
        private List<ListViewItem> FilterListViewItems( List<ListViewItem> currentListItems, string filterText )
        {
            List<ListViewItem> newListItems = new List<ListViewItem>();

            foreach( ListViewItem listItem in currentListItems )
            {
                if( listItem.Text.IndexOf( filterText, StringComparison.OrdinalIgnoreCase ) >= 0 )
                    newListItems.Add( listItem );
            }

            return newListItems;
        }

        /// <summary>
        /// Restores all rows and the prompt, then scrolls the kept selection into view.
        /// </summary>
        private void ClearListViewSearch()
        {
            _listViewMaterials.Focus();
            ListViewSearch_Reset();
            if (_listViewMaterials.SelectedItems.Count == 1)
                _listViewMaterials.SelectedItems[0].EnsureVisible();
        }

        private void SearchButton_Click( object sender, EventArgs e )
        {
            ClearListViewSearch();
        }

        /// <summary>
        /// Clears the box only when it shows the prompt. A null font makes the box use its parent's
        /// font again. TextChanged is attached after the text is cleared, so clearing the prompt
        /// does not trigger filtering.
        /// </summary>
        private void SearchTextBox_GotFocus( object sender, EventArgs e )
        {
            if (_searchTextBox.Text == SearchPromptString)
            {
                _searchTextBox.Text = string.Empty;
                _searchTextBox.ForeColor = SearchPromptColorActive;
                _searchTextBox.Font = null;
            }

            _searchTextBox.TextChanged += SearchTextBox_TextChanged;
        }

        /// <summary>
        /// Empty text returns to the prompt. Non-empty text stays black and its filter stays
        /// applied.
        /// </summary>
        private void SearchTextBox_LostFocus( object sender, EventArgs e )
        {
            _searchTextBox.TextChanged -= SearchTextBox_TextChanged;

            if (_searchTextBox.Text == string.Empty)
            {
                ListViewSearch_SetDefaultTextArea();
            }
        }

        /// <summary>
        /// Printable characters typed in the list are appended to the search box. Control
        /// characters such as Backspace stay with the list. Focusing the box attaches TextChanged
        /// first, so the appended text filters at once; for example, typing "o" over the prompt
        /// leaves only rows containing "o".
        /// </summary>
        private void ListView_KeyPress( object sender, KeyPressEventArgs e )
        {
            if( char.IsControl( e.KeyChar ) )
                return;
            _searchTextBox.Focus();
            _searchTextBox.Text = _searchTextBox.Text + e.KeyChar;
            _searchTextBox.Select( _searchTextBox.Text.Length, 1 );
            e.Handled = true;
        }
        #endregion

        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._labelConsiderList = new System.Windows.Forms.Label();
            this._comboBoxConsiderList = new System.Windows.Forms.ComboBox();
            this._listViewMaterials = new System.Windows.Forms.ListView();
            this._columnHeaderName = (new System.Windows.Forms.ColumnHeader());
            this._buttonOK = new System.Windows.Forms.Button();
            this._buttonCancel = new System.Windows.Forms.Button();
            this._checkBoxFlat = new System.Windows.Forms.CheckBox();
            this._checkBoxApply = new System.Windows.Forms.CheckBox();
            this._buttonMaterial = new System.Windows.Forms.Button();
            this._searchTextBox = new System.Windows.Forms.TextBox();
            this._searchButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // _labelConsiderList
            // 
            this._labelConsiderList.AutoSize = true;
            this._labelConsiderList.Location = new System.Drawing.Point(13, 13);
            this._labelConsiderList.Name = "_labelConsiderList";
            this._labelConsiderList.Size = new System.Drawing.Size(75, 13);
            this._labelConsiderList.TabIndex = 0;
            this._labelConsiderList.Text = "<Material List>";
            // 
            // _comboBoxConsiderList
            // 
            this._comboBoxConsiderList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this._comboBoxConsiderList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._comboBoxConsiderList.FormattingEnabled = true;
            this._comboBoxConsiderList.Location = new System.Drawing.Point(86, 10);
            this._comboBoxConsiderList.Name = "_comboBoxConsiderList";
            this._comboBoxConsiderList.Size = new System.Drawing.Size(245, 21);
            this._comboBoxConsiderList.TabIndex = 1;
            this._comboBoxConsiderList.SelectedIndexChanged += new System.EventHandler(this.OnSelectedConsiderListChanged);
            // 
            // _listViewMaterials
            // 
            this._listViewMaterials.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this._listViewMaterials.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this._columnHeaderName});
            this._listViewMaterials.GridLines = true;
            this._listViewMaterials.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this._listViewMaterials.HideSelection = false;
            this._listViewMaterials.Location = new System.Drawing.Point(16, 84);
            this._listViewMaterials.MultiSelect = false;
            this._listViewMaterials.Name = "_listViewMaterials";
            this._listViewMaterials.ShowGroups = false;
            this._listViewMaterials.Size = new System.Drawing.Size(315, 217);
            this._listViewMaterials.TabIndex = 3;
            this._listViewMaterials.UseCompatibleStateImageBehavior = false;
            this._listViewMaterials.View = System.Windows.Forms.View.Details;
            this._listViewMaterials.DoubleClick += new System.EventHandler(this.OnDoubleClickMaterial);
            // 
            // _columnHeaderName
            // 
            this._columnHeaderName.Text = "";
            this._columnHeaderName.Width = 300;

            // 
            // _buttonOK
            // 
            this._buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._buttonOK.Location = new System.Drawing.Point(175, 313);
            this._buttonOK.Name = "_buttonOK";
            this._buttonOK.Size = new System.Drawing.Size(75, 23);
            this._buttonOK.TabIndex = 4;
            this._buttonOK.Text = "OK";
            this._buttonOK.UseVisualStyleBackColor = true;
            this._buttonOK.Click += new System.EventHandler(this.OnOK);
            // 
            // _buttonCancel
            // 
            this._buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._buttonCancel.Location = new System.Drawing.Point(256, 313);
            this._buttonCancel.Name = "_buttonCancel";
            this._buttonCancel.Size = new System.Drawing.Size(75, 23);
            this._buttonCancel.TabIndex = 5;
            this._buttonCancel.Text = "Cancel";
            this._buttonCancel.UseVisualStyleBackColor = true;
            this._buttonCancel.Click += new System.EventHandler(this.OnCancel);
            // 
            // _checkBoxFlat
            // 
            this._checkBoxFlat.AutoSize = true;
            this._checkBoxFlat.Location = new System.Drawing.Point(16, 61);
            this._checkBoxFlat.Name = "_checkBoxFlat";
            this._checkBoxFlat.Size = new System.Drawing.Size(43, 17);
            this._checkBoxFlat.TabIndex = 8;
            this._checkBoxFlat.Text = "Flat";
            this._checkBoxFlat.UseVisualStyleBackColor = true;
            // 
            // _checkBoxApply
            // 
            this._checkBoxApply.AutoSize = true;
            this._checkBoxApply.Location = new System.Drawing.Point(16, 38);
            this._checkBoxApply.Name = "_checkBoxApply";
            this._checkBoxApply.Size = new System.Drawing.Size(262, 17);
            this._checkBoxApply.TabIndex = 7;
            this._checkBoxApply.Text = "Apply Current Selection to All Associated Materials";
            this._checkBoxApply.UseVisualStyleBackColor = true;
            // 
            // _buttonMaterial
            // 
            this._buttonMaterial.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._buttonMaterial.Location = new System.Drawing.Point(16, 312);
            this._buttonMaterial.Name = "_buttonMaterial";
            this._buttonMaterial.Size = new System.Drawing.Size(75, 23);
            this._buttonMaterial.TabIndex = 6;
            this._buttonMaterial.Text = "Material";
            this._buttonMaterial.UseVisualStyleBackColor = true;
            this._buttonMaterial.Click += new System.EventHandler(this.OnMaterial);
            // 
            // _searchTextBox
            // 
            this._searchTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this._searchTextBox.Location = new System.Drawing.Point(175, 58);
            this._searchTextBox.Name = "_searchTextBox";
            this._searchTextBox.Size = new System.Drawing.Size(134, 20);
            this._searchTextBox.TabIndex = 2;
            this._searchTextBox.Text = "<Search>";
            // 
            // _searchButton
            // 
            this._searchButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._searchButton.Location = new System.Drawing.Point(309, 57);
            this._searchButton.Name = "_searchButton";
            this._searchButton.Size = new System.Drawing.Size(22, 22);
            this._searchButton.TabIndex = 9;
            this._searchButton.UseVisualStyleBackColor = true;
            // 
            // MaterialPickerForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._searchButton);
            this.Controls.Add(this._searchTextBox);
            this.Controls.Add(this._buttonMaterial);
            this.Controls.Add(this._checkBoxApply);
            this.Controls.Add(this._checkBoxFlat);
            this.Controls.Add(this._buttonCancel);
            this.Controls.Add(this._buttonOK);
            this.Controls.Add(this._listViewMaterials);
            this.Controls.Add(this._comboBoxConsiderList);
            this.Controls.Add(this._labelConsiderList);
            this.Name = "MaterialPickerForm";
            this.Size = new System.Drawing.Size(349, 348);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region Fields

        /// <summary>
        /// Hosts the drop-down. When it is null, closing only updates the result fields.
        /// </summary>
        private IWindowsFormsEditorService _edSvc;
        private MaterialSelectionFilterBase _materialSelectionFilter;
        private MaterialPickerOptions _formOptions;
        private ConsiderList _considerList;
        private IInventoryMaterial _material;
        private bool _isFlat;
        private bool _applyToAllMaterials;
        private DialogResult _dialogResult;
        private IFacilityAccessor _facilityAccessor;
        /// <summary>
        /// Every constructor assigns this again, so the initializer only matters to code that runs
        /// earlier.
        /// </summary>
        private List<ConsiderList> _ignoredConsiderLists = new List<ConsiderList>();
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label _labelConsiderList;
        private System.Windows.Forms.ComboBox _comboBoxConsiderList;
        private System.Windows.Forms.ListView _listViewMaterials;
        private System.Windows.Forms.Button _buttonOK;
        private System.Windows.Forms.Button _buttonCancel;
        private ColumnHeader _columnHeaderName;
        private CheckBox _checkBoxFlat;
        private CheckBox _checkBoxApply;
        private Button _buttonMaterial;
        /// <summary>
        /// Set from the options in Init. The two IsSelected flags are rewritten by CloseControl.
        /// </summary>
        private bool _noneIsConsiderListOption;
        private bool _noneIsSelected;
        private bool _autoIsConsiderListOption;
        private bool _autoIsSelected;
        private TextBox _searchTextBox;
        private Button _searchButton;
        private Image _searchImage_RedX;
        private Image _searchImage_Magnify;
        /// <summary>
        /// Null until ListViewSearch_Initialize first runs, which is why ListViewSearch_Reset
        /// checks for null.
        /// </summary>
        private List<ListViewItem> _masterListViewItems;
        /// <summary>
        /// The cached italic prompt font created by SearchPromptFont.
        /// </summary>
        private Font _promptFont;
        #endregion
    }
}
