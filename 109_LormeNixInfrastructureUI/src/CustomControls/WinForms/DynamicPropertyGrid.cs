using System;
using System.Drawing;
using System.Windows.Forms;
using LormeNix.Foundation.UI.Controls.WinForms;
using LormeNix.Infrastructure.Resources;
using LormeNix.Infrastructure.UI.DisplaySettings;

namespace LormeNix.Infrastructure.UI.CustomControls.WinForms
{
    /// <summary>
    /// Provides a PropertyGrid that dynamically displays properties based on the values of other properties.
    /// </summary>
    public class DynamicPropertyGrid : System.Windows.Forms.PropertyGrid
    {
        /// <summary>
        /// Guards OnPropertySortChanged against the re-entrant events raised by its own
        /// PropertySort assignments.
        /// </summary>
        private bool _updatingPropertySort; // Keeps track of whether we're currently changing the PropertySort property or not.
        private readonly ToolStripButton _searchButton = new ToolStripButton();
        private readonly ToolStripButton _expandButton = new ToolStripButton();
        private readonly ToolStripButton _collapseButton = new ToolStripButton();
        private readonly ToolStripSpringTextBox _searchBox = new ToolStripSpringTextBox();
        private readonly DisplaySettingsManager _manager = new DisplaySettingsManager();
        /// <summary>
        /// Starts true so that the first search always pushes the text to the manager, even when it
        /// is empty.
        /// </summary>
        private bool _filterNeedsUpdate = true;

        #region Instance constructor

