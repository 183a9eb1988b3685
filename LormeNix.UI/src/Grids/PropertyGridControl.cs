using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using LormeNix.DisplayProperties;
using LormeNix.DisplayProperties.Filters;

namespace LormeNix.UI.Grids
{
    /// <summary>
    /// A property grid pane: a Windows Forms PropertyGrid (<see cref="grid"/>) that shows the
    /// display properties of a grid style, under a tool bar for the pane's own buttons.
    /// </summary>
    public class PropertyGridControl : UserControl
    {
        /// <summary>
        /// The grid itself; callers handle its events and read its selected object.
        /// </summary>
        public PropertyGridView grid;

        /// <summary>
        /// The pane's tool bar (the generic button of <see cref="PropertyGridSingleObject"/>).
        /// </summary>
        protected ToolStrip toolBar;

        private PropertyGridStyleBase _style;

        public PropertyGridControl()
        {
            this.SuspendLayout();
            this.grid = new PropertyGridView();
            this.grid.Name = "grid";
            this.grid.Dock = DockStyle.Fill;
            this.toolBar = new ToolStrip();
            this.toolBar.Name = "toolBar";
            this.toolBar.Dock = DockStyle.Top;
            this.toolBar.GripStyle = ToolStripGripStyle.Hidden;
            this.toolBar.Visible = false;
            this.Controls.Add(this.grid);
            this.Controls.Add(this.toolBar);
            this.Name = "PropertyGridControl";
            this.Size = new System.Drawing.Size(300, 400);
            this.ResumeLayout(false);
            this.grid.SelectedGridItemChanged += (sender, e) => RaiseActionStateChanged();
        }

        /// <summary>
        /// The style last given: its caption and its properties are what the grid shows.
        /// </summary>
        public PropertyGridStyleBase GridStyle
        {
            get { return _style; }
        }

        /// <summary>
        /// Shows the style's display properties (none for a null style or one without properties)
        /// under the style's caption.
        /// </summary>
        public virtual void InitializeForPropertyGridStyleBase(PropertyGridStyleBase gridStyle)
        {
            _style = gridStyle;
            this.Text = gridStyle != null ? gridStyle.CaptionText : string.Empty;
            SetSelectedGridObject(gridStyle != null ? gridStyle.Properties : null);
        }

        /// <summary>
        /// The object the grid shows (null: an empty grid).
        /// </summary>
        public virtual void SetSelectedGridObject(object selected)
        {
            this.grid.SelectedObject = selected;
        }

        /// <summary>
        /// Reads the shown object's values again.
        /// </summary>
        public void RefreshGrid()
        {
            this.grid.Refresh();
        }

        #region Pane members the suite's forms use

        /// <summary>
        /// Raised when the grid asks its form to accept (Enter after input on a style whose
        /// properties end input there).
        /// </summary>
        public event EventHandler RequestOkButtonClick;

        /// <summary>
        /// Raised when the style's custom action (its custom button) has been carried out.
        /// </summary>
        public event EventHandler ActionClicked;

        /// <summary>
        /// Raised when the size the pane wants for its content changes (the hosting form sizes
        /// itself to it).
        /// </summary>
        public event EventHandler PreferredSizeChanged;

        /// <summary>
        /// Raised when the smallest size the pane can be laid out in changes.
        /// </summary>
        public event EventHandler MinimumSizeChanged;

        /// <summary>
        /// Raised when a property search starts and when its result is shown.
        /// </summary>
        public event EventHandler SearchStarted;
        public event EventHandler SearchEnded;

        /// <summary>
        /// Whether the pane's tool bar is shown.
        /// </summary>
        public virtual bool ShowToolBar
        {
            get { return this.toolBar.Visible; }
            set { this.toolBar.Visible = value; }
        }

        /// <summary>
        /// When set, the expanded state of the grid's entries is kept (by label) from one shown
        /// object to the next of the same type.
        /// </summary>
        public bool MaintainExpandableGridEntryStates { get; set; }

