// Stand-in for DevComponents.DotNetBar's items (DevComponents.DotNetBar2): ImageItem, PopupItem, ButtonItem, LabelItem,
// TextBoxItem, ItemContainer, SystemCaptionItem, ApplicationButton, RibbonTabItem, DockContainerItem and SuperTabItem.
// Each holds its state; the hosting control draws it.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public class ImageItem : BaseItem
    {
        public ImageItem() { }
        public ImageItem(string sItemName) : base(sItemName) { }
        public ImageItem(string sItemName, string itemText) : base(sItemName, itemText) { }
    }

    public class PopupItem : ImageItem
    {
        public PopupItem() { }
        public PopupItem(string sItemName) : base(sItemName) { }
        public PopupItem(string sItemName, string itemText) : base(sItemName, itemText) { }
    }

    public class ButtonItem : PopupItem
    {
        private bool isChecked;

        public ButtonItem() { }
        public ButtonItem(string sName) : base(sName) { }
        public ButtonItem(string sName, string itemText) : base(sName, itemText) { }

        public event EventHandler CheckedChanged;

        public Image Image { get; set; }

        public virtual bool Checked
        {
            get { return isChecked; }
            set
            {
                if (isChecked == value)
                    return;
                isChecked = value;
                CheckedChanged?.Invoke(this, EventArgs.Empty);
                Refresh();
            }
        }
    }

    public class LabelItem : BaseItem
    {
        public LabelItem() { }
        public LabelItem(string sItemName) : base(sItemName) { }
        public LabelItem(string sItemName, string itemText) : base(sItemName, itemText) { }

        public Image Image { get; set; }
    }

    public class TextBoxItem : ImageItem
    {
        public TextBoxItem() { }
        public TextBoxItem(string sItemName) : base(sItemName) { }
        public TextBoxItem(string sItemName, string itemText) : base(sItemName, itemText) { }
    }

    public class ItemContainer : ImageItem
    {
        public ItemContainer() { }
    }

    public class SystemCaptionItem : BaseItem
    {
        public SystemCaptionItem() { }
    }

    public class ApplicationButton : ButtonItem
    {
        public ApplicationButton() { }
        public ApplicationButton(string sName) : base(sName) { }
        public ApplicationButton(string sName, string itemText) : base(sName, itemText) { }
    }

    public class RibbonTabItem : ButtonItem
    {
        public RibbonTabItem() { }
        public RibbonTabItem(string sName) : base(sName) { }
        public RibbonTabItem(string sName, string itemText) : base(sName, itemText) { }

        /// <summary>The panel shown when this tab is selected.</summary>
        public RibbonPanel Panel { get; set; }
    }

    public class DockContainerItem : ImageItem
    {
        public DockContainerItem() { }
        public DockContainerItem(string sName) : base(sName) { }
        public DockContainerItem(string sName, string itemText) : base(sName, itemText) { }

        /// <summary>The control docked in this item.</summary>
        public Control Control { get; set; }
    }

    public class SuperTabItem : BaseItem
    {
        public SuperTabItem() { }

        /// <summary>The panel shown when this tab is selected.</summary>
        public Control AttachedControl { get; set; }
    }
}
