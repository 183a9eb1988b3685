// Stand-in for DevExpress.XtraEditors.ControlNavigator (DevExpress.XtraEditors.v22.1): a bar of record buttons and the text
// "{0} of {1}" for a grid (a Windows Forms DataGridView): a click is offered to ButtonClick, and a button not handled there
// moves the grid's current row (First, Prev, Next, Last) or removes it (Remove).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors
{
    public class ControlNavigatorButtons
    {
        internal ControlNavigatorButtons()
        {
            All = Enum.GetValues(typeof(NavigatorButtonType)).Cast<NavigatorButtonType>()
                .Where(type => type != NavigatorButtonType.Custom).Select(type => new NavigatorButton(type)).ToList();
        }

        internal IList<NavigatorButton> All { get; }

        private NavigatorButton this[NavigatorButtonType type] => All.First(button => button.ButtonType == type);

        public NavigatorButton Append => this[NavigatorButtonType.Append];

        public NavigatorButton Remove => this[NavigatorButtonType.Remove];

        public NavigatorButton Edit => this[NavigatorButtonType.Edit];

        public NavigatorButton EndEdit => this[NavigatorButtonType.EndEdit];

        public NavigatorButton CancelEdit => this[NavigatorButtonType.CancelEdit];
    }

    public class ControlNavigator : FlowLayoutPanel
    {
        private Control _navigatableControl;
        private readonly Label _text = new Label { AutoSize = true, TextAlign = ContentAlignment.MiddleLeft };

        public ControlNavigator()
        {
            WrapContents = false;
            LookAndFeel = new UserLookAndFeel(this);
            ArrangeButtons();
        }

        public event NavigatorButtonClickEventHandler ButtonClick;

        public AppearanceObject Appearance { get; } = new AppearanceObject();

        public ControlNavigatorButtons Buttons { get; } = new ControlNavigatorButtons();

        public new BorderStyles BorderStyle { get; set; }

        public UserLookAndFeel LookAndFeel { get; }

        public bool ShowToolTips { get; set; }

        public NavigatorButtonsTextLocation TextLocation { get; set; } = NavigatorButtonsTextLocation.Center;

        public string TextStringFormat { get; set; } = "Record {0} of {1}";

        public Control NavigatableControl
        {
            get => _navigatableControl;
            set
            {
                if (_navigatableControl is DataGridView old)
                    old.CurrentCellChanged -= OnPositionChanged;
                _navigatableControl = value;
                if (value is DataGridView grid)
                    grid.CurrentCellChanged += OnPositionChanged;
                UpdateText();
            }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            ArrangeButtons();
            base.OnVisibleChanged(e);
        }

        private void ArrangeButtons()
        {
            Controls.Clear();
            if (TextLocation == NavigatorButtonsTextLocation.Begin)
                Controls.Add(_text);
            foreach (NavigatorButton button in Buttons.All.Where(b => b.Visible))
            {
                var control = new Button { Text = button.ButtonType.ToString(), AutoSize = true };
                control.Click += (sender, e) => OnButtonClick(button);
                Controls.Add(control);
            }
            if (TextLocation != NavigatorButtonsTextLocation.Begin && TextLocation != NavigatorButtonsTextLocation.None)
                Controls.Add(_text);
            UpdateText();
        }

        private void OnButtonClick(NavigatorButton button)
        {
            var args = new NavigatorButtonClickEventArgs(button);
            ButtonClick?.Invoke(this, args);
            if (args.Handled || !(NavigatableControl is DataGridView grid) || grid.RowCount == 0)
                return;
            int row = grid.CurrentCell?.RowIndex ?? 0;
            switch (button.ButtonType)
            {
                case NavigatorButtonType.First: row = 0; break;
                case NavigatorButtonType.Prev: row = Math.Max(0, row - 1); break;
                case NavigatorButtonType.Next: row = Math.Min(grid.RowCount - 1, row + 1); break;
                case NavigatorButtonType.Last: row = grid.RowCount - 1; break;
                case NavigatorButtonType.Remove:
                    if (grid.AllowUserToDeleteRows && grid.CurrentRow != null && !grid.CurrentRow.IsNewRow)
                        grid.Rows.Remove(grid.CurrentRow);
                    return;
                default: return;
            }
            grid.CurrentCell = grid.Rows[row].Cells.Cast<DataGridViewCell>().FirstOrDefault(cell => cell.Visible);
        }

        private void OnPositionChanged(object sender, EventArgs e) => UpdateText();

        private void UpdateText()
        {
            var grid = NavigatableControl as DataGridView;
            int count = grid?.RowCount ?? 0;
            int position = grid?.CurrentCell == null ? 0 : grid.CurrentCell.RowIndex + 1;
            _text.Text = string.Format(TextStringFormat ?? string.Empty, position, count);
        }
    }
}