        /// <summary>
        /// Whether the "hide advanced properties" button starts pressed.
        /// </summary>
        public bool AdvancedButtonInitialState
        {
            get { return _advancedButtonInitialState; }
            set
            {
                _advancedButtonInitialState = value;
                AdvancedButtonChecked = value;
            }
        }
        private bool _advancedButtonInitialState;

        /// <summary>
        /// Whether the "hide advanced properties" button is pressed: pressed, the properties
        /// marked advanced are not shown.
        /// </summary>
        public virtual bool AdvancedButtonChecked
        {
            get { return _advancedButtonChecked; }
            set
            {
                _advancedButtonChecked = value;
                ApplyAdvancedState(this.grid.SelectedObject as DisplayPropertiesBase);
            }
        }
        private bool _advancedButtonChecked;

        /// <summary>
        /// Shows (or hides) the advanced properties of the shown properties and all they contain,
        /// as the advanced button says.
        /// </summary>
        protected void ApplyAdvancedState(DisplayPropertiesBase shown)
        {
            if (shown == null)
            {
                return;
            }
            bool showAdvanced = !_advancedButtonChecked;
            if (shown.ShowAdvancedProps != showAdvanced)
            {
                shown.ShowAdvancedProps = showAdvanced;
                CompositeDisplayProperties composite = shown as CompositeDisplayProperties;
                if (composite != null)
                {
                    composite.SetAdvancedDisplayPropertyToAllContained(showAdvanced);
                }
                this.grid.Refresh();
            }
        }

        /// <summary>
        /// Takes a grid style: keeps it and shows its properties.
        /// </summary>
        public virtual void SetGridStyle(PropertyGridStyleBase gridStyle)
        {
            InitializeForPropertyGridStyleBase(gridStyle);
        }

        /// <summary>
        /// Keeps a style as the pane's style without showing it (panes that show their style
        /// their own way).
        /// </summary>
        protected void StoreGridStyle(PropertyGridStyleBase gridStyle)
        {
            _style = gridStyle;
        }

        /// <summary>
        /// The object the grid shows.
        /// </summary>
        public object SelectedObject
        {
            get { return this.grid.SelectedObject; }
        }

        /// <summary>
        /// The object the grid shows.
        /// </summary>
        public object GetSelectedGridObject()
        {
            return this.grid.SelectedObject;
        }

        /// <summary>
        /// Called by the hosting form when it closes: an unfinished search stops and the grid lets
        /// go of its object.
        /// </summary>
        public virtual void OnClosed(EventArgs e)
        {
            this.grid.SelectedObject = null;
        }