        /// <summary>
        /// Creates a new instance of a DynamicPropertyGrid.
        /// </summary>
        public DynamicPropertyGrid()
        {
            // Replaces the renderer before toolbar items are added so that the added buttons share
            // one look.
            ToolStripRenderer = new ToolStripProfessionalRenderer();

            // Find the toolstrip and the grid view in PropertyGrid
            foreach (Control ctrl in Controls)
            {
                // Add the expand, collapse and search items to the toolstrip
                if (ctrl is ToolStrip)
                {
                    var toolStrip = (ToolStrip)ctrl;
                    toolStrip.Stretch = true;
                    _expandButton.Image = Resource.ExpandAll.ToBitmap();
                    _expandButton.Click += _expandButton_Click;
                    toolStrip.Items.Add(_expandButton);
                    _collapseButton.Image = Resource.CollapseAll.ToBitmap();
                    _collapseButton.Click += _collapseButton_Click;
                    toolStrip.Items.Add(_collapseButton);
                    _searchBox.TextChanged += _searchBox_TextChanged;
                    _searchBox.KeyDown += _searchBox_KeyDown;
                    _searchBox.DoubleClick += _searchBox_DoubleClick;
                    toolStrip.Items.Add(_searchBox);
                    _searchButton.Text = "Search";
                    _searchButton.Click += _searchButton_Click;
                    toolStrip.Items.Add(_searchButton);
                }

                // Search the grid for the grid itself
                else if (ctrl.GetType().Name.Equals("PropertyGridView"))
                {
                    ctrl.PreviewKeyDown += PropertyGridViewPreviewKeyDown;
                }
            }
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Gets or sets the displaysettings type to use when searching for displaysettings. Note that searching for
        /// displaysettings of an object is done using reflection. For large object graphs, it might be perferable to
        /// use the DisplaySettings property to set the display settings instead, because this removes the need for
        /// searching for display settings on selected objects.
        /// </summary>
        public Type DisplaySettingsType
        {
            get{return _manager.DisplaySettingsType;}
            set
            {
                _manager.DisplaySettingsType = value;
                Refresh();
            }
        }

        /// <summary>
        /// Gets or sets the display settings used by this PropertyGrid. When this is set, the instance being displayed in the PropertyGrid
        /// will be used instead of trying to find a displaysettings object on the selected object(s).
        /// </summary>
        public IDisplaySettings DisplaySettings
        {
            get{return _manager.DisplaySettings;}
            set
            {
                _manager.DisplaySettings = value;
                Refresh();
            }
        }

        /// <summary>
        /// Gets or sets the line color in the PropertyGrid. 
        /// </summary>
        /// <remarks>It is not recommended that you set this in the Properties panel in VS.</remarks>
        public new Color LineColor
        {
            get{return base.LineColor;}
            // Sets the base BackColor too, so the grid's outer background follows the line color.
            set {base.LineColor = base.BackColor = value;}
        }

        /// <summary>
        /// Gets or sets the foreground color for the PropertyGrid. 
        /// </summary>
        /// <remarks>It is not recommended that you set this in the Properties panel in VS.</remarks>
        public override Color ForeColor
        {
            get {return base.ForeColor;}
            set
            {
                base.ForeColor = value;
                CategoryForeColor = value;
                CommandsForeColor = value;
                HelpForeColor = value;
                ViewForeColor = value;
                SearchForeColor = value;
            }
        }

        /// <summary>
        /// Gets or sets the background color for the PropertyGrid. 
        /// </summary>
        /// <remarks>It is not recommended that you set this in the Properties panel in VS.</remarks>
        public override Color BackColor
        {
            get { return base.BackColor; }
            // base.BackColor is never set here, so the getter keeps returning the old value.
            // LineColor sets it instead.
            set
            {
                CommandsBackColor = value;
                HelpBackColor = value;
                ViewBackColor = value;
                SearchBackColor = value;
            }
        }

        /// <summary>
        /// Gets or sets the search string.
        /// </summary>
        /// <remarks>It is not recommended that you set this in the Properties panel in VS.</remarks>
        [System.ComponentModel.Category("Behavior")]
        public string SearchString
        {
            get { return _searchBox.Text; }
            set
            {
                _searchBox.Text = value;
                // Forces a search even when the text is unchanged, so an assigned value is always
                // applied.
                _filterNeedsUpdate = true;
                DoSearch();
            }
        }

        /// <summary>
        /// Gets or sets the search box background color.
        /// </summary>
        [System.ComponentModel.Category("Appearance")]
        public Color SearchBackColor
        {
            get { return _searchBox.BackColor; }
            set { _searchBox.BackColor = value; }
        }

        /// <summary>
        /// Gets or sets the search box text foreground color.
        /// </summary>
        [System.ComponentModel.Category("Appearance")]
        public Color SearchForeColor
        {
            get { return _searchBox.ForeColor; }
            set { _searchBox.ForeColor = value; }
        }

        #endregion

        #region Instance methods

        #region Protected methods

        /// <summary>
        /// Overrides OnPropertySortChanged to keep track of the sorting.
        /// </summary>
        /// <param name="e">Eventarg paramater with eventdata</param>
        /// <remarks>It is recommended to not use the PropertySort property,
        /// but use the <see cref="DisplaySettings.CategoryAttribute.Order"/>
        /// property on categories instead.</remarks>
        protected override void OnPropertySortChanged(EventArgs e)
        {
            // When we're changing property sort, this event will be triggered by the base.PropertySort = ...
            // calls further down. We don't want to handle those events.
            if (!_updatingPropertySort)
            {
                _updatingPropertySort = true;
                // The manager keeps the requested sort, while the grid itself is downgraded to
                // NoSort or Categorized. Alphabetical ordering is left to the manager, for example
                // by category Order.
                _manager.PropertySort = PropertySort;
                if (PropertySort == PropertySort.Alphabetical)
                {
                    PropertySort = PropertySort.NoSort;
                }
                else if (PropertySort == PropertySort.CategorizedAlphabetical)
                {
                    PropertySort = PropertySort.Categorized;
                }
                _updatingPropertySort = false;
            }
            base.OnPropertySortChanged(e);
        }

        /// <summary>
        /// Overrides the font changed event and set the font of search controls also.
        /// </summary>
        protected override void OnFontChanged(EventArgs e)
        {
            _searchButton.Font = Font;
            _searchBox.Font = Font;
            base.OnFontChanged(e);
        }

        /// <summary>
        /// Raises the SearchStringChanged event.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected virtual void OnSearchStringChanged(EventArgs e)
        {
            EventHandler handler = SearchStringChanged;
            if (handler != null) handler(this, e);
            Refresh();
        }

        /// <summary>
        /// Raises the OnSelectedObjectsChanged event.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected override void OnSelectedObjectsChanged(EventArgs e)
        {
            _manager.Clear();
            _manager.AddRange(SelectedObjects);
            base.OnSelectedObjectsChanged(e);
        }

        /// <summary>
        /// Sets the initial property sort when the control is created.
        /// </summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            // Assigning NoSort first ensures the Categorized assignment is a real change, so
            // OnPropertySortChanged runs and the manager receives the initial sort.
            PropertySort = PropertySort.NoSort;
            PropertySort = PropertySort.Categorized;
        }

        #endregion

        #region Event handlers

        #region Common event handling

        /// <summary>
        /// Does the actual searching.
        /// </summary>
        private void DoSearch()
        {
            // Enter, the button and the SearchString setter all end here. Repeated triggers with
            // unchanged text do nothing until TextChanged sets the flag again.
            if(_filterNeedsUpdate)
            {
                _manager.SearchString = _searchBox.Text;
                _filterNeedsUpdate = false;
                OnSearchStringChanged(new EventArgs());
            }
        }

