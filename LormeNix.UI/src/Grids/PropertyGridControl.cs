using System.Windows.Forms;
using LormeNix.DisplayProperties;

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
        public PropertyGrid grid;

        /// <summary>
        /// The pane's tool bar (the generic button of <see cref="PropertyGridSingleObject"/>).
        /// </summary>
        protected ToolStrip toolBar;

        private PropertyGridStyleBase _style;

        public PropertyGridControl()
        {
            this.SuspendLayout();
            this.grid = new PropertyGrid();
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
    }
}
