// Stand-in for DevExpress.XtraEditors.Repository and .Controls: the settings objects ("repository
// items") that an editor, or a grid column's in-place editor, is configured through, their buttons
// and item collections, and the editors' events. Only the members the suite calls.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines { Combo, Glyph, Ellipsis }

    public enum BorderStyles { Default, NoBorder, Simple, Flat }

    public enum CheckStyles { Standard, Radio, Style14 }

    public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }

    public enum HotTrackSelectMode { SelectItemOnHotTrack, SelectItemOnHotTrackEx, SelectItemOnClick }

    public class EditorButton
    {
        public EditorButton(ButtonPredefines kind)
        {
            Kind = kind;
        }

        public ButtonPredefines Kind { get; }
    }

    public class EditorButtonCollection : List<EditorButton>
    {
    }

    /// <summary>Raised before an edited value is accepted: a handler that sets Valid false keeps the editor open and shows ErrorText.</summary>
    public class BaseContainerValidateEditorEventArgs : EventArgs
    {
        public BaseContainerValidateEditorEventArgs(object value)
        {
            Value = value;
        }

        public object Value { get; set; }
        public bool Valid { get; set; } = true;
        public string ErrorText { get; set; }
    }

    public delegate void BaseContainerValidateEditorEventHandler(object sender, BaseContainerValidateEditorEventArgs e);

    public class CloseUpEventArgs : EventArgs
    {
        public CloseUpEventArgs(bool acceptValue)
        {
            AcceptValue = acceptValue;
        }

        public bool AcceptValue { get; set; }
    }

    public delegate void CloseUpEventHandler(object sender, CloseUpEventArgs e);

    /// <summary>A list of items that raises Changed once for a run of changes between BeginUpdate and EndUpdate.</summary>
    public class ComboBoxItemCollection : Collection<object>
    {
        private int _updating;

        public event EventHandler Changed;

        public void BeginUpdate() => _updating++;

        public void EndUpdate()
        {
            if (--_updating == 0)
                Changed?.Invoke(this, EventArgs.Empty);
        }

        protected override void ClearItems() { base.ClearItems(); OnChanged(); }
        protected override void InsertItem(int index, object item) { base.InsertItem(index, item); OnChanged(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); OnChanged(); }

        private void OnChanged()
        {
            if (_updating == 0)
                Changed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class ImageComboBoxItem
    {
        public ImageComboBoxItem(string description, object value, int imageIndex)
        {
            Description = description;
            Value = value;
            ImageIndex = imageIndex;
        }

        public string Description { get; set; }
        public object Value { get; set; }
        public int ImageIndex { get; set; }

        public override string ToString() => Description;
    }

    public class ImageComboBoxItemCollection : ComboBoxItemCollection
    {
    }
}

namespace DevExpress.XtraEditors.Mask
{
    public enum MaskType { None, Numeric, RegEx, Simple }

    public class MaskProperties
    {
        public MaskType MaskType { get; set; }
        public string EditMask { get; set; }
        public bool UseMaskAsDisplayFormat { get; set; }
        public bool BeepOnError { get; set; }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>The settings of an editor; an in-place editor of a grid column is one of these.</summary>
    public class RepositoryItem : Component, ISupportInitialize
    {
        private int _updating;

        public string Name { get; set; }
        public bool AutoHeight { get; set; } = true;
        public DefaultBoolean AllowNullInput { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();

        public event EventHandler EditValueChanged;

        /// <summary>Raised when the value of an editor made from these settings changes.</summary>
        public void RaiseEditValueChanged(object editor) => EditValueChanged?.Invoke(editor, EventArgs.Empty);

        public void BeginUpdate() => _updating++;

        public void EndUpdate()
        {
            if (_updating > 0)
                _updating--;
        }

        public virtual void BeginInit()
        {
        }

        public virtual void EndInit()
        {
        }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        public int MaxLength { get; set; }
        public bool ValidateOnEnterKey { get; set; }
        public MaskProperties Mask { get; } = new MaskProperties();
    }

    public class RepositoryItemSpinEdit : RepositoryItemTextEdit
    {
        public decimal Increment { get; set; } = 1;
        public bool IsFloatValue { get; set; } = true;
        public decimal MinValue { get; set; }
        public decimal MaxValue { get; set; }
    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        public string Caption { get; set; }
        public bool AutoWidth { get; set; }
        public bool AllowGrayed { get; set; }
        public CheckStyles CheckStyle { get; set; }
        public HorzAlignment GlyphAlignment { get; set; }
        public object Images { get; set; }
        public int ImageIndexChecked { get; set; } = -1;
        public int ImageIndexUnchecked { get; set; } = -1;
        public int ImageIndexGrayed { get; set; } = -1;
        public object ValueChecked { get; set; } = true;
        public object ValueUnchecked { get; set; } = false;
        public object ValueGrayed { get; set; }
    }

    public class RepositoryItemComboBox : RepositoryItemTextEdit
    {
        public ComboBoxItemCollection Items { get; } = new ComboBoxItemCollection();
        public AppearanceObject AppearanceDisabled { get; } = new AppearanceObject();
        public bool CycleOnDblClick { get; set; }
        public bool ImmediatePopup { get; set; }
        public bool PopupSizeable { get; set; }
        public bool UseCtrlScroll { get; set; }
        public int DropDownRows { get; set; } = 7;
        public TextEditStyles TextEditStyle { get; set; }
    }

    public class RepositoryItemImageComboBox : RepositoryItemTextEdit
    {
        public ImageComboBoxItemCollection Items { get; } = new ImageComboBoxItemCollection();
        public object SmallImages { get; set; }
        public object LargeImages { get; set; }
        public HorzAlignment GlyphAlignment { get; set; }
        public bool CycleOnDblClick { get; set; }
        public bool ImmediatePopup { get; set; }
        public bool PopupSizeable { get; set; }
        public bool UseCtrlScroll { get; set; }
        public int DropDownRows { get; set; } = 7;
    }

    public class RepositoryItemCheckedComboBoxEdit : RepositoryItemTextEdit
    {
        public ComboBoxItemCollection Items { get; } = new ComboBoxItemCollection();
        public int DropDownRows { get; set; } = 7;
        public string NullValuePrompt { get; set; }
        public bool NullValuePromptShowForEmptyValue { get; set; }
        public bool SelectAllItemVisible { get; set; } = true;
        public bool ShowPopupCloseButton { get; set; } = true;
    }

    public class RepositoryItemPopupContainerEdit : RepositoryItemTextEdit
    {
        public PopupContainerControl PopupControl { get; set; }
        public BorderStyles BorderStyle { get; set; }
        public TextEditStyles TextEditStyle { get; set; }
        public bool ShowPopupCloseButton { get; set; } = true;
    }
}
