using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LormeNix.DisplayProperties;
using LormeNix.DisplayProperties.Filters;

namespace LormeNix.UI.Grids
{
    /// <summary>
    /// A property grid pane over a list of display properties (a PropertyGridSingleListStyle):
    /// a header, a drop list of the filters the style offers, a drop list of the listed objects,
    /// a tool bar (sort, advanced, copy and paste, a search box) and the grid that shows the object
    /// chosen in the list. The search runs on a background worker over the listed objects and
    /// shows the ones with a matching property. Derived panes (the main window's properties pane)
    /// add their own buttons and take over the selection, filter and search steps.
    /// </summary>
    public class PropertyGridSingleList : PropertyGridControl
    {
        #region Controls and layout state

        /// <summary>The header line (the style's caption).</summary>
        protected Label lblHeader;
        /// <summary>The listed objects; the one chosen is shown in the grid.</summary>
        protected ComboBox cbxObjectList;
        /// <summary>The filters (display property modifiers) the style offers; entry 0 is "no filter".</summary>
        protected DisplayModifierDropDown displayModifierList;
        /// <summary>The pane's tool bar (sort, advanced, copy, paste, search).</summary>
        protected ToolStrip toolBarGrid;
        /// <summary>The images of the tool bar's buttons.</summary>
        protected ImageList imageListToolBar;
        /// <summary>The search box on the tool bar.</summary>
        protected ToolStripTextBox toolBarSearchText;

        protected ToolStripButton toolBarButtonCategorized;
        protected ToolStripButton toolBarButtonAlphabetical;
        protected ToolStripButton toolBarButtonAdvanced;
        protected ToolStripButton toolBarButtonCopy;
        protected ToolStripButton toolBarButtonPaste;

        protected int marginLeft = 3;
        protected int marginRight = 3;
        protected int marginTop = 3;
        protected int marginBottom = 3;
        /// <summary>Space between the rows of controls.</summary>
        protected int rowSpacing = 3;

        protected bool headerExists = true;
        protected Point headerOrigin;
        protected Size headerSize;

        /// <summary>Whether the object list holds the objects of the current container.</summary>
        protected bool dropListPopulated;
        /// <summary>Whether the tool bar is wanted for what is shown (see MinimumPropertyCountToShowToolbar).</summary>
        protected bool showToolbar;
        /// <summary>When set, the shown objects' current values are stamped as their defaults.</summary>
        protected bool stampValues = true;
        /// <summary>The full list the pane was last given (searches and filters show parts of it).</summary>
        protected DisplayPropertiesBase rootListContainer;

        private PropertyGridSingleListStyle _listStyle;
        private bool _showToolBarSetting = true;
        private bool _settingSearchPrompt;
        private bool _populatingList;
        private Size _preferredSize;
        private int _gridPreferredHeight;
        private Rectangle _filterBounds;
        private Rectangle _listBounds;
        private Rectangle _toolBarBounds;
        private Rectangle _gridBounds;
        private readonly Dictionary<string, bool> _expandedStates = new Dictionary<string, bool>();
        private Type _expandedStatesType;

        #endregion

        public PropertyGridSingleList(PropertyGridSingleListStyle style)
        {
            this.SuspendLayout();
            InitializeComponentControls();
            InitializeForm();
            this.Style = style;
            this.ResumeLayout(false);
        }

        #region Style

        /// <summary>
        /// The list style the pane shows (kept without showing it; SetGridStyle shows a style).
        /// </summary>
        public PropertyGridSingleListStyle Style
        {
            get { return _listStyle; }
            set
            {
                _listStyle = value;
                StoreGridStyle(value);
                this.Text = value != null ? value.CaptionText : string.Empty;
                lblHeader.Text = this.Text;
            }
        }

        /// <summary>
        /// The list style the pane shows.
        /// </summary>
        public new PropertyGridSingleListStyle GridStyle
        {
            get { return _listStyle; }
        }

        /// <summary>
        /// Takes a style and shows its list: a style that is not a list style is shown as a list
        /// of its one object.
        /// </summary>
        public override void SetGridStyle(PropertyGridStyleBase gridStyle)
        {
            PropertyGridSingleListStyle listStyle = gridStyle as PropertyGridSingleListStyle;
            if (listStyle == null && gridStyle != null)
            {
                listStyle = new PropertyGridSingleListStyle(gridStyle.CaptionText, gridStyle.Properties, string.Empty, gridStyle.Controller);
            }
            this.Style = listStyle;
            UpdateSearchForPrompt(true);
            if (listStyle != null)
            {
                displayModifierList.UpdateDropDownItems(listStyle.DisplayPropertyModifiers);
            }
            PopulateDropList();
        }

