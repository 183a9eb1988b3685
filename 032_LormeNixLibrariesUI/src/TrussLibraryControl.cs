/*
 * A WinForms user control that shows truss records in a DevExpress grid, with a rendering pane
 * above it that previews the truss when exactly one row is selected. The constructor picks which
 * toolbar controls are visible and wires their click handlers. The Load event then builds a
 * TrussLibraryViewModel, binds the grid to its TrussesFilteredByLibrary list, fills the library
 * combo box and sets the duplicates toggle from the block settings. Every change to grid focus,
 * row count or selection goes through UpdateSelectedTrusses, which passes the selection to the
 * view model and redraws the preview. The grid layout is restored from an XML file in the
 * configured Programs folder on load, and the closing handler saves the layout back to that file
 * along with the block settings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using LormeNix.Configuration;
using LormeNix.BusinessControls.UI;
using LormeNix.BusinessControls.UI.WinForms;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Utilities.Comparers;
using LormeNix.Geometry;
using LormeNix.Infrastructure.Entity;
using LormeNix.Libraries.BusinessEntities;
using LormeNix.Libraries.BusinessLogic;
using LormeNix.Libraries.BusinessManagers;
using LormeNix.Libraries.Utilities;
using LormeNix.TrussBase;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace LormeNix.Libraries.UI
{
    /// <summary>
    /// The control owns the grid, the navigator and the render pane. Data and commands come from
    /// the view model, which LoadGrid creates during the Load event, so most members can only be
    /// used once Load has run.
    /// </summary>
    public class TrussLibraryControl :
        System.Windows.Forms.UserControl
    {
        /// <summary>
        /// LoadGrid always replaces this with a new view model built from the control, so a value
        /// assigned through ViewModel before Load is overwritten.
        /// </summary>
        private TrussLibraryViewModel viewModel;
        /// <summary>
        /// Stays null until LoadGridColumns has built the final column set, because the checkbox
        /// selection is created after the columns.
        /// </summary>
        private GridCheckBoxSelection selection;
        /// <summary>
        /// Set only by LibrarySelectionComboBox_Selection from the combo index: 0 gives
        /// AllLibraries, 1 gives Unassigned and any higher index gives SpecificLibraryName.
        /// </summary>
        public TrussLibraryControl.LibraryTypes libraryType;
        /// <summary>
        /// The set of trusses to be displayed.
        /// </summary>

        private IEnumerable<Guid> trussGuids;
        /// <summary>
        /// Stored from the constructor argument; this control only exposes it through
        /// ShowObsoleteTrusses and never reads it itself.
        /// </summary>
        private bool showObsoleteTrusses;
        /// <summary>
        /// UpdateSelectedTrusses replaces this with a new list on every grid focus, row-count or
        /// selection event, so a list assigned through the setter lasts only until the next such
        /// event.
        /// </summary>
        private List<TrussMetaData> selectedTrusses;
        /// <summary>
        /// Copied into gridView.OptionsSelection.MultiSelect once, in LoadGrid, so changing it
        /// after Load does not change the grid. The designer's MultiSelect = true is overridden by
        /// this value.
        /// </summary>
        private bool multiSelect;
        /// <summary>
        /// Remembered across rebuilds of the combo box so UpdateComboBoxWithLatestTrussLibraryNames
        /// can select the same library name again.
        /// </summary>
        private string selectedLibraryName;
        /// <summary>
        /// A single instance is reused for every import. Both import handlers overwrite
        /// AllowDuplicateTrusses and SelectionType before each ImportCommand call, so no value
        /// carries over from an earlier import.
        /// </summary>
        TrussLibraryViewModel.ImportArgs importArgs = new TrussLibraryViewModel.ImportArgs();
        #region Control Properties

        internal TrussLibraryViewModel ViewModel
        {
            get => viewModel;
            set => viewModel = value;
        }

        internal GridCheckBoxSelection Selection => selection;

        internal IEnumerable<Guid> TrussGuids
        {
            get => trussGuids;
            set => trussGuids = value;
        }

        internal bool ShowObsoleteTrusses
        {
            get => showObsoleteTrusses;
            set => showObsoleteTrusses = value;
        }

        /// <summary>
        /// Set of selected trusses, one or more.
        /// </summary>
        public List<TrussMetaData> SelectedTrusses
        {
            get => selectedTrusses;
            set => selectedTrusses = value;
        }
        /// <summary>
        /// Multi-select check box to allow for more than one truss to be selected or limited to one.
        /// </summary>
        public bool MultiSelect
        {
            get => multiSelect;
            set => multiSelect = value;
        }

        public string SelectedLibraryName
        {
            get => selectedLibraryName;
            set => selectedLibraryName = value;
        }

        /// <summary>
        /// A thin wrapper over the combo index. Setting it to a different index raises
        /// SelectedIndexChanged, and where LibrarySelectionComboBox_Selection is wired that reloads
        /// the trusses for the new library.
        /// </summary>
        int SelectedLibrariesPosition
        {
            get { return librarySelectionComboBox.SelectedIndex; }
            set { librarySelectionComboBox.SelectedIndex = value; }
        }
        #endregion

        #region Constructors and Initialization
        /// <summary>
        /// Chains with a null guid list, all controls shown, not library-only, obsolete trusses
        /// shown and multiselect on. The null list is what makes the combo box and the
        /// manage-libraries button appear.
        /// </summary>
        public TrussLibraryControl()
            : this(null, true, false, true, true)
        { }

        /// <summary>
        /// The constructor used to created a library control for trusses on a block.
        /// </summary>
        /// <param name="trussGuidsForGrid">A list of truss ids to set the grid's data source to</param>
        /// <param name="showControls">A bool for whether or not all the control buttons & combobox should be shown</param>
        /// <param name="showOnlyLibraryControls">A bool for whether or not only the trusslibrary specific control buttons & combobox should be shown; can not be true if showLibraryControls is false.</param>
        /// <param name="showObsoleteTrussesInGrid">A bool that when true, will show the trusses defined on the Systems model as obsolete, even if not defined as isObsolete on the Truss object</param>
        /// <param name="multiSelectTrusses">A bool for whether or not mulitselect truss operations should be allowed.</param>
        public TrussLibraryControl(IEnumerable<Guid> trussGuidsForGrid, bool showControls, bool showOnlyLibraryControls, bool showObsoleteTrussesInGrid, bool multiSelectTrusses)
        {
            // ToArray takes a snapshot, so later changes to the caller's sequence, or deferred
            // re-evaluation of a query, do not affect the grid. A null argument stays null, and
            // null later decides whether the library combo and manage button are shown.
            this.TrussGuids = trussGuidsForGrid == null ? null : trussGuidsForGrid.ToArray();
            this.ShowObsoleteTrusses = showObsoleteTrussesInGrid;
            this.MultiSelect = multiSelectTrusses;
            // Must run before HideControls and everything after it, because the button, combo,
            // split container and grid fields are only created inside InitializeComponent.
            InitializeComponent();
            HideControls();
            // Panel1 holds the whole toolbar strip, including the navigator, so hiding it removes
            // every command control at once.
            if (!showControls) { splitContainer_TrussList.Panel1.Hide(); }

            if (!this.DesignMode)
            {
                SetupTrussRenderControl();

                // In library-only mode the navigator is hidden and the combo box is moved to its
                // spot at the left edge. The import, export and duplicate buttons stay hidden from
                // HideControls, and the grid gets no context menu.
                if (showOnlyLibraryControls)
                {
                    this.navigator.Visible = false;
                    this.librarySelectionComboBox.Visible = true;
                    this.librarySelectionComboBox.Location = new Point(0, 3);
                    this.librarySelectionComboBox.SelectedIndexChanged += new EventHandler(LibrarySelectionComboBox_Selection);
                }

                else
                {
                    // Full mode: the import, export, import-folder and duplicates buttons get
                    // their images and handlers. The combo and manage button are added only when
                    // no fixed guid list was given.
                    buttonExport.Image = Resource.Image_ExportTruss;
                    buttonExport.Visible = true;
                    buttonExport.Click += new EventHandler(buttonExport_Click);

                    buttonImport.Image = Resource.Image_Import;
                    buttonImport.Visible = true;
                    buttonImport.Click += new EventHandler(buttonImport_Click);

                    buttonImportFolder.Image = Resource.Image_ImportFolder;
                    buttonImportFolder.Visible = true;
                    buttonImportFolder.Click += new EventHandler(buttonImportFolder_Click);

                    buttonAllowDuplicates.Image = Resource.Icon_DenyDuplicates.ToBitmap();
                    buttonAllowDuplicates.Visible = true;
                    buttonAllowDuplicates.Click += new EventHandler(buttonAllowDuplicates_Click);

                    // A null guid list means the grid is not limited to a fixed set, so library
                    // filtering and library management are offered.
                    if (trussGuids == null)
                    {
                        this.librarySelectionComboBox.Visible = true;
                        this.librarySelectionComboBox.SelectedIndexChanged += new EventHandler(LibrarySelectionComboBox_Selection);

                        this.buttonManageLibraries.Image = Resource.Icon_ManageLibraries.ToBitmap();
                        this.buttonManageLibraries.Visible = true;
                        this.buttonManageLibraries.Click += new EventHandler(ButtonManageLibraries_Click);
                    }

                    // The open-in-elevation context menu is only added in full mode.
                    this.gridView.PopupMenuShowing += GridView_PopupMenuShowing;
                }

                // Grid setup is deferred to Load, so the view model, the data binding and the
                // columns do not exist until the control is first shown.
                this.Load += new System.EventHandler(this.TrussLibraryControl_Load);
            }
        }

        /// <summary>
        /// Initially hide any of the nav and command buttons that were added
        /// in the Form Designer so they are not displayed before the code below
        /// can adjust the settings to be used anc correspond to the current settings. 
        /// A control button needs to be hidden if it is not be supported by current 
        /// usage such as in a stand alone instance or via a new block. 
        /// </summary>        
        private void HideControls()
        {
            // The navigator is not hidden here; it stays visible unless the constructor hides it
            // in library-only mode.
            this.buttonAllowDuplicates.Hide();
            this.buttonExport.Hide();
            this.buttonImport.Hide();
            this.buttonImportFolder.Hide();
            this.librarySelectionComboBox.Hide();
            this.buttonManageLibraries.Hide();
        }

        /// <summary>
        /// Assigns new brushes with the same ARGB values that InitializeComponent uses. It also
        /// sets values the designer does not: AutoSize with GrowAndShrink, the window back colour,
        /// Dock Fill, an 874 by 268 size and TabIndex 1. The returned reference is the
        /// trussRenderCtrl field itself.
        /// </summary>
        private TrussRenderingWinFormControl SetupTrussRenderControl()
        {
            System.Windows.Media.SolidColorBrush e_bearingFill = new System.Windows.Media.SolidColorBrush();
            System.Windows.Media.SolidColorBrush e_bearingStroke = new System.Windows.Media.SolidColorBrush();
            System.Windows.Media.SolidColorBrush e_memberFill = new System.Windows.Media.SolidColorBrush();
            System.Windows.Media.SolidColorBrush e_memberStroke = new System.Windows.Media.SolidColorBrush();
            System.Windows.Media.SolidColorBrush e_plateFill = new System.Windows.Media.SolidColorBrush();
            System.Windows.Media.SolidColorBrush e_plateStroke = new System.Windows.Media.SolidColorBrush();
            e_bearingFill.Color = System.Windows.Media.Color.FromArgb(((byte)(255)), ((byte)(211)), ((byte)(211)), ((byte)(211)));
            e_bearingStroke.Color = System.Windows.Media.Color.FromArgb(((byte)(255)), ((byte)(0)), ((byte)(0)), ((byte)(0)));
            e_memberFill.Color = System.Windows.Media.Color.FromArgb(((byte)(255)), ((byte)(245)), ((byte)(222)), ((byte)(179)));
            e_memberStroke.Color = System.Windows.Media.Color.FromArgb(((byte)(255)), ((byte)(165)), ((byte)(42)), ((byte)(42)));
            e_plateFill.Color = System.Windows.Media.Color.FromArgb(((byte)(255)), ((byte)(192)), ((byte)(192)), ((byte)(192)));
            e_plateStroke.Color = System.Windows.Media.Color.FromArgb(((byte)(255)), ((byte)(0)), ((byte)(0)), ((byte)(255)));

            this.trussRenderCtrl.AutoSize = true;
            this.trussRenderCtrl.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.trussRenderCtrl.BackColor = System.Drawing.SystemColors.Window;
            this.trussRenderCtrl.BearingFill = e_bearingFill;
            this.trussRenderCtrl.BearingOpacity = 1;
            this.trussRenderCtrl.BearingStroke = e_bearingStroke;
            this.trussRenderCtrl.BearingStrokeThickness = 0.09;
            this.trussRenderCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trussRenderCtrl.Location = new System.Drawing.Point(0, 0);
            this.trussRenderCtrl.MemberFill = e_memberFill;
            this.trussRenderCtrl.MemberOpacity = 1;
            this.trussRenderCtrl.MemberStroke = e_memberStroke;
            this.trussRenderCtrl.MemberStrokeThickness = 0.09;
            this.trussRenderCtrl.Name = "trussRenderCtrl";
            this.trussRenderCtrl.PlateFill = e_plateFill;
            this.trussRenderCtrl.PlateOpacity = 0.5;
            this.trussRenderCtrl.PlateStroke = e_plateStroke;
            this.trussRenderCtrl.PlateStrokeThickness = 0.09;
            this.trussRenderCtrl.Size = new System.Drawing.Size(874, 268);
            this.trussRenderCtrl.TabIndex = 1;
            this.trussRenderCtrl.Truss = null;
            this.trussRenderCtrl.TrussRenderingMethod = TrussRenderingMethod.MinimalRender;

            return trussRenderCtrl;
        }

        /// <summary>
        /// Computed from the configuration on each access. The Load and closing handlers use it the
        /// same way, so the layout saved on close is the one restored on the next load.
        /// </summary>
        private string GridLayoutFilePath
        {
            get
            {
                string programsFolder = ConfigLibrary.GetCurrentConfigurationData("Programs");
                string fileName = "LibrariesGridLayout.xml";
                string result = Path.Combine(programsFolder, fileName);
                return result;
            }
        }

        private void TrussLibraryControl_Load(object sender, EventArgs e)
        {
            // Order matters: LoadGrid creates the view model that the combo rebuild reads. Setting
            // SelectedIndex to 0 afterwards forces the first entry, which the selection handler
            // maps to AllLibraries, and raises the reload where that handler is wired. The combo
            // steps expect the view model to supply at least one library name.
            LoadGrid();
            UpdateComboBoxWithLatestTrussLibraryNames();
            this.librarySelectionComboBox.SelectedIndex = 0;
            // A missing BlockSettings object is treated as denying duplicates. The button image
            // and tooltip are then set to match the flag.
            importArgs.AllowDuplicateTrusses = this.viewModel.BlockSettings != null && this.viewModel.BlockSettings.AllowDuplicates;
            if (importArgs.AllowDuplicateTrusses)
            {
                this.buttonAllowDuplicates.Image = Resource.Icon_AllowDuplicates.ToBitmap();
                this.defaultToolTipController1.SetToolTip(this.buttonAllowDuplicates, Resource.CommandAllowDuplicates);
            }
            else
            {
                this.buttonAllowDuplicates.Image = Resource.Icon_DenyDuplicates.ToBitmap();
                this.defaultToolTipController1.SetToolTip(this.buttonAllowDuplicates, Resource.CommandDenyDuplicates);
            }
            RefreshUIButtons();
        }

        private void LoadGrid()
        {
            // Forces the grid to initialize before its layout is restored. The layout is restored
            // before the data source and LoadGridColumns, so LoadGridColumns can reconcile the
            // restored columns with the current column settings.
            this.gridControl.ForceInitialize();
            viewModel = new TrussLibraryViewModel(this);
            if (!this.DesignMode && File.Exists(GridLayoutFilePath))
            {
                gridControl.MainView.RestoreLayoutFromXml(GridLayoutFilePath, OptionsLayoutBase.FullLayout);
            }
            // The grid binds to the view model's filtered collection, so library switches inside
            // the view model change the rows without rebinding here.
            this.gridControl.DataSource = viewModel.TrussesFilteredByLibrary;
            this.gridControl.RefreshDataSource();
            InitializeNavigator();
            
            // grid view behaviors customization
            this.gridView.OptionsBehavior.ImmediateUpdateRowPosition = false;
            // Keeps the focused row on the same record when the data source updates, instead of
            // jumping to another row.
            this.gridView.OptionsBehavior.KeepFocusedRowOnUpdate = true;
            this.gridView.OptionsDetail.EnableMasterViewMode = false;            
            this.gridView.OptionsFilter.AllowFilterEditor = true;
            this.gridView.OptionsFilter.AllowMRUFilterList = true;
            this.gridView.OptionsFilter.AllowColumnMRUFilterList = true;
            this.gridView.OptionsFilter.UseNewCustomFilterDialog = true;

            this.gridView.OptionsNavigation.AutoFocusNewRow = true;
            this.gridView.OptionsNavigation.AutoMoveRowFocus = true;
            this.gridView.OptionsNavigation.UseOfficePageNavigation = true;
            this.gridView.OptionsNavigation.UseTabKey = true;
            // Overrides the designer's MultiSelect = true with the constructor's choice.
            this.gridView.OptionsSelection.MultiSelect = this.MultiSelect;
            this.gridView.OptionsSelection.MultiSelectMode = GridMultiSelectMode.RowSelect;
            // gridView layout customization
            this.gridView.OptionsView.ColumnAutoWidth = false;
            this.gridView.OptionsView.EnableAppearanceEvenRow = true;
            this.gridView.OptionsView.EnableAppearanceOddRow = true;
            this.gridView.Appearance.EvenRow.BackColor = System.Drawing.Color.Beige;
            // The auto-filter row uses display text (see the column FilterMode), so it filters on
            // the unit-formatted values produced by GridView_CustomColumnDisplayText.
            this.gridView.OptionsView.ShowAutoFilterRow = true;

            // add event handlers
            this.gridView.CustomColumnDisplayText += new CustomColumnDisplayTextEventHandler(GridView_CustomColumnDisplayText);
            // Only the Label column has SortMode.Custom, so this handler only changes the sort of
            // that column.
            this.gridView.CustomColumnSort += new CustomColumnSortEventHandler(GridView_CustomColumnSort);
            this.gridView.FocusedRowChanged += new FocusedRowChangedEventHandler(GridView_FocusedRowChanged);
            this.gridView.RowCountChanged += new System.EventHandler(GridView_RowCountChanged);
            this.gridView.RowCellDefaultAlignment += new RowCellAlignmentEventHandler(GridView_RowCellDefaultAlignment);
            this.gridView.SelectionChanged += new DevExpress.Data.SelectionChangedEventHandler(GridView_SelectionChanged);
            this.gridView.CellValueChanged += new CellValueChangedEventHandler(GridView_CellValueChanged);
            this.gridView.ValidatingEditor += new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(this.GridView_ValidatingEditor);

            // Columns are finalized after binding and handler wiring. UpdateSelectedTrusses then
            // sets the initial selection state and preview from whatever row the grid has
            // selected.
            LoadGridColumns();
            UpdateSelectedTrusses();
        }

        private void LoadGridColumns()
        {
            // The dictionary is keyed by field name; the cleanup loop below depends on this when
            // it checks each grid column's FieldName.
            Dictionary<string, SingleColumnSetting> columnSettingsDictionary = Infrastructure.ManagerBC.TrussLibraryFieldManagerBC.GenerateGridColumns();

            foreach (SingleColumnSetting setting in columnSettingsDictionary.Values)
            {
                // The column may already exist from the restored XML layout. Only a newly added
                // column is best-fitted, so restored columns keep their saved widths.
                GridColumn column = gridView.Columns.ColumnByFieldName(setting.PropertyToBind);
                string headerText = Resource.ResourceManager.GetString(setting.HeaderResourceKey);
                if (column == null)
                {
                    gridView.Columns.AddVisible(setting.PropertyToBind, headerText);
                    column = gridView.Columns.ColumnByFieldName(setting.PropertyToBind);
                    column.BestFit();
                }
                // The caption is always refreshed from resources, so a restored layout cannot keep
                // an outdated header text.
                column.Caption = headerText;
                if (setting.TooltipResourceKey != null)
                {
                    column.ToolTip = Resource.ResourceManager.GetString(setting.TooltipResourceKey);
                }

                column.OptionsFilter.AllowAutoFilter = true;
                column.OptionsFilter.ImmediateUpdateAutoFilter = true;
                column.FilterMode = ColumnFilterMode.DisplayText;

                // Only Label, Comments and Obsolete are editable, matching the three fields
                // handled in GridView_CellValueChanged. Label alone uses the custom comparer;
                // every other column is read-only and sorted by value.
                if (setting.PropertyToBind == "Label")
                {
                    column.SortMode = ColumnSortMode.Custom;
                    column.OptionsColumn.AllowEdit = true;
                }
                else if (setting.PropertyToBind == "Comments")
                {
                    column.SortMode = ColumnSortMode.Value;
                    column.OptionsColumn.AllowEdit = true;
                }
                else if (setting.PropertyToBind == "Obsolete")
                {
                    column.SortMode = ColumnSortMode.Value;
                    column.OptionsColumn.AllowEdit = true;
                }
                else
                {
                    column.SortMode = ColumnSortMode.Value;
                    column.OptionsColumn.AllowEdit = false;
                }

                // GridView_CustomColumnDisplayText reads this tag to find the column's display
                // units.
                column.Tag = setting;
            }

            // remove columns no longer used - this is for loading layout from disk where columns are not handled dynamically
            for (int i = 0; i < gridView.Columns.Count; ++i)
            {
                GridColumn gridColumn = gridView.Columns[i];
                if (!columnSettingsDictionary.ContainsKey(gridColumn.FieldName))
                {
                    // Decrementing i after RemoveAt is needed because later columns shift down.
                    // For example, removing index 2 of 5 moves old index 3 to 2; i becomes 1 and
                    // the loop's increment brings it back to 2, so no column is skipped.
                    gridView.Columns.RemoveAt(i);
                    --i;
                }
            }

            // Built only after the column set is final.
            this.selection = new GridCheckBoxSelection(gridView);
        }

        private void InitializeNavigator()
        {
            // The grid's own navigator is turned off; the separate toolbar navigator drives the
            // grid instead.
            this.gridControl.UseEmbeddedNavigator = false;
            this.navigator.NavigatableControl = this.gridControl;
            this.navigator.ButtonClick += Navigator_ButtonClick;

            // This subscription is removed again in Dispose.
            defaultToolTipController1.DefaultController.BeforeShow += ToolTipController_BeforeShow;
            defaultToolTipController1.SetToolTip(this.buttonExport, Resource.CommandExport);
            defaultToolTipController1.SetToolTip(this.buttonImport, Resource.CommandImport);
            defaultToolTipController1.SetToolTip(this.buttonImportFolder, Resource.CommandImportFolder);
            // Starts in the deny state; TrussLibraryControl_Load switches it when the block
            // settings allow duplicates.
            defaultToolTipController1.SetToolTip(this.buttonAllowDuplicates, Resource.CommandDenyDuplicates);
            defaultToolTipController1.SetToolTip(this.buttonManageLibraries, Resource.CommandManageLibraries);
        }

        /// <summary>
        /// Rebuilds the items from the view model's names and selects the index of the name that
        /// was selected before. Clearing the items resets the index to -1, so if that name is gone
        /// the first entry is chosen. Example: the previous name is at index 2 of the new list, so
        /// index 2 is selected; if it was removed, index 0 is selected.
        /// </summary>
        public void UpdateComboBoxWithLatestTrussLibraryNames()
        {
            string previousLibraryName = this.selectedLibraryName;
            this.librarySelectionComboBox.Items.Clear();
            for (int index = 0; index < viewModel.TrussLibraryNames.Count(); index++)
            {
                this.librarySelectionComboBox.Items.Add(this.viewModel.TrussLibraryNames[index]);

                if (viewModel.TrussLibraryNames[index] == previousLibraryName)
                {
                    SelectedLibrariesPosition = index;
                }
            }

            if (SelectedLibrariesPosition == -1 || SelectedLibrariesPosition > viewModel.TrussLibraryNames.Count())
            {
                SelectedLibrariesPosition = 0;
            }

            // SelectedLibraryName is refreshed from the combo's actual selection, which may differ
            // from the previous name if that name was removed.
            SelectedLibraryName = this.librarySelectionComboBox.SelectedItem.ToString();
        }
        #endregion

        #region Event Handling
        /// <summary>
        /// The dialog is modal. The combo is rebuilt after it closes so added, renamed or removed
        /// libraries appear, and the earlier library stays selected while its name still exists.
        /// </summary>
        private void ButtonManageLibraries_Click(object sender, EventArgs e)
        {
            LibraryEditDialog libraryEditDialog = new LibraryEditDialog(this, viewModel, Resource.CommandManageLibraries, "", null);
            libraryEditDialog.ShowDialog();
            this.UpdateComboBoxWithLatestTrussLibraryNames();
        }

        /// <summary>
        /// Expects the first two combo entries to stand for all libraries and unassigned trusses.
        /// The type and name are both set before LoadTrussesForSelectedLibrary so the view model
        /// loads using the new values.
        /// </summary>
        private void LibrarySelectionComboBox_Selection(object sender, EventArgs e)
        {
            if (SelectedLibrariesPosition == 0)
            {
                libraryType = TrussLibraryControl.LibraryTypes.AllLibraries;
            }
            else if (SelectedLibrariesPosition == 1)
            {
                libraryType = TrussLibraryControl.LibraryTypes.Unassigned;
            }
            else
            {
                libraryType = TrussLibraryControl.LibraryTypes.SpecificLibraryName;
            }

            SelectedLibraryName = this.librarySelectionComboBox.SelectedItem.ToString();

            viewModel.LoadTrussesForSelectedLibrary();
        }

        /// <summary>
        /// Searches the combo items by exact, case-sensitive string match and takes the first hit,
        /// skipping items that are not strings. If no item matches, the selection is left
        /// unchanged. Setting SelectedIndex raises the change event and its reload; assigning the
        /// same index again through SelectedLibrariesPosition does not change the index a second
        /// time.
        /// </summary>
        internal void ChangeLibrarySelection(string updatedLibraryName)
        {
            int indexToChange = -1;
            string libraryName = String.Empty;
            for (int index = 0; index < this.librarySelectionComboBox.Items.Count; index++)
            {
                var item = this.librarySelectionComboBox.Items[index];
                if (item is string)
                {
                    var s = (string)item;
                    if (s == updatedLibraryName)
                    {
                        indexToChange = index;
                        libraryName = s;
                        break;
                    }
                }
            }

            if (indexToChange != -1)
            {
                this.librarySelectionComboBox.SelectedIndex = indexToChange;
                SelectedLibrariesPosition = indexToChange;
                SelectedLibraryName = libraryName;
            }
        }

        /// <summary>
        /// Has a FormClosing signature so a host form can attach it. Each close overwrites the
        /// layout file and stores the current block settings under the view model's BlocksID.
        /// </summary>
        internal void TrussLibraryControl_Closing(object sender, FormClosingEventArgs e)
        {
            if (!this.DesignMode)
            {
                gridControl.MainView.SaveLayoutToXml(GridLayoutFilePath, OptionsLayoutBase.FullLayout);
                Infrastructure.ManagerBC.SettingsManagerBC.Update<TrussLibraryBlockSettings>(viewModel.BlocksID, SettingsOwnerType.TrussLibraryBlock, null, viewModel.BlockSettings);
            }
        }
        
        /// <summary>
        /// Writes the selected truss into a temporary directory and starts UI.exe from the Programs
        /// folder with the truss paths and ID. It then waits asynchronously for a message on a
        /// local queue before reloading the truss list. If the process fails to start, an error box
        /// is shown and no wait is set up.
        /// </summary>
        private void OnOpenInElevation_Click(object sender, EventArgs args)
        {
            TrussMetaData trussData = viewModel.SelectedTruss;
            string tempDirectoryLocation = TrussObjectUtils.GetTemporaryDirectory();
            string programsFolder = ConfigLibrary.GetCurrentConfigurationData("Programs");

            string tempTmdlLocation = Path.Combine(tempDirectoryLocation, Path.GetRandomFileName() + ".tmdl");
            // Quotes are added so paths containing spaces reach the program as a single argument.
            // Each value follows its switch directly, with no space between them.
            tempTmdlLocation = "\"" + tempTmdlLocation + "\"";
            string tempTreLocation = Path.Combine(tempDirectoryLocation, trussData.Label + ".tre");
            tempTreLocation = "\"" + tempTreLocation + "\"";
            string programName = "UI.exe";

            // The truss file is written before the process starts, so the program finds the file
            // when it launches.
            TrussObjectUtils.WriteTruss(trussData.TrussID, trussData.Label, tempDirectoryLocation);

            Process process = new Process();
            process.StartInfo.FileName = Path.Combine(programsFolder, programName);
            process.StartInfo.Arguments = string.Format("-j{0} -trussName{1} -trussID{2} -trussLib", tempTmdlLocation, tempTreLocation, trussData.TrussID);
            process.StartInfo.CreateNoWindow = true;
            process.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
            try
            {
                if(!process.Start())
                {
                    // A false return is turned into an exception so it is reported through the
                    // same message box as a Win32 failure from Start.
                    throw new Exception("Process did not start correctly.");
                }
            }
            catch (Exception ex)
            {
                process.Dispose();
                XtraMessageBox.Show(ex.Message, Resource.OpenInElevation, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Disposing the Process object releases only this handle; it does not end the external
            // program.
            process.Dispose();
            var queueManager = new TaskMessageQueueManager();
            // The ".\private$\" prefix addresses a private queue on the local machine.
            System.Messaging.MessageQueue taskQueue = queueManager.getQueue(".\\private$\\TaskNotifications");
            // The completion message is awaited off the UI thread, so a program that crashes or
            // never posts does not hang the library. The list reloads, on the UI thread, only
            // after the external program posts to the TaskNotifications queue.
            taskQueue.ReceiveCompleted += (s, e) =>
            {
                // EndReceive completes the asynchronous receive. The message content is not
                // inspected, so any message on the queue triggers the reload.
                System.Messaging.Message receivedCompletionMessage = taskQueue.EndReceive(e.AsyncResult);
                // Checked because the handler runs on a thread-pool thread and the control may
                // have been closed while the external program ran. BeginInvoke then moves the
                // reload onto the UI thread.
                if (!IsDisposed)
                {
                    BeginInvoke(new Action(() =>
                    {
                        viewModel.UpdateTrussList();
                        viewModel.LoadTrussesForSelectedLibrary();
                    }));
                }
            };
            // BeginReceive is called once and not again, so each click handles at most one
            // completion message.
            taskQueue.BeginReceive();
        }

        /// <summary>
        /// Gives the navigator's Append and Remove buttons the import and delete tooltips. Every
        /// other tooltip keeps its own text, and all tooltips are drawn rounded.
        /// </summary>
        private void ToolTipController_BeforeShow(object sender, ToolTipControllerShowEventArgs e)
        {
            e.Rounded = true;
            NavigatorButton button = e.SelectedObject as NavigatorButton;
            if (button != null)
            {
                switch (button.ButtonType)
                {
                    case NavigatorButtonType.Append: e.ToolTip = Resource.CommandImport; break;
                    case NavigatorButtonType.Remove: e.ToolTip = Resource.CommandDelete; break;
                    default: break;
                }
            }
        }

        /// <summary>
        /// A new menu item is created each time the menu opens, and only when the click is on a row
        /// and the view model has a selected truss.
        /// </summary>
        private void GridView_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            if (e.HitInfo.InRow && viewModel.SelectedTruss != null)
            {
                DXMenuItem openInElevationItem = new DXMenuItem(Resource.OpenInElevation, OnOpenInElevation_Click);
                e.Menu.Items.Add(openInElevationItem);
            }
        }

        /// <summary>
        /// Only the new value's text is passed, not the row; an Obsolete checkbox therefore arrives
        /// as "True" or "False".
        /// </summary>
        private void GridView_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            switch (e.Column.FieldName)
            {
                case "Label": viewModel.OnTrussLabelChanged(e.Value.ToString()); break;
                case "Comments": viewModel.OnTrussCommentsChanged(e.Value.ToString()); break;
                case "Obsolete": viewModel.OnTrussObsoleteChanged(e.Value.ToString()); break;
                default: break;
            }
            RefreshUIButtons();
        }

        /// <summary>
        /// Only Label edits are validated. The value is passed by ref, so the view model can
        /// rewrite it, and the rewritten text is put back into the editor. ErrorText is what the
        /// grid shows when Valid is false.
        /// </summary>
        private void GridView_ValidatingEditor(object sender, DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs e)
        {
            if (this.gridView.FocusedColumn.FieldName == "Label")
            {
                string errorMessage;
                string value = e.Value.ToString();
                bool valid = this.viewModel.ValidateNewTrussLabel(ref value, out errorMessage);
                e.Valid = valid;
                e.ErrorText = errorMessage;
                e.Value = value;
            }
        }

        private void GridView_InvalidValueException(object sender, DevExpress.XtraEditors.Controls.InvalidValueExceptionEventArgs e)
        {
            // data validation will be processed in the event handlers that contain boolean results
            e.ExceptionMode = DevExpress.XtraEditors.Controls.ExceptionMode.NoAction;
        }

        /// <summary>
        /// Null values and the auto-filter row keep the grid's default text. Otherwise the value's
        /// ToString is used, or, when the column's setting has DisplayUnits, the PropertyFormatter
        /// output for those units.
        /// </summary>
        private void GridView_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            if (e.Value == null || e.ListSourceRowIndex == DevExpress.XtraGrid.GridControl.AutoFilterRowHandle) { return; }
            e.DisplayText = e.Value.ToString();
            var setting = e.Column.Tag as SingleColumnSetting;
            if (setting != null)
            {
                var units = setting.DisplayUnits;
                if (units != null)
                {
                    e.DisplayText = PropertyFormatter.Instance.Format(e.Value, units);
                }
            }
        }

        /// <summary>
        /// Uses IntelligentStringComparer, ignoring case under the current culture, and marks the
        /// event handled so the grid does not fall back to its own ordering.
        /// </summary>
        private void GridView_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            if (e.Column.FieldName == "Label")
            {
                e.Result = IntelligentStringComparer.Compare(e.Value1, e.Value2, StringComparison.CurrentCultureIgnoreCase);
                e.Handled = true;
            }
        }

        private void GridView_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            UpdateSelectedTrusses();
        }

        /// <summary>
        /// Overrides per-cell alignment with the default for every cell and column.
        /// </summary>
        private void GridView_RowCellDefaultAlignment(object sender, RowCellAlignmentEventArgs e)
        {
            e.HorzAlignment = DevExpress.Utils.HorzAlignment.Default;
        }

        /// <summary>
        /// Filtering or a library switch can change the rows without raising a selection event, so
        /// the selection and preview are recomputed here as well.
        /// </summary>
        private void GridView_RowCountChanged(object sender, EventArgs e)
        {
            UpdateSelectedTrusses();
        }

        private void GridView_SelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e)
        {
            UpdateSelectedTrusses();
        }

        /// <summary>
        /// For Remove, the view model's DeleteCommand does the deletion and Handled stops the
        /// navigator from also removing a row itself. SelectFocusedRow then selects the row that
        /// now has focus, so a selection remains after the delete.
        /// </summary>
        private void Navigator_ButtonClick(object sender, NavigatorButtonClickEventArgs e)
        {
            NavigatorButtonType type = e.Button.ButtonType;
            if (type == NavigatorButtonType.Remove)
            {
                viewModel.DeleteCommand.Execute(null);
                SelectFocusedRow();
                e.Handled = true;
            }
            RefreshUIButtons();
        }

        /// <summary>
        /// The single path for selection changes: it rebuilds the list, informs the view model,
        /// then redraws the preview in that order.
        /// </summary>
        private void UpdateSelectedTrusses()
        {
            this.selectedTrusses = GetSelectedTrusses();
            this.viewModel.Trusses_SelectionChanged(selectedTrusses);
            UpdateTrussDrawing(selectedTrusses);
        }
        #endregion

        #region Methods

        /// <summary>
        /// Gets the selected trusses, if any.
        /// </summary>
        /// <returns></returns>
        private List<TrussMetaData> GetSelectedTrusses()
        {
            // Rows that are not TrussMetaData are skipped, so the result is empty rather than null
            // when nothing usable is selected.
            var selectedTrusses = new List<TrussMetaData>();
            var selectedRowHandles = gridView.GetSelectedRows();
            foreach (var rowHandle in selectedRowHandles)
            {
                var truss = gridView.GetRow(rowHandle) as TrussMetaData;
                if (truss != null)
                {
                    selectedTrusses.Add(truss);
                }
            }
            return selectedTrusses;
        }

        /// <summary>
        /// The RowCount check avoids selecting a focused handle in an empty grid.
        /// </summary>
        private void SelectFocusedRow()
        {
            if (gridView.RowCount > 0)
            {
                gridView.SelectRow(gridView.FocusedRowHandle);
            }
        }

        /// <summary>
        /// The preview shows a truss only when exactly one is selected; zero or several selected
        /// trusses set Truss to null, which clears the drawing.
        /// </summary>
        private void UpdateTrussDrawing(List<TrussMetaData> selectedTrusses)
        {
            TrussBase.ITruss truss = null;
            IEnumerable<Point2D> profilePoints = null;
            if (selectedTrusses.Count == 1)
            {
                truss = selectedTrusses[0].TrussObject;
                profilePoints = selectedTrusses[0].ProfilePoints;
            }

            this.trussRenderCtrl.Truss = truss;
        }
        #endregion

        /// <summary>
        /// RefreshUIButtons re-enables the command buttons afterwards.
        /// </summary>
        private void buttonExport_Click(object sender, EventArgs e)
        {
            this.viewModel.ExportCommand.Execute(null);
            RefreshUIButtons();
        }

        /// <summary>
        /// The duplicates flag is read from the block settings at click time, so a toggle made just
        /// before the import applies to it.
        /// </summary>
        private void buttonImport_Click(object sender, EventArgs e)
        {
            importArgs.AllowDuplicateTrusses = this.viewModel.BlockSettings.AllowDuplicates;
            importArgs.SelectionType = TrussLibraryViewModel.SelectionType.Files;
            this.viewModel.ImportCommand.Execute(importArgs);
            RefreshUIButtons();
        }

        private void buttonImportFolder_Click(object sender, EventArgs e)
        {
            importArgs.AllowDuplicateTrusses = this.viewModel.BlockSettings.AllowDuplicates;
            importArgs.SelectionType = TrussLibraryViewModel.SelectionType.Folder;
            this.viewModel.ImportCommand.Execute(importArgs);
            RefreshUIButtons();
        }

        /// <summary>
        /// Flips the block setting and swaps the icon and tooltip to match. The new value reaches
        /// importArgs on the next import and is stored when the closing handler runs.
        /// </summary>
        private void buttonAllowDuplicates_Click(object sender, EventArgs e)
        {
            this.viewModel.BlockSettings.AllowDuplicates = !this.viewModel.BlockSettings.AllowDuplicates;
            if (this.viewModel.BlockSettings.AllowDuplicates)
            {
                this.buttonAllowDuplicates.Image = Resource.Icon_AllowDuplicates.ToBitmap();
                this.defaultToolTipController1.SetToolTip(this.buttonAllowDuplicates, Resource.CommandAllowDuplicates);
            }
            else
            {
                this.buttonAllowDuplicates.Image = Resource.Icon_DenyDuplicates.ToBitmap();
                this.defaultToolTipController1.SetToolTip(this.buttonAllowDuplicates, Resource.CommandDenyDuplicates);
            }
        }

        /// <summary>
        /// Enables all three buttons unconditionally; no state is checked.
        /// </summary>
        private void RefreshUIButtons()
        {
            buttonExport.Enabled = true;
            buttonImport.Enabled = true;
            buttonImportFolder.Enabled = true;
        }

        /// <summary>
        /// Must be paired with EndImport; otherwise the grid stays in update mode and the layout
        /// stays suspended.
        /// </summary>
        internal void BeginImport()
        {
            this.SuspendLayout();
            this.gridControl.BeginUpdate();
        }

        internal void EndImport()
        {
            this.gridControl.EndUpdate();
            this.ResumeLayout();
        }
        /// <summary>
        /// The members match combo positions: index 0, index 1, and every index from 2 upward.
        /// </summary>
        public enum LibraryTypes
        {
            AllLibraries,
            Unassigned,
            SpecificLibraryName
        }

        /// <summary>
        /// Removes the BeforeShow handler added in InitializeNavigator so the tooltip controller no
        /// longer holds a reference to this control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && defaultToolTipController1 != null)
            {
                defaultToolTipController1.DefaultController.BeforeShow -= ToolTipController_BeforeShow;
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// defaultToolTipController1 is created with this container, so disposing the container
        /// also disposes it.
        /// </summary>
        private IContainer components;

        private DevExpress.XtraGrid.GridControl gridControl;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView;
        private DevExpress.XtraEditors.ControlNavigator navigator;
        private System.Windows.Forms.Button buttonExport;
        /// <summary>
        /// InitializeComponent configures this control and SetupTrussRenderControl configures it
        /// again.
        /// </summary>
        private TrussRenderingWinFormControl trussRenderCtrl;
        private System.Windows.Forms.SplitContainer splitContainer_TrussList;
        private System.Windows.Forms.SplitContainer splitContainer_Main;
        private DevExpress.Utils.DefaultToolTipController defaultToolTipController1;
        private System.Windows.Forms.Button buttonImportFolder;
        private System.Windows.Forms.Button buttonImport;
        private System.Windows.Forms.Button buttonAllowDuplicates;
        private Button buttonManageLibraries;
        private ComboBox librarySelectionComboBox;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Media.SolidColorBrush e_bearingFill = new System.Windows.Media.SolidColorBrush();
            System.Windows.Media.SolidColorBrush e_bearingStroke = new System.Windows.Media.SolidColorBrush();
            System.Windows.Media.SolidColorBrush e_memberFill = new System.Windows.Media.SolidColorBrush();
            System.Windows.Media.SolidColorBrush e_memberStroke = new System.Windows.Media.SolidColorBrush();
            System.Windows.Media.SolidColorBrush e_plateFill = new System.Windows.Media.SolidColorBrush();
            System.Windows.Media.SolidColorBrush e_plateStroke = new System.Windows.Media.SolidColorBrush();
            this.splitContainer_Main = new System.Windows.Forms.SplitContainer();
            this.trussRenderCtrl = new LormeNix.BusinessControls.UI.WinForms.TrussRenderingWinFormControl();
            this.splitContainer_TrussList = new System.Windows.Forms.SplitContainer();
            this.buttonImport = new System.Windows.Forms.Button();
            this.buttonImportFolder = new System.Windows.Forms.Button();
            this.buttonExport = new System.Windows.Forms.Button();
            this.librarySelectionComboBox = new System.Windows.Forms.ComboBox();
            this.buttonManageLibraries = new System.Windows.Forms.Button();
            this.navigator = new DevExpress.XtraEditors.ControlNavigator();
            this.gridControl = new DevExpress.XtraGrid.GridControl();
            this.gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.defaultToolTipController1 = new DevExpress.Utils.DefaultToolTipController(this.components);
            this.buttonAllowDuplicates = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer_Main)).BeginInit();
            this.splitContainer_Main.Panel1.SuspendLayout();
            this.splitContainer_Main.Panel2.SuspendLayout();
            this.splitContainer_Main.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer_TrussList)).BeginInit();
            this.splitContainer_TrussList.Panel1.SuspendLayout();
            this.splitContainer_TrussList.Panel2.SuspendLayout();
            this.splitContainer_TrussList.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer_Main
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.splitContainer_Main, DevExpress.Utils.DefaultBoolean.Default);
            this.splitContainer_Main.BackColor = System.Drawing.SystemColors.Control;
            this.splitContainer_Main.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitContainer_Main.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer_Main.Location = new System.Drawing.Point(0, 0);
            this.splitContainer_Main.Name = "splitContainer_Main";
            this.splitContainer_Main.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer_Main.Panel1
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.splitContainer_Main.Panel1, DevExpress.Utils.DefaultBoolean.Default);
            this.splitContainer_Main.Panel1.Controls.Add(this.trussRenderCtrl);
            // 
            // splitContainer_Main.Panel2
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.splitContainer_Main.Panel2, DevExpress.Utils.DefaultBoolean.Default);
            this.splitContainer_Main.Panel2.BackColor = System.Drawing.Color.White;
            this.splitContainer_Main.Panel2.Controls.Add(this.splitContainer_TrussList);
            this.splitContainer_Main.Size = new System.Drawing.Size(876, 519);
            this.splitContainer_Main.SplitterDistance = 270;
            this.splitContainer_Main.TabIndex = 0;
            // 
            // trussRenderCtrl
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.trussRenderCtrl, DevExpress.Utils.DefaultBoolean.Default);
            e_bearingFill.Color = System.Windows.Media.Color.FromArgb(((byte)(255)), ((byte)(211)), ((byte)(211)), ((byte)(211)));
            this.trussRenderCtrl.BearingFill = e_bearingFill;
            this.trussRenderCtrl.BearingOpacity = 1;
            e_bearingStroke.Color = System.Windows.Media.Color.FromArgb(((byte)(255)), ((byte)(0)), ((byte)(0)), ((byte)(0)));
            this.trussRenderCtrl.BearingStroke = e_bearingStroke;
            this.trussRenderCtrl.BearingStrokeThickness = 0.09;
            this.trussRenderCtrl.Location = new System.Drawing.Point(0, 0);
            e_memberFill.Color = System.Windows.Media.Color.FromArgb(((byte)(255)), ((byte)(245)), ((byte)(222)), ((byte)(179)));
            this.trussRenderCtrl.MemberFill = e_memberFill;
            this.trussRenderCtrl.MemberOpacity = 1;
            e_memberStroke.Color = System.Windows.Media.Color.FromArgb(((byte)(255)), ((byte)(165)), ((byte)(42)), ((byte)(42)));
            this.trussRenderCtrl.MemberStroke = e_memberStroke;
            this.trussRenderCtrl.MemberStrokeThickness = 0.09;
            this.trussRenderCtrl.Name = "trussRenderCtrl";
            e_plateFill.Color = System.Windows.Media.Color.FromArgb(((byte)(255)), ((byte)(192)), ((byte)(192)), ((byte)(192)));
            this.trussRenderCtrl.PlateFill = e_plateFill;
            this.trussRenderCtrl.PlateOpacity = 0.5;
            e_plateStroke.Color = System.Windows.Media.Color.FromArgb(((byte)(255)), ((byte)(0)), ((byte)(0)), ((byte)(255)));
            this.trussRenderCtrl.PlateStroke = e_plateStroke;
            this.trussRenderCtrl.PlateStrokeThickness = 0.09;
            this.trussRenderCtrl.Size = new System.Drawing.Size(150, 150);
            this.trussRenderCtrl.TabIndex = 0;
            this.trussRenderCtrl.Truss = null;
            this.trussRenderCtrl.TrussRenderingMethod = LormeNix.BusinessControls.UI.TrussRenderingMethod.MinimalRender;
            // 
            // splitContainer_TrussList
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.splitContainer_TrussList, DevExpress.Utils.DefaultBoolean.Default);
            this.splitContainer_TrussList.BackColor = System.Drawing.SystemColors.Control;
            this.splitContainer_TrussList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer_TrussList.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer_TrussList.IsSplitterFixed = true;
            this.splitContainer_TrussList.Location = new System.Drawing.Point(0, 0);
            this.splitContainer_TrussList.Name = "splitContainer_TrussList";
            this.splitContainer_TrussList.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer_TrussList.Panel1
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.splitContainer_TrussList.Panel1, DevExpress.Utils.DefaultBoolean.Default);
            this.splitContainer_TrussList.Panel1.BackColor = System.Drawing.SystemColors.Control;
            this.splitContainer_TrussList.Panel1.Controls.Add(this.buttonAllowDuplicates);
            this.splitContainer_TrussList.Panel1.Controls.Add(this.buttonImport);
            this.splitContainer_TrussList.Panel1.Controls.Add(this.buttonImportFolder);
            this.splitContainer_TrussList.Panel1.Controls.Add(this.buttonExport);
            this.splitContainer_TrussList.Panel1.Controls.Add(this.librarySelectionComboBox);
            this.splitContainer_TrussList.Panel1.Controls.Add(this.buttonManageLibraries);
            this.splitContainer_TrussList.Panel1.Controls.Add(this.navigator);
            // 
            // splitContainer_TrussList.Panel2
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.splitContainer_TrussList.Panel2, DevExpress.Utils.DefaultBoolean.Default);
            this.splitContainer_TrussList.Panel2.Controls.Add(this.gridControl);
            this.splitContainer_TrussList.Size = new System.Drawing.Size(874, 243);
            this.splitContainer_TrussList.SplitterDistance = 36;
            this.splitContainer_TrussList.SplitterWidth = 1;
            this.splitContainer_TrussList.TabIndex = 3;
            // 
            // buttonImport
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.buttonImport, DevExpress.Utils.DefaultBoolean.Default);
            this.buttonImport.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.buttonImport.Location = new System.Drawing.Point(347, 3);
            this.buttonImport.Name = "buttonImport";
            this.buttonImport.Size = new System.Drawing.Size(36, 30);
            this.buttonImport.TabIndex = 7;
            // 
            // buttonImportFolder
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.buttonImportFolder, DevExpress.Utils.DefaultBoolean.Default);
            this.buttonImportFolder.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.buttonImportFolder.Location = new System.Drawing.Point(383, 3);
            this.buttonImportFolder.Name = "buttonImportFolder";
            this.buttonImportFolder.Size = new System.Drawing.Size(36, 30);
            this.buttonImportFolder.TabIndex = 6;
            // 
            // buttonExport
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.buttonExport, DevExpress.Utils.DefaultBoolean.Default);
            this.buttonExport.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.buttonExport.Location = new System.Drawing.Point(419, 3);
            this.buttonExport.Name = "buttonExport";
            this.buttonExport.Size = new System.Drawing.Size(36, 30);
            this.buttonExport.TabIndex = 3;
            // 
            // buttonAllowDuplicates
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.buttonAllowDuplicates, DevExpress.Utils.DefaultBoolean.Default);
            this.buttonAllowDuplicates.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.buttonAllowDuplicates.Location = new System.Drawing.Point(455, 3);
            this.buttonAllowDuplicates.Name = "buttonAllowDuplicates";
            this.buttonAllowDuplicates.Size = new System.Drawing.Size(36, 30);
            this.buttonAllowDuplicates.TabIndex = 8;
            // 
            // buttonManageLibraries
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.buttonManageLibraries, DevExpress.Utils.DefaultBoolean.Default);
            this.buttonManageLibraries.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.buttonManageLibraries.Location = new System.Drawing.Point(491, 3);
            this.buttonManageLibraries.Name = "manageLibrariesButton";
            this.buttonManageLibraries.Size = new System.Drawing.Size(36, 30);
            this.buttonManageLibraries.TabIndex = 10;
            // 
            // librarySelectionButton
            //
            this.librarySelectionComboBox.Location = new System.Drawing.Point(527, 3);
            this.librarySelectionComboBox.Name = "librarySelectionButton";
            this.librarySelectionComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.librarySelectionComboBox.Size = new System.Drawing.Size(150, 50);
            this.librarySelectionComboBox.TabIndex = 11;
            // 
            // navigator
            // 
            this.navigator.Appearance.BackColor = System.Drawing.SystemColors.Control;
            this.navigator.Appearance.Options.UseBackColor = true;
            this.navigator.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.navigator.Buttons.Append.Hint = "20";
            this.navigator.Buttons.Append.Visible = false;
            this.navigator.Buttons.CancelEdit.Visible = false;
            this.navigator.Buttons.Edit.Visible = false;
            this.navigator.Buttons.EndEdit.Visible = false;
            this.navigator.Buttons.Remove.ImageIndex = 10;
            this.navigator.Cursor = System.Windows.Forms.Cursors.Default;
            this.navigator.Location = new System.Drawing.Point(0, 3);
            this.navigator.LookAndFeel.UseDefaultLookAndFeel = false;
            this.navigator.LookAndFeel.UseWindowsXPTheme = true;
            this.navigator.Margin = new System.Windows.Forms.Padding(4);
            this.navigator.Name = "navigator";
            this.navigator.NavigatableControl = this.gridControl;
            this.navigator.ShowToolTips = true;
            this.navigator.Size = new System.Drawing.Size(347, 30);
            this.navigator.TabIndex = 4;
            this.navigator.Text = "controlNavigator";
            this.navigator.TextLocation = DevExpress.XtraEditors.NavigatorButtonsTextLocation.Begin;
            this.navigator.TextStringFormat = "Truss {0} of {1}";
            // 
            // gridControl
            // 
            this.gridControl.Dock = DockStyle.Fill;
            this.gridControl.EmbeddedNavigator.TextLocation = DevExpress.XtraEditors.NavigatorButtonsTextLocation.Begin;
            this.gridControl.EmbeddedNavigator.TextStringFormat = "Truss {0} of {1}";
            this.gridControl.Location = new System.Drawing.Point(0, 0);
            this.gridControl.LookAndFeel.SkinName = "Office 2010 Blue";
            this.gridControl.LookAndFeel.UseDefaultLookAndFeel = false;
            this.gridControl.MainView = this.gridView;
            this.gridControl.Name = "gridControl";
            this.gridControl.Size = new System.Drawing.Size(874, 206);
            this.gridControl.TabIndex = 1;
            this.gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView});
            // 
            // gridView
            // 
            this.gridView.Appearance.HeaderPanel.Options.UseTextOptions = true;
            this.gridView.Appearance.HeaderPanel.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            this.gridView.GridControl = this.gridControl;
            this.gridView.Name = "gridView";
            this.gridView.OptionsSelection.MultiSelect = true;
            // 
            // defaultToolTipController1
            // 
            this.defaultToolTipController1.DefaultController.Rounded = true;
            this.defaultToolTipController1.DefaultController.ToolTipType = DevExpress.Utils.ToolTipType.Standard;
            this.defaultToolTipController1.SetAllowHtmlText(this, DevExpress.Utils.DefaultBoolean.Default);
            // 
            // TrussLibraryControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer_Main);
            this.Name = "TrussLibraryControl";
            this.Size = new System.Drawing.Size(876, 519);
            this.splitContainer_Main.Panel1.ResumeLayout(false);
            this.splitContainer_Main.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer_Main)).EndInit();
            this.splitContainer_Main.ResumeLayout(false);
            this.splitContainer_TrussList.Panel1.ResumeLayout(false);
            this.splitContainer_TrussList.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer_TrussList)).EndInit();
            this.splitContainer_TrussList.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
