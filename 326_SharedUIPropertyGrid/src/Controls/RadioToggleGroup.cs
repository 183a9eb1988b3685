/*
 * Lays out a single row of ToggleButtons built from strings and keeps exactly one of them checked,
 * like radio buttons. A click raises CheckedChanged on a button; the group's handler records it as
 * selected, unchecks the rest and raises SelectionChanged. The _handlingRadioUpdates flag stops
 * the handler from reacting to Checked changes the group makes itself.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Shared.UI.PropertyGrid.Controls
{
    public class RadioToggleGroup : UserControl
    {
        private List<ToggleButton> _buttons = new List<ToggleButton>();
        private ToggleButton _selectedButton;
        private FlowLayoutPanel _flowPanel = new FlowLayoutPanel();
        /// <summary>
        /// True while the group itself is changing Checked values, so Button_CheckedChanged returns
        /// at once instead of re-entering.
        /// </summary>
        private bool _handlingRadioUpdates = false;

        #region properties

        public ToggleButton SelectedButton
        {
            get => _selectedButton;
            // Ignores the current selection and buttons not in the list. Setting Checked on an
            // unchecked button raises its CheckedChanged. The handler then re-enters this setter,
            // unchecks the others and raises SelectionChanged, before the outer assignment on the
            // next lines completes.
            set
            {
                if (_selectedButton != value && _buttons.Contains(value))
                {
                    value.Checked = true;
                    _selectedButton = value;
                }
            }
        }

        /// <summary>
        /// Exposes the same list the group iterates when unchecking.
        /// </summary>
        public IList<ToggleButton> Buttons => _buttons;

        #endregion properties

        public event EventHandler SelectionChanged;

        public RadioToggleGroup() { Initialize(); }

        /// <summary>
        /// This constructor is the only path shown that fills the group.
        /// </summary>
        public RadioToggleGroup(IEnumerable<string> items, string selectedItem) : this()
        {
            SetButtons(items, selectedItem);
        }

        private void SetButtons(IEnumerable<string> items, string selectedItem)
        {
            // Both checks run before the existing buttons are cleared, so a rejected call leaves
            // the previous buttons in place. For example, one item, or a selectedItem not in
            // items, throws ArgumentException.
            int itemCount = items.Count();
            if (!items.Contains(selectedItem))
                throw new ArgumentException("Selected item must be in the items list.");
            if (itemCount <= 1)
                throw new ArgumentException("At least two items are required to create a radio toggle group.");

            _flowPanel.SuspendLayout();

            // remove controls in the case of recreating for updating
            _buttons.Clear();
            _flowPanel.Controls.Clear();


            int width = 0;
            if (items != null)
            {
                foreach (string item in items)
                {
                    // Passing false means clicking the already-selected button cannot uncheck it,
                    // so a selection is never cleared by the user.
                    ToggleButton button = new ToggleButton(item, false)
                    {
                        Margin = Padding.Empty,
                        Padding = Padding.Empty
                    };

                    button.CheckedChanged += Button_CheckedChanged;

                    // Each button has already auto-sized to its text, and margins are zero, so the
                    // widths add up exactly. For example, 50 + 70 + 60 gives a 180-wide group.
                    width += button.Size.Width;

                    _buttons.Add(button);
                    _flowPanel.Controls.Add(button);
                }
            }

            var first = _buttons.First();
            var last = _buttons.Last();

            // The height is taken from the first button alone.
            Size = _flowPanel.Size = new Size(width, first.Size.Height);

            _flowPanel.ResumeLayout();

            // Suppresses the handler so that initial selection does not raise SelectionChanged.
            // Middle buttons keep the square Default style, so only the outer ends of the row are
            // rounded.
            _handlingRadioUpdates = true;
            first.DisplayStyle = ToggleButtonDisplayStyle.RoundedLeftEdge;
            last.DisplayStyle = ToggleButtonDisplayStyle.RoundedRightEdge;

            // Matches by Text. If item strings repeat, the first matching button is selected.
            _selectedButton = _buttons.First(b => b.Text == selectedItem);
            _selectedButton.Checked = true;
            _handlingRadioUpdates = false;
        }

        private void Button_CheckedChanged(object sender, EventArgs e)
        {
            if (_handlingRadioUpdates) return;

            _handlingRadioUpdates = true;

            // sender is already checked, so the setter's own Checked assignment raises no further
            // event.
            SelectedButton = (ToggleButton)sender;
            foreach (ToggleButton button in _buttons)
            {
                if (button != SelectedButton && button.Checked)
                    button.Checked = false;
            }

            _handlingRadioUpdates = false;

            // Raised after the flag is cleared, so subscribers may change the selection
            // themselves.
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Docking to fill and turning off wrapping keep all buttons in one row sized by
        /// SetButtons.
        /// </summary>
        private void Initialize()
        {
            this.SuspendLayout();

            _flowPanel.Size = this.Size;
            _flowPanel.Dock = DockStyle.Fill;
            _flowPanel.WrapContents = false;
            _flowPanel.Padding = Padding.Empty;
            _flowPanel.Margin = Padding.Empty;

            this.Controls.Add(_flowPanel);

            // RadioToggleGroup
            this.Name = typeof(RadioToggleGroup).ToString();

            this.ResumeLayout(false);
        }
    }
}
