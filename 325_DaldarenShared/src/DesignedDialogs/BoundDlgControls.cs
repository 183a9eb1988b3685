using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;

namespace Daldaren.Shared.DesignedDialogs
{
    /// <summary>
    /// A check box bound to a bool property (AttachedPropertyName) of the dialog's display
    /// properties: it shows the value when loaded, and checking it sets the property (part 318's
    /// truss end dialogs).
    /// </summary>
    public class DlgControl_BoolValue : UserControl
    {
        private readonly CheckBox _checkBox;
        private bool _refreshing;

        public DlgControl_BoolValue()
        {
            _checkBox = new CheckBox { Dock = DockStyle.Fill, AutoSize = true };
            _checkBox.CheckedChanged += CheckBox_CheckedChanged;
            Controls.Add(_checkBox);
        }

        public string AttachedPropertyName { get; set; }

        public object PropertyComponent { get; set; }

        /// <summary>
        /// Whether the check box shows its text.
        /// </summary>
        public bool HasLabel { get; set; } = true;

        public bool Checked
        {
            get { return _checkBox.Checked; }
            set { _checkBox.Checked = value; }
        }

        [Browsable(true)]
        public override string Text
        {
            get { return _checkBox.Text; }
            set { _checkBox.Text = value; }
        }

        /// <summary>
        /// Checks the box as the bound property stands.
        /// </summary>
        public void RefreshControls()
        {
            PropertyInfo property = DlgControl_ListValue.BoundProperty(this, PropertyComponent, AttachedPropertyName, out object component);
            _refreshing = true;
            if (!HasLabel)
                _checkBox.Text = string.Empty;
            if (property?.GetValue(component) is bool value)
                _checkBox.Checked = value;
            _refreshing = false;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            RefreshControls();
        }

        private void CheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_refreshing)
                return;
            PropertyInfo property = DlgControl_ListValue.BoundProperty(this, PropertyComponent, AttachedPropertyName, out object component);
            if (property != null && property.CanWrite && property.PropertyType == typeof(bool))
                property.SetValue(component, _checkBox.Checked);
        }
    }

    /// <summary>
    /// A labelled text box bound to a property (AttachedPropertyName) of the dialog's display
    /// properties: it shows the value as the property's type converter writes it, and a text
    /// that the converter reads sets the property when the box is left; a text it cannot read
    /// puts the value back.
    /// </summary>
    public class DlgControl_EditValue : UserControl
    {
        private readonly Label _label;
        private readonly TextBox _textBox;
        private bool _labelHasEndingColon;

        public DlgControl_EditValue()
        {
            _label = new Label { Dock = DockStyle.Left, TextAlign = ContentAlignment.MiddleRight, Width = 80 };
            _textBox = new TextBox { Dock = DockStyle.Fill };
            _textBox.Validating += TextBox_Validating;
            Controls.Add(_textBox);
            Controls.Add(_label);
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

        public bool LabelHasEndingColon
        {
            get { return _labelHasEndingColon; }
            set { _labelHasEndingColon = value; }
        }

        public int LabelWidth
        {
            get { return _label.Width; }
            set { _label.Width = value; }
        }

        /// <summary>
        /// Whether tabbing stops on the box.
        /// </summary>
        public bool HasDropDownTabStop
        {
            get { return _textBox.TabStop; }
            set { _textBox.TabStop = value; }
        }

        public new bool Focus()
        {
            return _textBox.Focus();
        }

        /// <summary>
        /// Writes the bound value into the box, and the property's display name (or its name) into
        /// the label.
        /// </summary>
        public void RefreshControls()
        {
            PropertyInfo property = DlgControl_ListValue.BoundProperty(this, PropertyComponent, AttachedPropertyName, out object component);
            if (property == null)
            {
                _label.Text = _textBox.Text = string.Empty;
                return;
            }
            PropertyDescriptor descriptor = TypeDescriptor.GetProperties(component)[property.Name];
            string name = descriptor != null ? descriptor.DisplayName : property.Name;
            _label.Text = _labelHasEndingColon ? name + ":" : name;
            object value = property.GetValue(component);
            TypeConverter converter = descriptor != null ? descriptor.Converter : TypeDescriptor.GetConverter(property.PropertyType);
            _textBox.Text = value == null ? string.Empty : converter.ConvertToString(value);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            RefreshControls();
        }

        private void TextBox_Validating(object sender, CancelEventArgs e)
        {
            PropertyInfo property = DlgControl_ListValue.BoundProperty(this, PropertyComponent, AttachedPropertyName, out object component);
            if (property == null || !property.CanWrite)
                return;
            PropertyDescriptor descriptor = TypeDescriptor.GetProperties(component)[property.Name];
            TypeConverter converter = descriptor != null ? descriptor.Converter : TypeDescriptor.GetConverter(property.PropertyType);
            try
            {
                property.SetValue(component, converter.ConvertFromString(_textBox.Text));
            }
            catch (Exception ex) when (ex is FormatException || ex is NotSupportedException || ex is ArgumentException)
            {
                // The text is not a value of the property: the box shows the value again.
            }
            RefreshControls();
        }
    }

    /// <summary>
    /// A picture of a property's value (AttachedPropertyName of the dialog's display properties)
    /// drawn by the property's UI type editor, as the property grid draws it; a value whose editor
    /// draws nothing shows as text.
    /// </summary>
    public class DlgControl_UITypeEditor_Control : UserControl
    {
        private readonly Label _label;
        private readonly PictureBox _picture;

        public DlgControl_UITypeEditor_Control()
        {
            _label = new Label { Dock = DockStyle.Top, AutoSize = true };
            _picture = new PictureBox { Dock = DockStyle.Fill };
            _picture.Paint += Picture_Paint;
            Controls.Add(_picture);
            Controls.Add(_label);
        }

        public string AttachedPropertyName { get; set; }

        public object PropertyComponent { get; set; }

        public bool HasLabel
        {
            get { return _label.Visible; }
            set { _label.Visible = value; }
        }

        /// <summary>
        /// Names the property in the label and draws its value again.
        /// </summary>
        public void RefreshControls()
        {
            PropertyInfo property = DlgControl_ListValue.BoundProperty(this, PropertyComponent, AttachedPropertyName, out object component);
            PropertyDescriptor descriptor = property == null ? null : TypeDescriptor.GetProperties(component)[property.Name];
            _label.Text = descriptor != null ? descriptor.DisplayName : string.Empty;
            _picture.Invalidate();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            RefreshControls();
        }

        private void Picture_Paint(object sender, PaintEventArgs e)
        {
            PropertyInfo property = DlgControl_ListValue.BoundProperty(this, PropertyComponent, AttachedPropertyName, out object component);
            if (property == null)
                return;
            object value = property.GetValue(component);
            PropertyDescriptor descriptor = TypeDescriptor.GetProperties(component)[property.Name];
            UITypeEditor editor = descriptor?.GetEditor(typeof(UITypeEditor)) as UITypeEditor;
            Rectangle bounds = _picture.ClientRectangle;
            if (editor != null && editor.GetPaintValueSupported())
                editor.PaintValue(value, e.Graphics, bounds);
            else if (value != null)
                TextRenderer.DrawText(e.Graphics, value.ToString(), Font, bounds, ForeColor);
        }
    }
}