        private void PropertyGridViewPreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.Return && SelectedGridItem != null)
            {
                // Enter moves forward and Shift+Enter moves back, skipping expandable items so
                // that only editable rows get selected.
                GridItem newGridItem = CycleGridItem(SelectedGridItem, !e.Shift);
                if (newGridItem != null)
                    SelectedGridItem = newGridItem;
            }
        }

        /// <summary>
        /// Steps until a non-expandable item is reached, or null past either end. In that case the
        /// selection stays where it is.
        /// </summary>
        private GridItem CycleGridItem(GridItem currentItem, bool forward)
        {
            GridItem newItem = currentItem;
            do
            {
                if (forward)
                    newItem = GetNextGridItemHelper(newItem, false);
                else
                    newItem = GetPreviousGridItemHelper(newItem, false);
            }
            while (newItem != null && newItem.Expandable);

            return newItem;
        }

        private GridItem GetNextGridItemHelper(GridItem currentItem, bool ascending)
        {
            if (currentItem == null)
                return null;

            // Descends into the first child unless ascending out of a finished group. It expands
            // the item so that GridItems is populated, which means navigation opens collapsed
            // categories. An expandable item with no children throws on [0].
            if (currentItem.GridItemType == GridItemType.Root
                || (!ascending && currentItem.Expandable))
            {
                currentItem.Expanded = true;
                return currentItem.GridItems[0];
            }

            GridItemCollection items = currentItem.Parent.GridItems;

            // The loop stops one short, so the last sibling is never matched and falls through to
            // climb to the parent.
            int count = items.Count - 1;
            for (int i = 0; i < count; i++)
            {
                if (items[i] == currentItem)
                    return items[i + 1];
            }

            return GetNextGridItemHelper(currentItem.Parent, true);
        }

        private GridItem GetPreviousGridItemHelper(GridItem currentItem, bool descending)
        {
            if (currentItem == null)
                return null;

            GridItem parent = currentItem.Parent;

            // When descending, goes to the deepest last child of an expandable item, so a step
            // back lands on the visually preceding row.
            if (descending || currentItem.GridItemType == GridItemType.Root)
            {
                if (currentItem.Expandable)
                {
                    currentItem.Expanded = true;
                    GridItemCollection children = currentItem.GridItems;
                    return GetPreviousGridItemHelper(children[children.Count - 1], true);
                }
                return currentItem;
            }

            GridItemCollection items = parent.GridItems;

            // Stops at index 1, so the first sibling falls through to its parent, which
            // CycleGridItem then skips when it is expandable.
            for (int i = items.Count - 1; i > 0; i--)
            {
                if (items[i].Equals(currentItem))
                    return GetPreviousGridItemHelper(items[i - 1], true);
            }

            return currentItem.Parent;
        }


        #endregion

        #region Search related event handlers

        /// <summary>
        /// Handles the KeyDown event of the _searchBox control.
        /// </summary>
        private void _searchBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
                DoSearch();
        }

        /// <summary>
        /// Marks the filter as needing an update when _searchBox changes.
        /// </summary>
        private void _searchBox_TextChanged(object sender, EventArgs e)
        {
            _filterNeedsUpdate = true;
        }

        /// <summary>
        /// Do the search when user clicks the search button.
        /// </summary>
        private void _searchButton_Click(object sender, EventArgs e)
        {
            DoSearch();
        }

        /// <summary>
        /// Event handler for when the user double clicks the search box. This selects the text in the box.
        /// </summary>
        private void _searchBox_DoubleClick(object sender, EventArgs e)
        {
            _searchBox.SelectAll();
        }

        #endregion

        #region Event handler for ToolStrip operations

        /// <summary>
        /// Event handler for the Collapse toolstrip button. Handles the collapsing of all Grid Items.
        /// </summary>
        private void _collapseButton_Click(object sender, EventArgs e)
        {
          CollapseAllGridItems();
        }

        /// <summary>
        /// Event handler for the Expand toolstrip button. Handles the expansion of all Grid Items.
        /// </summary>
        private void _expandButton_Click(object sender, EventArgs e)
        {
         ExpandAllGridItems();
        }

        #endregion
        #endregion

        #region Events & related delegates

        #region SearchStringChanged

        /// <summary>
        /// Occurs when the SearchString property has changed.
        /// </summary>
        public event EventHandler SearchStringChanged;

        #endregion
    

        #endregion

        #endregion

    }
}