        public override void InitializeForPropertyGridStyleBase(PropertyGridStyleBase gridStyle)
        {
            SetGridStyle(gridStyle);
        }

        /// <summary>
        /// The display properties the grid shows.
        /// </summary>
        public IDisplayProperties SelectedGridProperties
        {
            get { return grid.SelectedObject as IDisplayProperties; }
        }

        /// <summary>
        /// Set while the properties of a new list are still to be shown: the next population of
        /// the list shows its chosen object even when the chosen index stays the same.
        /// </summary>
        public bool PropertiesNotShown { get; set; }

        #endregion

        #region Building the pane

        /// <summary>
        /// Makes the pane's controls: header, the two drop lists, the tool bar and its buttons.
        /// </summary>
        public virtual void InitializeComponentControls()
        {
            lblHeader = new Label();
            lblHeader.Name = "lblHeader";
            lblHeader.AutoEllipsis = true;
            lblHeader.TextAlign = ContentAlignment.MiddleLeft;
            lblHeader.Font = new Font(this.Font, FontStyle.Bold);

            displayModifierList = new DisplayModifierDropDown();
            displayModifierList.Name = "displayModifierList";
            displayModifierList.SelectedIndexChanged += new EventHandler(this.filterList_SelectedIndexChanged);

            cbxObjectList = new ComboBox();
            cbxObjectList.Name = "cbxObjectList";
            cbxObjectList.DropDownStyle = ComboBoxStyle.DropDownList;
            cbxObjectList.SelectedIndexChanged += new EventHandler(this.cbxObjectList_SelectedIndexChanged);

            imageListToolBar = new ImageList();
            imageListToolBar.ColorDepth = ColorDepth.Depth32Bit;
            imageListToolBar.ImageSize = new Size(16, 16);

            toolBarGrid = new ToolStrip();
            toolBarGrid.Name = "toolBarGrid";
            toolBarGrid.GripStyle = ToolStripGripStyle.Hidden;
            toolBarGrid.Dock = DockStyle.None;
            toolBarGrid.ImageList = imageListToolBar;

            toolBarButtonCategorized = new SortedToolStripButton(0);
            toolBarButtonCategorized.Text = "Categorized";
            toolBarButtonCategorized.ToolTipText = "Categorized";
            toolBarButtonCategorized.Click += (sender, e) => SetPropertySort(PropertySort.CategorizedAlphabetical);

            toolBarButtonAlphabetical = new SortedToolStripButton(1);
            toolBarButtonAlphabetical.Text = "Alphabetical";
            toolBarButtonAlphabetical.ToolTipText = "Alphabetical";
            toolBarButtonAlphabetical.Click += (sender, e) => SetPropertySort(PropertySort.Alphabetical);

            toolBarButtonAdvanced = new SortedToolStripButton(2);
            toolBarButtonAdvanced.Text = "Hide Advanced";
            toolBarButtonAdvanced.ToolTipText = "Hide advanced properties";
            toolBarButtonAdvanced.CheckOnClick = true;
            toolBarButtonAdvanced.CheckedChanged += (sender, e) =>
            {
                if (AdvancedButtonChecked != toolBarButtonAdvanced.Checked)
                {
                    AdvancedButtonChecked = toolBarButtonAdvanced.Checked;
                }
            };

            toolBarButtonCopy = new SortedToolStripButton(3);
            toolBarButtonCopy.Text = "Copy";
            toolBarButtonCopy.ToolTipText = "Copy properties";
            toolBarButtonCopy.Click += new EventHandler(this.toolBarButtonCopyHandler);

            toolBarButtonPaste = new SortedToolStripButton(4);
            toolBarButtonPaste.Text = "Paste";
            toolBarButtonPaste.ToolTipText = "Paste properties";
            toolBarButtonPaste.Click += new EventHandler(this.toolBarButtonPasteHandler);

            toolBarSearchText = new ToolStripTextBox();
            toolBarSearchText.Name = "toolBarSearchText";
            toolBarSearchText.AutoSize = false;
            toolBarSearchText.Width = 120;
            toolBarSearchText.TextChanged += (sender, e) =>
            {
                if (!_settingSearchPrompt && !SearchPromptShown)
                {
                    PropertyGridSearchTextChanged(toolBarSearchText.Text);
                }
            };
            toolBarSearchText.Enter += (sender, e) =>
            {
                if (SearchPromptShown)
                {
                    _settingSearchPrompt = true;
                    toolBarSearchText.Text = string.Empty;
                    toolBarSearchText.ForeColor = SystemColors.WindowText;
                    _settingSearchPrompt = false;
                }
            };
            toolBarSearchText.Leave += (sender, e) => UpdateSearchForPrompt(false);

            toolBarGrid.Items.AddRange(new ToolStripItem[]
            {
                toolBarButtonCategorized, toolBarButtonAlphabetical, new ToolStripSeparator(),
                toolBarButtonAdvanced, new ToolStripSeparator(),
                toolBarButtonCopy, toolBarButtonPaste, new ToolStripSeparator(),
                toolBarSearchText
            });

            // The base pane's own tool bar is not used: the list's tool bar stands in its place.
            this.toolBar.Visible = false;
            this.grid.ToolbarVisible = false;
            this.grid.Dock = DockStyle.None;
        }

