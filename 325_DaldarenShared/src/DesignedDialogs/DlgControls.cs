using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DesignedDialogs
{
    /// <summary>
    /// A drop-down list bound to a picker property (AttachedPropertyName, a StringPicker) of the
    /// dialog's display properties: the list holds the picker's strings with its current one selected,
    /// and choosing an item selects it in the picker (part 066's recommendation dialog).
    /// </summary>
    public class DlgControl_ListValue : UserControl
    {
        private readonly Label _label;
        private readonly ComboBox _comboBox;
        private bool _refreshing;

        public DlgControl_ListValue()
        {
            _label = new Label { Dock = DockStyle.Left, TextAlign = ContentAlignment.MiddleRight, Width = 80 };
            _comboBox = new ComboBox { Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList };
            _comboBox.SelectedIndexChanged += ComboBox_SelectedIndexChanged;
            Controls.Add(_comboBox);
            Controls.Add(_label);
        }

        public ComboBox ComboBox
        {
            get { return _comboBox; }
        }

        public string AttachedPropertyName { get; set; }

        /// <summary>
        /// The dialog whose display properties are bound (or the object itself).
        /// </summary>
        public object PropertyComponent { get; set; }

        public bool HasLabel
        {
            get { return _label.Visible; }
            set { _label.Visible = value; }
        }

        public bool LabelLeftJustified
        {
            get { return _label.TextAlign == ContentAlignment.MiddleLeft; }
            set { _label.TextAlign = value ? ContentAlignment.MiddleLeft : ContentAlignment.MiddleRight; }
        }

        public int LabelWidth
        {
            get { return _label.Width; }
            set { _label.Width = value; }
        }

        /// <summary>
        /// The bound property, or null while nothing is bound.
        /// </summary>
        public PropertyInfo AttachedPropertyInfo
        {
            get { return BoundProperty(this, PropertyComponent, AttachedPropertyName, out object component); }
        }

        /// <summary>
        /// Refills the list from the bound picker.
        /// </summary>
        public void RefreshControls()
        {
            PropertyInfo property = BoundProperty(this, PropertyComponent, AttachedPropertyName, out object component);
            StringPicker picker = property?.GetValue(component) as StringPicker;
            _label.Text = property == null ? string.Empty : property.Name;
            _refreshing = true;
            _comboBox.Items.Clear();
            if (picker != null)
            {
                foreach (StringPickerNode node in picker.Contents)
                    _comboBox.Items.Add(node.ToString());
                _comboBox.SelectedIndex = picker.CurrentIndex < _comboBox.Items.Count ? picker.CurrentIndex : -1;
            }
            _refreshing = false;
        }

        private void ComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_refreshing)
                return;
            PropertyInfo property = BoundProperty(this, PropertyComponent, AttachedPropertyName, out object component);
            StringPicker picker = property?.GetValue(component) as StringPicker;
            if (picker == null)
                return;
            picker.CurrentIndex = _comboBox.SelectedIndex;
            if (property.CanWrite)
                property.SetValue(component, picker);
        }

        /// <summary>
        /// The property name of the bound object: the display properties of the dialog that
        /// propertyComponent is (or of the control's form), else propertyComponent itself.
        /// </summary>
        internal static PropertyInfo BoundProperty(Control control, object propertyComponent, string name, out object component)
        {
            DialogFormBase dialog = (propertyComponent ?? control.FindForm()) as DialogFormBase;
            component = dialog != null ? dialog.AttachedDisplayProperties : propertyComponent;
            if (component == null || string.IsNullOrEmpty(name))
                return null;
            return component.GetType().GetProperty(name);
        }
    }

    /// <summary>
    /// A list box bound to a picker property (AttachedPropertyName, a StringPicker) of the dialog's
    /// display properties, as DlgControl_ListValue but with all items shown; the selected item is
    /// drawn in HighlightColor (part 047's export dialog).
    /// </summary>
    public class DlgControl_ListBoxItems : UserControl
    {
        private readonly Label _label;
        private readonly ListBox _listBox;
        private bool _refreshing;

        public DlgControl_ListBoxItems()
        {
            _label = new Label { Dock = DockStyle.Top, AutoSize = true };
            _listBox = new ListBox { Dock = DockStyle.Fill, DrawMode = DrawMode.OwnerDrawFixed };
            _listBox.DrawItem += ListBox_DrawItem;
            _listBox.SelectedIndexChanged += ListBox_SelectedIndexChanged;
            Controls.Add(_listBox);
            Controls.Add(_label);
            HighlightColor = SystemColors.Highlight;
        }

        public string AttachedPropertyName { get; set; }

        public object PropertyComponent { get; set; }

        public bool HasLabel
        {
            get { return _label.Visible; }
            set { _label.Visible = value; }
        }

        public bool LabelLeftJustified
        {
            get { return _label.TextAlign == ContentAlignment.MiddleLeft; }
            set { _label.TextAlign = value ? ContentAlignment.MiddleLeft : ContentAlignment.MiddleRight; }
        }

        public bool IntegralHeight
        {
            get { return _listBox.IntegralHeight; }
            set { _listBox.IntegralHeight = value; }
        }

        public Color HighlightColor { get; set; }

        public new bool Focus()
        {
            return _listBox.Focus();
        }

        /// <summary>
        /// Refills the list from the bound picker.
        /// </summary>
        public void RefreshControls()
        {
            PropertyInfo property = DlgControl_ListValue.BoundProperty(this, PropertyComponent, AttachedPropertyName, out object component);
            StringPicker picker = property?.GetValue(component) as StringPicker;
            _label.Text = property == null ? string.Empty : property.Name;
            _refreshing = true;
            _listBox.Items.Clear();
            if (picker != null)
            {
                foreach (StringPickerNode node in picker.Contents)
                    _listBox.Items.Add(node.ToString());
                _listBox.SelectedIndex = picker.CurrentIndex < _listBox.Items.Count ? picker.CurrentIndex : -1;
            }
            _refreshing = false;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            RefreshControls();
        }

        private void ListBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (e.Index < 0)
                return;
            bool selected = (e.State & DrawItemState.Selected) != 0;
            using (Brush back = new SolidBrush(selected ? HighlightColor : e.BackColor))
                e.Graphics.FillRectangle(back, e.Bounds);
            TextRenderer.DrawText(e.Graphics, _listBox.Items[e.Index].ToString(), e.Font, e.Bounds, e.ForeColor, TextFormatFlags.Left);
        }

        private void ListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_refreshing)
                return;
            PropertyInfo property = DlgControl_ListValue.BoundProperty(this, PropertyComponent, AttachedPropertyName, out object component);
            StringPicker picker = property?.GetValue(component) as StringPicker;
            if (picker == null)
                return;
            picker.CurrentIndex = _listBox.SelectedIndex;
            if (property.CanWrite)
                property.SetValue(component, picker);
        }
    }

    /// <summary>
    /// A group of radio buttons bound to a picker property (AttachedPropertyName, an EnumPicker or
    /// StringPicker) of the dialog's display properties: one button per choice, the current one
    /// checked; checking a button selects its choice in the picker.
    /// </summary>
    public class DlgControl_RadioValues : UserControl
    {
        private readonly Label _label;
        private readonly FlowLayoutPanel _buttons;
        private bool _refreshing;

        public DlgControl_RadioValues()
        {
            _label = new Label { Dock = DockStyle.Top, AutoSize = true };
            _buttons = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.LeftToRight };
            Controls.Add(_buttons);
            Controls.Add(_label);
            DisplayButtonNames = true;
        }

        public string AttachedPropertyName { get; set; }

        public object PropertyComponent { get; set; }

        public bool HasLabel
        {
            get { return _label.Visible; }
            set { _label.Visible = value; }
        }

        /// <summary>
        /// Whether each button shows its choice's text.
        /// </summary>
        public bool DisplayButtonNames { get; set; }

        /// <summary>
        /// The widths of the buttons when they are laid out side by side (null: as they size).
        /// </summary>
        public int[] HorizontalWidths { get; set; }

        /// <summary>
        /// Whether the buttons are stacked.
        /// </summary>
        public bool Vertical
        {
            get { return _buttons.FlowDirection == FlowDirection.TopDown; }
            set { _buttons.FlowDirection = value ? FlowDirection.TopDown : FlowDirection.LeftToRight; }
        }

        /// <summary>
        /// Rebuilds the buttons from the bound picker.
        /// </summary>
        public void RefreshControls()
        {
            PropertyInfo property = DlgControl_ListValue.BoundProperty(this, PropertyComponent, AttachedPropertyName, out object component);
            StringPicker picker = property?.GetValue(component) as StringPicker;
            _label.Text = property == null ? string.Empty : property.Name;
            _refreshing = true;
            _buttons.Controls.Clear();
            if (picker != null)
            {
                for (int index = 0; index < picker.Contents.Count; index++)
                {
                    RadioButton button = new RadioButton
                    {
                        AutoSize = HorizontalWidths == null || Vertical,
                        Text = DisplayButtonNames ? picker.Contents[index].ToString() : string.Empty,
                        Tag = index,
                        Checked = index == picker.CurrentIndex
                    };
                    if (!button.AutoSize && index < HorizontalWidths.Length)
                        button.Width = HorizontalWidths[index];
                    button.CheckedChanged += Button_CheckedChanged;
                    _buttons.Controls.Add(button);
                }
            }
            _refreshing = false;
        }

        private void Button_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton button = (RadioButton)sender;
            if (_refreshing || !button.Checked)
                return;
            PropertyInfo property = DlgControl_ListValue.BoundProperty(this, PropertyComponent, AttachedPropertyName, out object component);
            StringPicker picker = property?.GetValue(component) as StringPicker;
            if (picker == null)
                return;
            picker.CurrentIndex = (int)button.Tag;
            if (property.CanWrite)
                property.SetValue(component, picker);
        }
    }
}