        /// <summary>
        /// Writes the pane's own state (sort order, help pane, its height) as key/value pairs for
        /// the window saver.
        /// </summary>
        public virtual void SaveControlState(List<KeyValuePair<string, string>> customParams)
        {
            customParams.Add(new KeyValuePair<string, string>(StateKeySort, this.grid.PropertySort.ToString()));
            customParams.Add(new KeyValuePair<string, string>(StateKeyHelp, this.grid.HelpVisible.ToString(CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// Reads back what <see cref="SaveControlState"/> wrote; unknown or unreadable pairs are
        /// passed over.
        /// </summary>
        public virtual void RestoreControlState(List<KeyValuePair<string, string>> customParams)
        {
            if (customParams == null)
            {
                return;
            }
            foreach (KeyValuePair<string, string> pair in customParams)
            {
                if (pair.Key == StateKeySort)
                {
                    PropertySort sort;
                    if (Enum.TryParse(pair.Value, out sort))
                    {
                        this.grid.PropertySort = sort;
                    }
                }
                else if (pair.Key == StateKeyHelp)
                {
                    bool help;
                    if (bool.TryParse(pair.Value, out help))
                    {
                        this.grid.HelpVisible = help;
                    }
                }
            }
        }

        private const string StateKeySort = "PropertyGrid.PropertySort";
        private const string StateKeyHelp = "PropertyGrid.HelpVisible";

        protected void OnRequestOkButtonClick(EventArgs e)
        {
            RequestOkButtonClick?.Invoke(this, e);
        }

        protected void OnActionClicked(EventArgs e)
        {
            ActionClicked?.Invoke(this, e);
        }

        protected void OnPreferredSizeChanged(EventArgs e)
        {
            PreferredSizeChanged?.Invoke(this, e);
        }

        protected void OnMinimumSizeChanged(EventArgs e)
        {
            MinimumSizeChanged?.Invoke(this, e);
        }

        protected virtual void OnSearchStarted()
        {
            SearchStarted?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnSearchEnded()
        {
            SearchEnded?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Hook for panes whose buttons depend on the selected grid item.
        /// </summary>
        protected virtual void RaiseActionStateChanged()
        {
        }

        /// <summary>
        /// What a property search looks for: the text (matched without case in the display name)
        /// and whether categories, descriptions and values are searched too.
        /// </summary>
        public class PropertyFilteringOptions
        {
            public PropertyFilteringOptions(string filterText)
            {
                FilterText = filterText ?? string.Empty;
            }

            public string FilterText { get; private set; }
            public bool FilterOnValues { get; set; }
            public bool FilterOnDescription { get; set; }
            public bool FilterOnCategory { get; set; }
        }

        /// <summary>
        /// Whether any shown property of the properties matches the search (an empty search
        /// matches everything).
        /// </summary>
        public static bool ContainsProperties(DisplayPropertiesBase props, PropertyFilteringOptions options)
        {
            if (props == null)
            {
                return false;
            }
            if (options == null || options.FilterText.Length == 0)
            {
                return true;
            }
            ComplexStringFilter filter = new ComplexStringFilter();
            filter.FilterText = options.FilterText;
            filter.FilterOnValues = options.FilterOnValues;
            filter.FilterOnDescription = options.FilterOnDescription;
            filter.FilterOnCategory = options.FilterOnCategory;
            foreach (PropertyDescriptor pd in props.GetProperties())
            {
                try
                {
                    if (pd.IsBrowsable && filter.IsBrowsable(pd, props))
                    {
                        return true;
                    }
                }
                catch (NullReferenceException)
                {
                    // A property with no description or value text cannot match.
                }
            }
            return false;
        }

        #endregion
    }

    /// <summary>
    /// The Windows Forms property grid the panes use: it notes whether the user has given it input
    /// and raises <see cref="QuickEnter"/> when Enter is pressed in it.
    /// </summary>
    public class PropertyGridView : PropertyGrid
    {
        /// <summary>
        /// A grid stands for the pane that holds it (null when it is not on a pane).
        /// </summary>
        public static explicit operator PropertyGridControl(PropertyGridView view)
        {
            return view != null ? view.Parent as PropertyGridControl : null;
        }

        /// <summary>
        /// Raised when Enter is pressed in the grid.
        /// </summary>
        public event EventHandler QuickEnter;

        /// <summary>
        /// Whether the user has typed in the grid or changed a value since an object was shown.
        /// </summary>
        public bool HasReceivedInput { get; set; }

        protected override void OnSelectedObjectsChanged(EventArgs e)
        {
            HasReceivedInput = false;
            base.OnSelectedObjectsChanged(e);
        }

        protected override void OnPropertyValueChanged(PropertyValueChangedEventArgs e)
        {
            HasReceivedInput = true;
            base.OnPropertyValueChanged(e);
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            if ((keyData & Keys.KeyCode) == Keys.Enter && (keyData & Keys.Modifiers) == Keys.None)
            {
                bool handled = base.ProcessDialogKey(keyData);
                QuickEnter?.Invoke(this, EventArgs.Empty);
                return handled;
            }
            if ((keyData & Keys.Modifiers) == Keys.None)
            {
                HasReceivedInput = true;
            }
            return base.ProcessDialogKey(keyData);
        }
    }
}