        /// <summary>
        /// Puts the controls on the pane.
        /// </summary>
        protected virtual void InitializeForm()
        {
            this.Controls.Add(lblHeader);
            this.Controls.Add(displayModifierList);
            this.Controls.Add(cbxObjectList);
            this.Controls.Add(toolBarGrid);
            headerExists = true;
            toolBarButtonAdvanced.Checked = AdvancedButtonChecked;
            UpdateSearchForPrompt(true);
        }

        private void SetPropertySort(PropertySort sort)
        {
            grid.PropertySort = sort;
            toolBarButtonCategorized.Checked = sort != PropertySort.Alphabetical;
            toolBarButtonAlphabetical.Checked = sort == PropertySort.Alphabetical;
        }

        public override bool AdvancedButtonChecked
        {
            get { return base.AdvancedButtonChecked; }
            set
            {
                base.AdvancedButtonChecked = value;
                if (toolBarButtonAdvanced != null && toolBarButtonAdvanced.Checked != value)
                {
                    toolBarButtonAdvanced.Checked = value;
                }
            }
        }

        /// <summary>
        /// Whether the tool bar is shown (when what is shown has properties).
        /// </summary>
        public override bool ShowToolBar
        {
            get { return _showToolBarSetting; }
            set
            {
                _showToolBarSetting = value;
                showToolbar = MinimumPropertyCountToShowToolbar;
                if (toolBarGrid.Visible != showToolbar)
                {
                    toolBarGrid.Visible = showToolbar;
                    RelayOut();
                }
            }
        }

        /// <summary>
        /// Whether the tool bar is wanted: it is turned on and the shown object has a property
        /// to sort, copy or search.
        /// </summary>
        protected bool MinimumPropertyCountToShowToolbar
        {
            get
            {
                if (!_showToolBarSetting)
                {
                    return false;
                }
                DisplayPropertiesBase shown = grid.SelectedObject as DisplayPropertiesBase;
                return shown != null && CountBrowsableProperties(shown) > 0;
            }
        }

        #endregion

        #region The list

        /// <summary>
        /// Fills the object list from the style's properties (the pane's full list).
        /// </summary>
        protected void PopulateDropList()
        {
            PopulateDropList(_listStyle != null ? _listStyle.Properties : null, true);
        }

        /// <summary>
        /// Fills the object list from a container (a list container's objects, or a lone object),
        /// chooses the style's current index and shows that object. A root container becomes the
        /// pane's full list; a search or filter result does not.
        /// </summary>
        protected void PopulateDropList(DisplayPropertiesBase container, bool isRootList)
        {
            if (isRootList)
            {
                rootListContainer = container;
            }

            _populatingList = true;
            cbxObjectList.BeginUpdate();
            try
            {
                cbxObjectList.Items.Clear();
                if (container != null)
                {
                    if (container is PropertyGridListContainer)
                    {
                        foreach (IDisplayProperties child in container)
                        {
                            if (child is DisplayPropertiesBase)
                            {
                                cbxObjectList.Items.Add(child);
                            }
                        }
                    }
                    else
                    {
                        cbxObjectList.Items.Add(container);
                    }
                }
            }
            finally
            {
                cbxObjectList.EndUpdate();
                _populatingList = false;
            }

            dropListPopulated = cbxObjectList.Items.Count > 0;
            cbxObjectList.Enabled = cbxObjectList.Items.Count > 1;

            if (dropListPopulated)
            {
                int index = _listStyle != null ? _listStyle.CurrentIndex : 0;
                if (index < 0 || index >= cbxObjectList.Items.Count)
                {
                    index = 0;
                }
                _populatingList = true;
                cbxObjectList.SelectedIndex = index;
                _populatingList = false;
                ShowProperties((IDisplayProperties)cbxObjectList.Items[index]);
            }
            else
            {
                SetSelectedGridObject((IDisplayProperties)null);
                ResetToolbar();
            }

            this.SuspendLayout();
            CalculateCtrlSizes(container, false);
            PositionCtrls(container, false);
            SetSize();
            ResetAnchorStyles();
            this.ResumeLayout(true);
        }

