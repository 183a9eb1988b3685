using System;
using System.Drawing;
using System.Windows.Forms;
using LormeNix.DisplayProperties;

namespace LormeNix.UI.Grids
{
    /// <summary>
    /// A pop-up editor of the selection's display properties (the main window's properties pane
    /// opens it over the window): a borderless tool window with a property grid, centred on the
    /// bounds it is shown in; each value the user changes is reported with the properties edited.
    /// </summary>
    public class RadialPropertiesEditor : Form
    {
        public delegate void PropertyValueChangedHandler(IDisplayProperties container);

        private readonly PropertyGrid _grid;
        private DisplayPropertiesBase _displayProperties;

        public RadialPropertiesEditor()
        {
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Size = new Size(320, 360);
            KeyPreview = true;

            _grid = new PropertyGrid();
            _grid.Dock = DockStyle.Fill;
            _grid.ToolbarVisible = false;
            _grid.HelpVisible = false;
            _grid.PropertyValueChanged += (sender, e) => PropertyValueChanged?.Invoke(_displayProperties);
            Controls.Add(_grid);
        }

        /// <summary>Raised after the user changes a value, with the properties edited.</summary>
        public event PropertyValueChangedHandler PropertyValueChanged;

        /// <summary>The properties edited (null: an empty grid).</summary>
        public DisplayPropertiesBase DisplayProperties
        {
            get { return _displayProperties; }
            set
            {
                _displayProperties = value;
                _grid.SelectedObject = value;
                Text = value != null ? value.DisplayPropertyName : string.Empty;
            }
        }

        /// <summary>Shows the editor centred on the bounds (the main window's).</summary>
        public void Show(Rectangle bounds)
        {
            Location = new Point(bounds.Left + (bounds.Width - Width) / 2, bounds.Top + (bounds.Height - Height) / 2);
            Show();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Escape closes the pop-up as it would a menu.
            if (e.KeyCode == Keys.Escape)
            {
                Close();
                e.Handled = true;
            }
            base.OnKeyDown(e);
        }
    }
}
