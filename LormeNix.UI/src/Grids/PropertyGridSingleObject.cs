using System;
using System.Drawing;
using System.Windows.Forms;

namespace LormeNix.UI.Grids
{
    /// <summary>
    /// A property grid pane over one object, with an optional generic tool bar button whose clicks
    /// are raised as <see cref="GenericToolBarEvent"/>.
    /// </summary>
    public class PropertyGridSingleObject : PropertyGridControl
    {
        private ToolStripButton _genericButton;

        public PropertyGridSingleObject() : this(true, true)
        {
        }

        /// <summary>
        /// The grid's own tool bar (sort buttons) and its help pane shown or not.
        /// </summary>
        public PropertyGridSingleObject(bool showGridToolBar, bool showHelp)
        {
            this.grid.ToolbarVisible = showGridToolBar;
            this.grid.HelpVisible = showHelp;
        }

        /// <summary>
        /// Raised when the generic tool bar button is clicked.
        /// </summary>
        public event EventHandler GenericToolBarEvent;

        /// <summary>
        /// The generic button, once it is made.
        /// </summary>
        public ToolStripButton GenericToolBarButton
        {
            get { return _genericButton; }
        }

        /// <summary>
        /// Puts the generic button on the pane's tool bar: its tool tip text, name, visibility and
        /// image (the text is shown where there is no image).
        /// </summary>
        public void InitializeGenericToolBarButton(string text, string name, bool visible, Image image)
        {
            if (_genericButton == null)
            {
                _genericButton = new ToolStripButton();
                _genericButton.Click += (sender, e) => GenericToolBarEvent?.Invoke(this, e);
                this.toolBar.Items.Add(_genericButton);
            }
            _genericButton.Name = name;
            _genericButton.Text = text;
            _genericButton.ToolTipText = text;
            _genericButton.Image = image;
            _genericButton.DisplayStyle = image != null ? ToolStripItemDisplayStyle.Image : ToolStripItemDisplayStyle.Text;
            _genericButton.Visible = visible;
        }
    }
}