        private void cbxObjectList_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_populatingList || cbxObjectList.SelectedIndex < 0)
            {
                return;
            }
            if (_listStyle != null)
            {
                _listStyle.CurrentIndex = cbxObjectList.SelectedIndex;
            }
            ShowProperties((IDisplayProperties)cbxObjectList.SelectedItem);
        }

        /// <summary>
        /// Shows one object of the list in the grid and lays the pane out for it.
        /// </summary>
        protected virtual void ShowProperties(IDisplayProperties displayProps)
        {
            SetSelectedGridObject(displayProps);
            PropertiesNotShown = false;
            if (dropListPopulated)
            {
                this.SuspendLayout();
                CalculateDynamicCtrlSizes(displayProps as DisplayPropertiesBase);
                PositionDynamicCtrls(displayProps as DisplayPropertiesBase);
                SetSize();
                ResetAnchorStyles();
                this.ResumeLayout(true);
            }
            ResetToolbar();
        }

        #endregion

        #region Showing an object

        public override void SetSelectedGridObject(object selected)
        {
            if (selected == null || selected is IDisplayProperties)
            {
                SetSelectedGridObject(selected as IDisplayProperties);
            }
            else
            {
                base.SetSelectedGridObject(selected);
            }
        }

        /// <summary>
        /// Shows an object in the grid, filtered by the search box's text.
        /// </summary>
        public virtual void SetSelectedGridObject(IDisplayProperties obj)
        {
            SetSelectedGridObject(obj, SearchPromptShown ? string.Empty : toolBarSearchText.Text);
        }

        /// <summary>
        /// Shows an object in the grid with only the properties that match the search text (all
        /// for an empty text); the expanded entries are kept when asked, its values are stamped as
        /// defaults when asked, and the advanced button's state is applied to it.
        /// </summary>
        public void SetSelectedGridObject(IDisplayProperties obj, string searchText)
        {
            if (MaintainExpandableGridEntryStates)
            {
                SaveExpandedStates();
            }

            DisplayPropertiesBase dp = obj as DisplayPropertiesBase;
            if (dp != null)
            {
                dp.SetFilterText(searchText ?? string.Empty);
                if (stampValues)
                {
                    dp.StampValuesAsDefault();
                }
                ApplyAdvancedState(dp);
            }
            grid.SelectedObject = obj;

            if (MaintainExpandableGridEntryStates && obj != null && obj.GetType() == _expandedStatesType)
            {
                RestoreExpandedStates();
            }

            AfterSetSelectedGridObject();
        }

        /// <summary>
        /// Hook called after an object is put in the grid.
        /// </summary>
        protected virtual void AfterSetSelectedGridObject()
        {
            showToolbar = MinimumPropertyCountToShowToolbar;
        }

        private void SaveExpandedStates()
        {
            GridItemCollection items = GetCurrentGridItemCollection();
            if (items == null || grid.SelectedObject == null)
            {
                return;
            }
            _expandedStates.Clear();
            _expandedStatesType = grid.SelectedObject.GetType();
            foreach (GridItem item in items)
            {
                if (item.Expandable && item.Label != null)
                {
                    _expandedStates[item.Label.Trim()] = item.Expanded;
                }
            }
        }

        private void RestoreExpandedStates()
        {
            GridItemCollection items = GetCurrentGridItemCollection();
            if (items == null)
            {
                return;
            }
            foreach (GridItem item in items)
            {
                bool expanded;
                if (item.Expandable && item.Label != null && _expandedStates.TryGetValue(item.Label.Trim(), out expanded))
                {
                    item.Expanded = expanded;
                }
            }
        }

        /// <summary>
        /// The grid's top level items (its categories, or its properties when sorted
        /// alphabetically); null when the grid shows nothing.
        /// </summary>
        protected GridItemCollection GetCurrentGridItemCollection()
        {
            GridItem item = grid.SelectedGridItem;
            if (item == null)
            {
                return null;
            }
            while (item.Parent != null)
            {
                item = item.Parent;
            }
            return item.GridItems;
        }

        /// <summary>
        /// Selects the grid entry of a property (by its shown name, else its name) and focuses the
        /// grid.
        /// </summary>
        public void SetFocus(string propertyName)
        {
            GridItemCollection items = GetCurrentGridItemCollection();
            if (items == null || string.IsNullOrEmpty(propertyName))
            {
                return;
            }
            GridItem found = FindGridItem(items, propertyName);
            if (found != null)
            {
                grid.Focus();
                grid.SelectedGridItem = found;
            }
        }

        private static GridItem FindGridItem(GridItemCollection items, string propertyName)
        {
            foreach (GridItem item in items)
            {
                if (item.GridItemType == GridItemType.Property
                    && (item.Label == propertyName || (item.PropertyDescriptor != null && item.PropertyDescriptor.Name == propertyName)))
                {
                    return item;
                }
                if (item.GridItems != null && item.GridItems.Count > 0)
                {
                    GridItem inner = FindGridItem(item.GridItems, propertyName);
                    if (inner != null)
                    {
                        return inner;
                    }
                }
            }
            return null;
        }

        #endregion

        #region Tool bar

        /// <summary>
        /// Sets the tool bar buttons for what is shown: copy when the object copies, paste when a
        /// copy fits it, the sort buttons as the grid sorts.
        /// </summary>
        protected virtual void ResetToolbar()
        {
            DisplayPropertiesBase shown = grid.SelectedObject as DisplayPropertiesBase;
            toolBarButtonCopy.Enabled = shown != null && shown.CopyAndPasteIsSupported;
            toolBarButtonPaste.Enabled = shown != null && shown.CanPaste;
            toolBarButtonCategorized.Checked = grid.PropertySort != PropertySort.Alphabetical;
            toolBarButtonAlphabetical.Checked = grid.PropertySort == PropertySort.Alphabetical;
            toolBarButtonAdvanced.Checked = AdvancedButtonChecked;
            toolBarSearchText.Enabled = shown != null || cbxObjectList.Items.Count > 0 || !SearchPromptShown;
        }

        private void toolBarButtonCopyHandler(object sender, EventArgs e)
        {
            DisplayPropertiesBase shown = grid.SelectedObject as DisplayPropertiesBase;
            if (shown != null && shown.DoCopy())
            {
                ResetToolbar();
            }
        }

        /// <summary>
        /// Pastes the copied properties into the shown object.
        /// </summary>
        protected virtual void toolBarButtonPasteHandler(object sender, EventArgs e)
        {
            DisplayPropertiesBase shown = grid.SelectedObject as DisplayPropertiesBase;
            if (shown != null && shown.CanPaste)
            {
                shown.DoPaste();
                grid.Refresh();
            }
        }

        /// <summary>
        /// Handler for buttons that derived panes put on the tool bar: the pane reports the
        /// action.
        /// </summary>
        protected virtual void toolBarButtonCustomHandler(object sender, EventArgs e)
        {
            OnActionClicked(e);
        }

        #endregion

        #region Filters

        /// <summary>
        /// Applies the filter chosen in the filter list to the listed objects (each takes the
        /// filter's modifier for its kind) and shows the list again; entry 0 takes the filters'
        /// modifiers off.
        /// </summary>
        protected virtual void filterList_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (rootListContainer == null)
            {
                return;
            }
            FilterDropDownItem chosen = displayModifierList.SelectedItem as FilterDropDownItem;
            List<IDisplayPropertyModifier> offered = new List<IDisplayPropertyModifier>();
            foreach (object item in displayModifierList.Items)
            {
                FilterDropDownItem filterItem = item as FilterDropDownItem;
                if (filterItem != null && filterItem.Filter != null && filterItem.Filter.ModifierCollection != null)
                {
                    offered.AddRange(filterItem.Filter.ModifierCollection.Values);
                }
            }

            foreach (DisplayPropertiesBase dp in ListedObjects(rootListContainer))
            {
                dp.Filters.RemoveAll(offered.Contains);
                IDisplayPropertyModifier modifier;
                if (chosen != null && chosen.Filter != null && chosen.Filter.ModifierCollection != null
                    && chosen.Filter.ModifierCollection.TryGetValue(dp.DisplayPropertyTypeName, out modifier)
                    && modifier != null)
                {
                    dp.Filters.Add(modifier);
                }
            }
            PopulateDropList(rootListContainer, false);
        }

        private static IEnumerable<DisplayPropertiesBase> ListedObjects(DisplayPropertiesBase container)
        {
            if (container is PropertyGridListContainer)
            {
                foreach (IDisplayProperties child in container)
                {
                    DisplayPropertiesBase dp = child as DisplayPropertiesBase;
                    if (dp != null)
                    {
                        yield return dp;
                    }
                }
            }
            else if (container != null)
            {
                yield return container;
            }
        }

        #endregion

        #region Search

        /// <summary>The text the search box shows when nothing is searched for.</summary>
        protected string SearchPromptString = "Search";

        /// <summary>The colour of the search box's prompt.</summary>
        protected Color SearchPromptColor
        {
            get { return SystemColors.GrayText; }
        }

        private bool SearchPromptShown
        {
            get { return toolBarSearchText.Text == SearchPromptString && toolBarSearchText.ForeColor == SearchPromptColor; }
        }

        /// <summary>
        /// The worker of the running search (null when none runs).
        /// </summary>
        protected BackgroundWorker SearchThread { get; set; }

        /// <summary>
        /// Shows the prompt in the search box: always when reset (the search is dropped), else
        /// when the box is empty and not being typed in.
        /// </summary>
        protected void UpdateSearchForPrompt(bool reset)
        {
            if (reset || (toolBarSearchText.Text.Length == 0 && !toolBarSearchText.Focused))
            {
                _settingSearchPrompt = true;
                toolBarSearchText.Text = SearchPromptString;
                toolBarSearchText.ForeColor = SearchPromptColor;
                _settingSearchPrompt = false;
            }
        }

        /// <summary>
        /// The search text changed: a text starts (or, while one runs, cancels and so restarts)
        /// the background search of the listed objects; an empty text shows the full list again.
        /// </summary>
        protected virtual void PropertyGridSearchTextChanged(string text)
        {
            if (text.Length > 0)
            {
                if (Parent != null)
                {
                    Parent.UseWaitCursor = true;
                }
                OnSearchStarted();
                if (SearchThread == null)
                {
                    SearchThread = new BackgroundWorker();
                    SearchThread.WorkerSupportsCancellation = true;
                    SearchThread.DoWork += new DoWorkEventHandler(this.SearchThread_DoSearch);
                    SearchThread.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.SearchThread_RunWorkerCompleted);
                    SearchThread.RunWorkerAsync(new PropertyFilteringOptions(text));
                }
                else
                {
                    // The completion handler starts a search for the text then in the box.
                    SearchThread.CancelAsync();
                }
            }
            else
            {
                if (SearchThread != null)
                {
                    SearchThread.CancelAsync();
                }
                PopulateDropList(rootListContainer, false);
                if (Parent != null)
                {
                    Parent.UseWaitCursor = false;
                }
                OnSearchEnded();
            }
        }

        /// <summary>
        /// The search's work: the listed objects (searched depth first) that have a property
        /// matching the text, with the text searched for.
        /// </summary>
        protected virtual void SearchThread_DoSearch(object objToRunOn, DoWorkEventArgs args)
        {
            BackgroundWorker thread = objToRunOn as BackgroundWorker ?? this.SearchThread;
            PropertyFilteringOptions options = (PropertyFilteringOptions)args.Argument;
            List<DisplayPropertiesBase> found = new List<DisplayPropertiesBase>();
            foreach (DisplayPropertiesBase dp in ListedObjects(rootListContainer))
            {
                if (thread.CancellationPending)
                {
                    break;
                }
                if (ContainsProperties(dp, options))
                {
                    found.Add(dp);
                }
            }
            args.Result = new Tuple<string, List<DisplayPropertiesBase>>(options.FilterText, thread.CancellationPending ? null : found);
        }

        /// <summary>
        /// Shows the objects found when the box still holds the text searched for, and starts a
        /// new search when the text has changed meanwhile.
        /// </summary>
        protected virtual void SearchThread_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Tuple<string, List<DisplayPropertiesBase>> result = e.Error == null && !e.Cancelled
                ? e.Result as Tuple<string, List<DisplayPropertiesBase>>
                : null;
            string current = SearchPromptShown ? string.Empty : toolBarSearchText.Text;

            if (result != null && result.Item2 != null && result.Item1 == current)
            {
                PropertyGridListContainer found = new PropertyGridListContainer();
                foreach (DisplayPropertiesBase dp in result.Item2)
                {
                    found.Add(dp);
                }
                PopulateDropList(found, false);
                if (Parent != null)
                {
                    Parent.UseWaitCursor = false;
                }
                OnSearchEnded();
            }

            this.SearchThread = null;

            if (result == null || result.Item1 != current)
            {
                if (current.Length > 0)
                {
                    PropertyGridSearchTextChanged(current);
                }
            }
        }

        public override void OnClosed(EventArgs e)
        {
            if (SearchThread != null)
            {
                SearchThread.CancelAsync();
            }
            base.OnClosed(e);
        }

        #endregion

        #region Layout

        /// <summary>
        /// Works out the sizes of the header and the list rows for a container (and, when asked,
        /// fills the list from it first).
        /// </summary>
        protected void CalculateCtrlSizes(DisplayPropertiesBase container, bool repopulate)
        {
            if (repopulate)
            {
                PopulateDropList(container, true);
                return;
            }
            int width = Math.Max(0, this.ClientSize.Width - marginLeft - marginRight);
            int y = marginTop;

            headerExists = headerExists && this.Controls.Contains(lblHeader);
            if (headerExists && GridStyle != null && GridStyle.HeaderStyle != PropertyGridSingleListHeaderStyle.None)
            {
                headerOrigin = new Point(marginLeft, y);
                headerSize = new Size(width, lblHeader.PreferredHeight);
                y += headerSize.Height + rowSpacing;
            }
            else if (headerExists)
            {
                headerOrigin = new Point(marginLeft, y);
                headerSize = new Size(width, 0);
            }

            bool filterShown = displayModifierList.Items.Count > 1;
            _filterBounds = filterShown ? new Rectangle(marginLeft, y, width, displayModifierList.PreferredHeight) : Rectangle.Empty;
            if (filterShown)
            {
                y += _filterBounds.Height + rowSpacing;
            }

            bool listShown = cbxObjectList.Items.Count > 1;
            _listBounds = listShown ? new Rectangle(marginLeft, y, width, cbxObjectList.PreferredHeight) : Rectangle.Empty;
            if (listShown)
            {
                y += _listBounds.Height + rowSpacing;
            }

            int toolBarHeight = toolBarGrid.Visible ? toolBarGrid.PreferredSize.Height : 0;
            _toolBarBounds = new Rectangle(marginLeft, y, width, toolBarHeight);
            y += toolBarHeight;

            _gridBounds = new Rectangle(marginLeft, y, width, Math.Max(0, this.ClientSize.Height - y - marginBottom));
        }

        /// <summary>
        /// Works out the height the grid wants for one object: a row for each shown property and
        /// category, and the help pane.
        /// </summary>
        protected void CalculateDynamicCtrlSizes(DisplayPropertiesBase dp)
        {
            CalculateCtrlSizes(rootListContainer, false);
            int rows = 1;
            if (dp != null)
            {
                HashSet<string> categories = new HashSet<string>();
                foreach (PropertyDescriptor pd in SafeProperties(dp))
                {
                    if (pd.IsBrowsable)
                    {
                        rows++;
                        categories.Add(pd.Category ?? string.Empty);
                    }
                }
                if (grid.PropertySort != PropertySort.Alphabetical)
                {
                    rows += categories.Count;
                }
            }
            int rowHeight = this.Font.Height + 3;
            int helpHeight = grid.HelpVisible ? 4 * rowHeight : 0;
            _gridPreferredHeight = rows * rowHeight + helpHeight;
        }

        /// <summary>
        /// Places the header, drop lists, tool bar and grid.
        /// </summary>
        protected void PositionCtrls(DisplayPropertiesBase container, bool repopulate)
        {
            if (repopulate)
            {
                PopulateDropList(container, true);
                return;
            }
            if (headerExists)
            {
                lblHeader.Bounds = new Rectangle(headerOrigin, headerSize);
                lblHeader.Visible = headerSize.Height > 0;
            }
            displayModifierList.Visible = !_filterBounds.IsEmpty;
            if (displayModifierList.Visible)
            {
                displayModifierList.Bounds = _filterBounds;
            }
            cbxObjectList.Visible = !_listBounds.IsEmpty;
            if (cbxObjectList.Visible)
            {
                cbxObjectList.Bounds = _listBounds;
            }
            if (toolBarGrid.Visible)
            {
                toolBarGrid.Bounds = _toolBarBounds;
            }
            grid.Bounds = _gridBounds;
        }

        /// <summary>
        /// Places the controls for one shown object.
        /// </summary>
        protected void PositionDynamicCtrls(DisplayPropertiesBase dp)
        {
            PositionCtrls(rootListContainer, false);
        }

        /// <summary>
        /// Works out the pane's preferred size (its rows and the grid's wanted height) and tells
        /// the host when it changed.
        /// </summary>
        protected void SetSize()
        {
            int height = _gridBounds.Top + Math.Max(_gridPreferredHeight, 0) + marginBottom;
            Size preferred = new Size(Math.Max(this.Width, 200), height);
            if (preferred != _preferredSize)
            {
                _preferredSize = preferred;
                OnPreferredSizeChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// The pane's rows stay at the top and stretch sideways; the grid takes the rest.
        /// </summary>
        protected void ResetAnchorStyles()
        {
            AnchorStyles top = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lblHeader.Anchor = top;
            displayModifierList.Anchor = top;
            cbxObjectList.Anchor = top;
            toolBarGrid.Anchor = top;
            grid.Anchor = top | AnchorStyles.Bottom;
        }

        /// <summary>
        /// The size the pane wants for the shown object.
        /// </summary>
        public Size PreferredPaneSize
        {
            get { return _preferredSize; }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (lblHeader != null)
            {
                RelayOut();
            }
        }

        private void RelayOut()
        {
            this.SuspendLayout();
            CalculateCtrlSizes(rootListContainer, false);
            PositionCtrls(rootListContainer, false);
            ResetAnchorStyles();
            this.ResumeLayout(true);
        }

        private static int CountBrowsableProperties(DisplayPropertiesBase dp)
        {
            int count = 0;
            foreach (PropertyDescriptor pd in SafeProperties(dp))
            {
                if (pd.IsBrowsable)
                {
                    count++;
                }
            }
            return count;
        }

        private static IEnumerable<PropertyDescriptor> SafeProperties(DisplayPropertiesBase dp)
        {
            PropertyDescriptorCollection props;
            try
            {
                props = dp.GetProperties();
            }
            catch (InvalidOperationException)
            {
                props = PropertyDescriptorCollection.Empty;
            }
            return props.Cast<PropertyDescriptor>();
        }

        #endregion
    }

    /// <summary>
    /// A tool bar button that keeps its place among the pane's buttons (its sort order); derived
    /// panes carry a command id in its Tag.
    /// </summary>
    public class SortedToolStripButton : ToolStripButton
    {
        public SortedToolStripButton()
        {
        }

        public SortedToolStripButton(int sortOrder)
        {
            SortOrder = sortOrder;
        }

        public int SortOrder { get; set; }
    }

    /// <summary>
    /// An entry of the filter list: one display property modifier setting (its name is shown).
    /// </summary>
    public class FilterDropDownItem
    {
        public FilterDropDownItem(IDisplayPropertyModifierSetting setting)
        {
            ContainedProps = setting;
        }

        /// <summary>The setting the entry stands for.</summary>
        public IDisplayPropertyModifierSetting ContainedProps { get; private set; }

        /// <summary>The setting's modifiers (by the kind of properties they apply to).</summary>
        public IDisplayPropertyModifierCollection Filter
        {
            get { return ContainedProps != null ? ContainedProps.PropertyModifierCollection : null; }
        }

        public override string ToString()
        {
            return ContainedProps != null ? ContainedProps.DisplayModifierName : string.Empty;
        }
    }

    /// <summary>
    /// The filter list: entry 0 is "no filter", then one entry for each modifier setting the
    /// style offers.
    /// </summary>
    public class DisplayModifierDropDown : ComboBox
    {
        public const string NoFilterText = "(None)";

        public DisplayModifierDropDown()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
            Items.Add(NoFilterText);
            SelectedIndex = 0;
        }

        /// <summary>
        /// Lists the settings (keeping the chosen one when it is still offered, else "no filter").
        /// The "no filter" entry stays, so the choice changes (and the grid hears of it) only when
        /// the chosen setting is no longer offered.
        /// </summary>
        public void UpdateDropDownItems(List<IDisplayPropertyModifierSetting> settings)
        {
            string chosen = SelectedIndex > 0 ? Items[SelectedIndex].ToString() : null;
            BeginUpdate();
            try
            {
                while (Items.Count > 1)
                {
                    Items.RemoveAt(Items.Count - 1);
                }
                int chosenIndex = 0;
                if (settings != null)
                {
                    foreach (IDisplayPropertyModifierSetting setting in settings)
                    {
                        if (setting == null)
                        {
                            continue;
                        }
                        int index = Items.Add(new FilterDropDownItem(setting));
                        if (chosen != null && setting.DisplayModifierName == chosen)
                        {
                            chosenIndex = index;
                        }
                    }
                }
                if (SelectedIndex != chosenIndex)
                {
                    SelectedIndex = chosenIndex;
                }
            }
            finally
            {
                EndUpdate();
            }
        }
    }
}
