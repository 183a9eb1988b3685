// Stand-in for DevComponents.DotNetBar's items (DevComponents.DotNetBar2): ImageItem, PopupItem, ButtonItem, LabelItem,
// TextBoxItem, ItemContainer, GalleryContainer, SystemCaptionItem, ApplicationButton, RibbonTabItem, QatCustomizeItem,
// DockContainerItem and SuperTabItem. Each holds its state and paints itself into the rectangle its host gives it.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar.Controls;

namespace DevComponents.DotNetBar
{
    public class ImageItem : BaseItem
    {
        public ImageItem() { }
        public ImageItem(string sItemName) : base(sItemName) { }
        public ImageItem(string sItemName, string itemText) : base(sItemName, itemText) { }
    }

    /// <summary>An item whose sub-items open as a popup menu.</summary>
    public class PopupItem : ImageItem
    {
        private PopupDropDown dropDown;
        private MenuPanel menuPanel;

        public PopupItem() { }
        public PopupItem(string sItemName) : base(sItemName) { }
        public PopupItem(string sItemName, string itemText) : base(sItemName, itemText) { }

        public event DotNetBarManager.PopupOpenEventHandler PopupOpen;
        public event EventHandler PopupClose;

        public ePopupType PopupType { get; set; } = ePopupType.Menu;
        public ePersonalizedMenus PersonalizedMenus { get; set; } = ePersonalizedMenus.Disabled;

        /// <summary>The control that shows the open popup (a MenuPanel); null while closed.</summary>
        public Control PopupControl
        {
            get { return menuPanel; }
        }

        public void PopupMenu(Point p)
        {
            PopupMenu(p.X, p.Y, true);
        }

        public void PopupMenu(int x, int y)
        {
            PopupMenu(x, y, true);
        }

        /// <summary>Opens the sub-items as a menu at the screen point.</summary>
        public virtual void PopupMenu(int x, int y, bool verifyScreenPosition)
        {
            ClosePopup();
            PopupOpenEventArgs args = new PopupOpenEventArgs();
            PopupOpen?.Invoke(this, args);
            if (args.Cancel || SubItems.Count == 0)
                return;

            menuPanel = new MenuPanel(this);
            menuPanel.RecalcLayout();
            dropDown = new PopupDropDown { AutoSize = false, Padding = Padding.Empty, Margin = Padding.Empty };
            ToolStripControlHost host = new ToolStripControlHost(menuPanel) { AutoSize = false, Margin = Padding.Empty, Padding = Padding.Empty, Size = menuPanel.Size };
            dropDown.Items.Add(host);
            dropDown.Size = menuPanel.Size;
            dropDown.Closed += (s, e) => OnPopupClosed();
            Point location = new Point(x, y);
            if (verifyScreenPosition)
            {
                Rectangle screen = Screen.FromPoint(location).WorkingArea;
                location.X = Math.Max(screen.Left, Math.Min(location.X, screen.Right - menuPanel.Width));
                location.Y = Math.Max(screen.Top, Math.Min(location.Y, screen.Bottom - menuPanel.Height));
            }
            Expanded = true;
            dropDown.Show(location);
        }

        /// <summary>Closes the open popup, if any.</summary>
        public void ClosePopup()
        {
            if (dropDown != null)
                dropDown.CloseAndRelease();
        }

        /// <summary>
        /// The drop-down that shows the popup. Under Mono, Close leaves the keyboard captured by the
        /// closed drop-down (only its own Escape and an outside click release it), so the window's
        /// next key or press went to it; it is closed as its Escape closes it, then closed.
        /// </summary>
        private sealed class PopupDropDown : ToolStripDropDown
        {
            internal void CloseAndRelease()
            {
                ProcessDialogKey(Keys.Escape);
                Close();
            }
        }

        private void OnPopupClosed()
        {
            ToolStripDropDown closed = dropDown;
            dropDown = null;
            menuPanel = null;
            Expanded = false;
            PopupClose?.Invoke(this, EventArgs.Empty);
            closed?.Dispose();
        }

        public override bool Expanded
        {
            get { return base.Expanded; }
            set
            {
                base.Expanded = value;
                if (!value)
                    ClosePopup();
            }
        }
    }

    /// <summary>A button, a menu entry or a drop-down: text, image, check state and sub-items.</summary>
    public class ButtonItem : PopupItem
    {
        private bool isChecked;
        private Image image;

        public ButtonItem() { }
        public ButtonItem(string sName) : base(sName) { }
        public ButtonItem(string sName, string itemText) : base(sName, itemText) { }

        public event EventHandler CheckedChanged;

        public Image Image
        {
            get { return image; }
            set
            {
                if (image == value)
                    return;
                image = value;
                OnImageChanged();
            }
        }

        /// <summary>Shown instead of Image when set; the image the item paints.</summary>
        public Icon Icon
        {
            get { return icon; }
            set
            {
                icon = value;
                NeedRecalcSize();
            }
        }
        private Icon icon;

        public Image DisabledImage { get; set; }
        public Image HoverImage { get; set; }
        public Size ImageFixedSize { get; set; } = Size.Empty;
        public int ImagePaddingHorizontal { get; set; } = 8;
        public int ImagePaddingVertical { get; set; } = 6;
        public eImagePosition ImagePosition { get; set; } = eImagePosition.Left;
        public eButtonStyle ButtonStyle { get; set; } = eButtonStyle.Default;
        public eHotTrackingStyle HotTrackingStyle { get; set; } = eHotTrackingStyle.Default;
        public eButtonColor ColorTable { get; set; } = eButtonColor.Blue;
        public bool UseSmallImage { get; set; } = true;
        public bool FontUnderline { get; set; }
        public bool HotFontUnderline { get; set; }
        public Color ForeColor { get; set; } = Color.Empty;
        public bool SplitButton { get; set; }
        public int SubItemsExpandWidth { get; set; } = 14;
        public string OptionGroup { get; set; } = "";
        /// <summary>The keys that click the item.</summary>
        public ShortcutsCollection Shortcuts { get; } = new ShortcutsCollection();

        public virtual bool Checked
        {
            get { return isChecked; }
            set
            {
                if (isChecked == value)
                    return;
                isChecked = value;
                OnCheckedChanged();
            }
        }

        protected virtual void OnCheckedChanged()
        {
            CheckedChanged?.Invoke(this, EventArgs.Empty);
            Refresh();
        }

        /// <summary>Called after Image changed.</summary>
        public virtual void OnImageChanged()
        {
            NeedRecalcSize();
        }

        /// <summary>The image painted in the current state.</summary>
        protected Image GetPaintImage()
        {
            if (!Enabled && DisabledImage != null)
                return DisabledImage;
            if (icon != null)
                return icon.ToBitmap();
            return image;
        }

        public override void RecalcSize()
        {
            base.RecalcSize();
            Size imageSize = ImageFixedSize.IsEmpty ? (GetPaintImage()?.Size ?? Size.Empty) : ImageFixedSize;
            Size size = m_Rect.Size;
            if (!imageSize.IsEmpty && ButtonStyle != eButtonStyle.TextOnlyAlways)
            {
                if (ImagePosition == eImagePosition.Top || ImagePosition == eImagePosition.Bottom)
                    size = new Size(Math.Max(size.Width, imageSize.Width + ImagePaddingHorizontal), size.Height + imageSize.Height + ImagePaddingVertical);
                else
                    size = new Size(size.Width + imageSize.Width + ImagePaddingHorizontal, Math.Max(size.Height, imageSize.Height + ImagePaddingVertical));
            }
            // a split button's part that opens its sub-items
            if (SplitButton)
                size = ImagePosition == eImagePosition.Top ? new Size(size.Width, size.Height + SubItemsExpandWidth) : new Size(size.Width + SubItemsExpandWidth, size.Height);
            m_Rect.Size = size;
        }

        /// <summary>
        /// A split button's part that opens its sub-items (the rest acts as the button): a strip
        /// SubItemsExpandWidth wide along its bottom (image on top) or its right side.
        /// </summary>
        private Rectangle ExpandPart
        {
            get
            {
                return ImagePosition == eImagePosition.Top
                    ? new Rectangle(m_Rect.X, m_Rect.Bottom - SubItemsExpandWidth, m_Rect.Width, SubItemsExpandWidth)
                    : new Rectangle(m_Rect.Right - SubItemsExpandWidth, m_Rect.Y, SubItemsExpandWidth, m_Rect.Height);
            }
        }

        public override void Paint(ItemPaintArgs p)
        {
            Rectangle r = m_Rect;
            if (isChecked)
                using (SolidBrush brush = new SolidBrush(p.Colors.ItemCheckedBackground))
                    p.Graphics.FillRectangle(brush, r);
            if (SplitButton)
            {
                // its expand part shows a small arrow down; the rest holds the image and text
                Rectangle expand = ExpandPart;
                Point middle = new Point(expand.X + expand.Width / 2, expand.Y + expand.Height / 2);
                using (SolidBrush brush = new SolidBrush(Enabled ? p.Colors.ItemText : p.Colors.ItemDisabledText))
                    p.Graphics.FillPolygon(brush, new[] { new Point(middle.X - 3, middle.Y - 1), new Point(middle.X + 3, middle.Y - 1), new Point(middle.X, middle.Y + 2) });
                r = ImagePosition == eImagePosition.Top ? new Rectangle(r.X, r.Y, r.Width, r.Height - expand.Height) : new Rectangle(r.X, r.Y, r.Width - expand.Width, r.Height);
            }
            Image paintImage = ButtonStyle == eButtonStyle.TextOnlyAlways ? null : GetPaintImage();
            if (paintImage != null)
            {
                Size imageSize = ImageFixedSize.IsEmpty ? paintImage.Size : ImageFixedSize;
                Rectangle imageRect;
                switch (ImagePosition)
                {
                    case eImagePosition.Top:
                        imageRect = new Rectangle(r.X + (r.Width - imageSize.Width) / 2, r.Y + ImagePaddingVertical / 2, imageSize.Width, imageSize.Height);
                        r = new Rectangle(r.X, imageRect.Bottom, r.Width, Math.Max(0, r.Bottom - imageRect.Bottom));
                        break;
                    case eImagePosition.Right:
                        imageRect = new Rectangle(r.Right - imageSize.Width - ImagePaddingHorizontal / 2, r.Y + (r.Height - imageSize.Height) / 2, imageSize.Width, imageSize.Height);
                        r = new Rectangle(r.X, r.Y, Math.Max(0, imageRect.X - r.X), r.Height);
                        break;
                    case eImagePosition.Bottom:
                        imageRect = new Rectangle(r.X + (r.Width - imageSize.Width) / 2, r.Bottom - imageSize.Height - ImagePaddingVertical / 2, imageSize.Width, imageSize.Height);
                        r = new Rectangle(r.X, r.Y, r.Width, Math.Max(0, imageRect.Y - r.Y));
                        break;
                    default:
                        imageRect = new Rectangle(r.X + ImagePaddingHorizontal / 2, r.Y + (r.Height - imageSize.Height) / 2, imageSize.Width, imageSize.Height);
                        r = new Rectangle(imageRect.Right + ImagePaddingHorizontal / 2, r.Y, Math.Max(0, r.Right - imageRect.Right - ImagePaddingHorizontal / 2), r.Height);
                        break;
                }
                p.Graphics.DrawImage(paintImage, imageRect);
            }
            if (!string.IsNullOrEmpty(m_Text))
            {
                Color color = !Enabled ? p.Colors.ItemDisabledText : (ForeColor.IsEmpty ? p.Colors.ItemText : ForeColor);
                Font font = FontUnderline ? new Font(p.Font, p.Font.Style | FontStyle.Underline) : p.Font;
                TextRenderer.DrawText(p.Graphics, m_Text, font, r, color, TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
            }
        }

        /// <summary>A click on a split button's expand part opens its sub-items instead of acting.</summary>
        public override void RaiseClick(eEventSource source)
        {
            Control host = ContainerControl as Control;
            if (source == eEventSource.Mouse && SplitButton && Enabled && host != null && ExpandPart.Contains(host.PointToClient(Control.MousePosition)))
                ExpandSubItems();
            else
                base.RaiseClick(source);
        }

        /// <summary>A click on a button with sub-items opens them (when AutoExpandOnClick) instead of acting.</summary>
        protected override void OnClick()
        {
            if (SubItems.Count > 0 && ShowSubItems && AutoExpandOnClick)
            {
                ExpandSubItems();
                return;
            }
            base.OnClick();
        }

        /// <summary>Opens the sub-items as a menu below the button.</summary>
        private void ExpandSubItems()
        {
            Control host = ContainerControl as Control;
            if (SubItems.Count > 0 && ShowSubItems && host != null && !host.IsDisposed)
            {
                Point screen = host.PointToScreen(new Point(m_Rect.Left, m_Rect.Bottom));
                PopupMenu(screen.X, screen.Y, true);
            }
        }
    }

    /// <summary>A text (and image) label with an optional border.</summary>
    public class LabelItem : BaseItem
    {
        public LabelItem() { }
        public LabelItem(string sItemName) : base(sItemName) { }
        public LabelItem(string sItemName, string itemText) : base(sItemName, itemText) { }

        public Image Image { get; set; }
        public eImagePosition ImagePosition { get; set; } = eImagePosition.Left;
        public Font Font { get; set; }
        public Color ForeColor { get; set; } = Color.Empty;
        public Color BackColor { get; set; } = Color.Empty;
        public Color SingleLineColor { get; set; } = SystemColors.ControlDark;
        public eBorderType BorderType { get; set; } = eBorderType.None;
        public eBorderSide BorderSide { get; set; } = eBorderSide.All;
        public StringAlignment TextAlignment { get; set; } = StringAlignment.Near;
        public StringAlignment TextLineAlignment { get; set; } = StringAlignment.Center;
        public int PaddingLeft { get; set; }
        public int PaddingRight { get; set; }
        public int PaddingTop { get; set; }
        public int PaddingBottom { get; set; }

        public override Font GetFont(out bool systemFont)
        {
            if (Font != null)
            {
                systemFont = false;
                return Font;
            }
            return base.GetFont(out systemFont);
        }

        private int fixedWidth;
        private int fixedHeight;

        /// <summary>A width set here stays through layout; 0 lets the label measure itself.</summary>
        public override int Width
        {
            get { return m_Rect.Width; }
            set { fixedWidth = value; m_Rect.Width = value; NeedRecalcSize(); }
        }

        /// <summary>A height set here stays through layout; 0 lets the label measure itself.</summary>
        public override int Height
        {
            get { return m_Rect.Height; }
            set { fixedHeight = value; m_Rect.Height = value; NeedRecalcSize(); }
        }

        public override void RecalcSize()
        {
            base.RecalcSize();
            Size size = m_Rect.Size;
            size.Width += PaddingLeft + PaddingRight;
            size.Height += PaddingTop + PaddingBottom;
            if (Image != null)
                size = new Size(size.Width + Image.Width + 4, Math.Max(size.Height, Image.Height + 4));
            // a width or height the caller set stays
            m_Rect.Size = new Size(fixedWidth > 0 ? fixedWidth : size.Width, fixedHeight > 0 ? fixedHeight : size.Height);
        }

        public override void Paint(ItemPaintArgs p)
        {
            Rectangle r = m_Rect;
            if (!BackColor.IsEmpty)
                using (SolidBrush brush = new SolidBrush(BackColor))
                    p.Graphics.FillRectangle(brush, r);
            if (BorderType != eBorderType.None)
            {
                using (Pen pen = new Pen(SingleLineColor))
                {
                    Rectangle b = new Rectangle(r.X, r.Y, r.Width - 1, r.Height - 1);
                    if ((BorderSide & eBorderSide.Left) != 0) p.Graphics.DrawLine(pen, b.Left, b.Top, b.Left, b.Bottom);
                    if ((BorderSide & eBorderSide.Right) != 0) p.Graphics.DrawLine(pen, b.Right, b.Top, b.Right, b.Bottom);
                    if ((BorderSide & eBorderSide.Top) != 0) p.Graphics.DrawLine(pen, b.Left, b.Top, b.Right, b.Top);
                    if ((BorderSide & eBorderSide.Bottom) != 0) p.Graphics.DrawLine(pen, b.Left, b.Bottom, b.Right, b.Bottom);
                    if (BorderType == eBorderType.DoubleLine)
                        p.Graphics.DrawRectangle(pen, Rectangle.Inflate(b, -2, -2));
                }
            }
            r = new Rectangle(r.X + PaddingLeft, r.Y + PaddingTop, Math.Max(0, r.Width - PaddingLeft - PaddingRight), Math.Max(0, r.Height - PaddingTop - PaddingBottom));
            if (Image != null)
            {
                p.Graphics.DrawImage(Image, r.X, r.Y + (r.Height - Image.Height) / 2, Image.Width, Image.Height);
                r = new Rectangle(r.X + Image.Width + 4, r.Y, Math.Max(0, r.Width - Image.Width - 4), r.Height);
            }
            if (!string.IsNullOrEmpty(m_Text))
            {
                using (StringFormat format = new StringFormat { Alignment = TextAlignment, LineAlignment = TextLineAlignment, Trimming = StringTrimming.EllipsisCharacter })
                using (SolidBrush brush = new SolidBrush(ForeColor.IsEmpty ? p.Colors.ItemText : ForeColor))
                    p.Graphics.DrawString(m_Text, GetFont(out bool _) ?? p.Font, brush, r, format);
            }
        }
    }

    /// <summary>Settings of a button shown inside a text input (its clear button).</summary>
    public class InputButtonSettings
    {
        private bool visible;
        private Image image;

        internal event EventHandler Changed;

        public bool Visible
        {
            get { return visible; }
            set { visible = value; Changed?.Invoke(this, EventArgs.Empty); }
        }

        public Image Image
        {
            get { return image; }
            set { image = value; Changed?.Invoke(this, EventArgs.Empty); }
        }

        public string Text { get; set; } = "";
        public bool Enabled { get; set; } = true;
    }

    /// <summary>A text box on a bar or ribbon: the item hosts a TextBoxX that its container shows at the item's place.</summary>
    public class TextBoxItem : ImageItem
    {
        private readonly TextBoxX textBox;
        private readonly InputButtonSettings buttonCustom = new InputButtonSettings();
        private int textBoxWidth = 64;

        public TextBoxItem() : this("", "") { }
        public TextBoxItem(string sItemName) : this(sItemName, "") { }

        public TextBoxItem(string sItemName, string itemText) : base(sItemName, itemText)
        {
            textBox = new TextBoxX { BorderStyle = BorderStyle.FixedSingle, Width = textBoxWidth };
            textBox.TextChanged += (s, e) => { if (m_Text != textBox.Text) { m_Text = textBox.Text; OnTextChanged(); } };
            buttonCustom.Changed += (s, e) => Refresh();
            textBox.KeyDown += (s, e) =>
            {
                if (buttonCustom.Visible && e.KeyCode == Keys.Escape)
                    ButtonCustomClick?.Invoke(this, EventArgs.Empty);
            };
        }

        /// <summary>Raised when the custom (clear) button is used.</summary>
        public event EventHandler ButtonCustomClick;

        public TextBoxX TextBox
        {
            get { return textBox; }
        }

        public override string Text
        {
            get { return textBox.Text; }
            set
            {
                if (textBox.Text != (value ?? ""))
                    textBox.Text = value ?? "";
            }
        }

        public int TextBoxWidth
        {
            get { return textBoxWidth; }
            set { textBoxWidth = value; textBox.Width = value; NeedRecalcSize(); }
        }

        public string WatermarkText
        {
            get { return textBox.WatermarkText; }
            set { textBox.WatermarkText = value; }
        }

        public Font WatermarkFont
        {
            get { return textBox.WatermarkFont; }
            set { textBox.WatermarkFont = value; }
        }

        public Color WatermarkColor
        {
            get { return textBox.WatermarkColor; }
            set { textBox.WatermarkColor = value; }
        }

        public eWatermarkBehavior WatermarkBehavior
        {
            get { return textBox.WatermarkBehavior; }
            set { textBox.WatermarkBehavior = value; }
        }

        public InputButtonSettings ButtonCustom
        {
            get { return buttonCustom; }
        }

        public bool Focused
        {
            get { return textBox.Focused; }
        }

        public override bool Visible
        {
            get { return base.Visible; }
            set { base.Visible = value; textBox.Visible = value && Displayed; }
        }

        public override bool Displayed
        {
            get { return base.Displayed; }
            set { base.Displayed = value; textBox.Visible = value && Visible; }
        }

        public override void RecalcSize()
        {
            m_Rect.Size = new Size(textBoxWidth + (buttonCustom.Visible ? 18 : 0) + 4, textBox.PreferredHeight + 4);
        }

        /// <summary>Places the hosted text box over the item's rectangle in the container.</summary>
        public override void Paint(ItemPaintArgs p)
        {
            Control host = p.ContainerControl;
            if (host != null && textBox.Parent != host)
                host.Controls.Add(textBox);
            textBox.Bounds = new Rectangle(m_Rect.X + 2, m_Rect.Y + (m_Rect.Height - textBox.Height) / 2, textBoxWidth, textBox.Height);
            if (buttonCustom.Visible && buttonCustom.Image != null)
                p.Graphics.DrawImage(buttonCustom.Image, new Rectangle(textBox.Right + 2, m_Rect.Y + (m_Rect.Height - 16) / 2, 16, 16));
        }

        /// <summary>A click on the custom button raises ButtonCustomClick.</summary>
        protected override void OnClick()
        {
            ButtonCustomClick?.Invoke(this, EventArgs.Empty);
            base.OnClick();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                textBox.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>Groups items in a row or a column inside a bar, ribbon or panel.</summary>
    public class ItemContainer : ImageItem
    {
        public ItemContainer() { }

        public eOrientation LayoutOrientation { get; set; } = eOrientation.Horizontal;
        public bool MultiLine { get; set; }
        public int ItemSpacing { get; set; }
        public ElementStyle BackgroundStyle { get; } = new ElementStyle();

        /// <summary>Lays out the sub-items from the container's top-left corner and returns the size they fill.</summary>
        internal Size MeasureSubItems()
        {
            return ItemLayout.Arrange(SubItems, new Point(m_Rect.X, m_Rect.Y), LayoutOrientation, ItemSpacing, MultiLine ? Math.Max(m_Rect.Width, 1) : 0);
        }

        internal void ArrangeSubItems()
        {
            ItemLayout.Arrange(SubItems, new Point(m_Rect.X, m_Rect.Y), LayoutOrientation, ItemSpacing, MultiLine ? Math.Max(m_Rect.Width, 1) : 0, measure: false);
        }

        public override void Paint(ItemPaintArgs p)
        {
            if (!BackgroundStyle.BackColor.IsEmpty)
                using (SolidBrush brush = new SolidBrush(BackgroundStyle.BackColor))
                    p.Graphics.FillRectangle(brush, m_Rect);
            foreach (BaseItem item in SubItems)
                if (item.Visible && item.Displayed)
                    item.Paint(p);
        }
    }

    /// <summary>A container of gallery items (a ribbon gallery).</summary>
    public class GalleryContainer : ItemContainer
    {
        public GalleryContainer() { }

        /// <summary>The size the gallery takes on the ribbon.</summary>
        public Size DefaultSize { get; set; } = new Size(200, 60);

        public override void RecalcSize()
        {
            base.RecalcSize();
            m_Rect.Size = new Size(Math.Max(m_Rect.Width, DefaultSize.Width), Math.Max(m_Rect.Height, DefaultSize.Height));
        }
    }

    /// <summary>The minimise/restore/close buttons of an MDI child shown on the ribbon.</summary>
    public class SystemCaptionItem : BaseItem
    {
        public SystemCaptionItem() { }

        public bool RestoreEnabled { get; set; } = true;
        public bool MinimizeVisible { get; set; } = true;
        public bool CloseVisible { get; set; } = true;
        public Size CustomButtonSize { get; set; } = Size.Empty;

        public override void RecalcSize()
        {
            Size button = CustomButtonSize.IsEmpty ? new Size(16, 16) : CustomButtonSize;
            m_Rect.Size = new Size(button.Width * 3 + 6, button.Height + 4);
        }
    }

    /// <summary>The ribbon's application (File) button; opens its backstage.</summary>
    public class ApplicationButton : ButtonItem
    {
        public ApplicationButton() { }
        public ApplicationButton(string sName) : base(sName) { }
        public ApplicationButton(string sName, string itemText) : base(sName, itemText) { }

        private SuperTabControl backstageTab;

        /// <summary>The backstage shown when the button is clicked: hidden until the button opens it.</summary>
        public SuperTabControl BackstageTab
        {
            get { return backstageTab; }
            set
            {
                backstageTab = value;
                if (value != null)
                    value.Visible = false;
            }
        }
        public bool BackstageTabEnabled { get; set; } = true;

        /// <summary>Opens or closes the backstage.</summary>
        public override bool Expanded
        {
            get { return BackstageTab != null && BackstageTabEnabled ? BackstageTab.Visible : base.Expanded; }
            set
            {
                if (BackstageTab != null && BackstageTabEnabled)
                {
                    if (BackstageTab.Visible != value)
                    {
                        BackstageTab.Visible = value;
                        if (value)
                            BackstageTab.BringToFront();
                    }
                    Refresh();
                }
                else
                    base.Expanded = value;
            }
        }

        protected override void OnClick()
        {
            if (BackstageTab != null && BackstageTabEnabled)
            {
                Expanded = !Expanded;
                return;
            }
            base.OnClick();
        }
    }

    /// <summary>A tab of a RibbonControl; checking it shows its Panel.</summary>
    public class RibbonTabItem : ButtonItem
    {
        private RibbonPanel panel;

        public RibbonTabItem() { }
        public RibbonTabItem(string sName) : base(sName) { }
        public RibbonTabItem(string sName, string itemText) : base(sName, itemText) { }

        /// <summary>The panel shown when this tab is selected.</summary>
        public RibbonPanel Panel
        {
            get { return panel; }
            set
            {
                panel = value;
                if (panel != null)
                    panel.RibbonTabItem = this;
            }
        }

        /// <summary>The group (contextual tab set) the tab belongs to.</summary>
        public RibbonTabItemGroup Group { get; set; }

        /// <summary>Selecting a tab unchecks its siblings and shows its panel.</summary>
        protected override void OnCheckedChanged()
        {
            if (Checked && Parent != null)
                foreach (BaseItem item in Parent.SubItems)
                    if (item != this && item is RibbonTabItem other && other.Checked)
                        other.Checked = false;
            if (panel != null)
                panel.Visible = Checked;
            base.OnCheckedChanged();
            (ContainerControl as RibbonStrip)?.OnTabChecked(this);
        }

        protected override void OnClick()
        {
            Checked = true;
            base.OnClick();
        }

        /// <summary>Selects the tab.</summary>
        public void Select()
        {
            Checked = true;
        }
    }

    /// <summary>A set of contextual ribbon tabs.</summary>
    public class RibbonTabItemGroup : Component
    {
        public string GroupTitle { get; set; } = "";
        public bool Visible { get; set; } = true;
    }

    /// <summary>The quick access toolbar's customize drop-down.</summary>
    public class QatCustomizeItem : ButtonItem
    {
        public QatCustomizeItem() : base("syscustomizeitem")
        {
            AutoExpandOnClick = true;
        }
    }

    /// <summary>An item of a dock bar that holds one docked control (a tab of a dock window).</summary>
    public class DockContainerItem : ImageItem
    {
        private Control control;
        private bool selected;
        private string contextName;

        public DockContainerItem() { }
        public DockContainerItem(string sName) : base(sName) { }
        public DockContainerItem(string sName, string itemText) : base(sName, itemText) { }

        /// <summary>The control docked in this item; the hosting bar shows it while the item is selected.</summary>
        public Control Control
        {
            get { return control; }
            set
            {
                if (control == value)
                    return;
                Control old = control;
                control = value;
                (ContainerControl as Bar)?.OnDockContainerControlChanged(this, old);
            }
        }

        /// <summary>Whether this is the bar's selected dock tab.</summary>
        public bool Selected
        {
            get { return selected; }
            set
            {
                if (selected == value)
                    return;
                if (value && ContainerControl is Bar bar)
                {
                    bar.SelectedDockContainerItem = this;
                    return;
                }
                selected = value;
            }
        }

        internal void SetSelected(bool value)
        {
            selected = value;
        }

        public Size DefaultFloatingSize { get; set; } = new Size(256, 196);
        public Size MinimumSize { get; set; } = new Size(32, 32);
        public int ImageIndex { get; set; } = -1;
        public Image Image { get; set; }

        /// <summary>The caption the window is looked up by: the item's Text (its control's caption) unless set.</summary>
        public string ContextName
        {
            get { return contextName ?? Text; }
            set { contextName = value; }
        }

        /// <summary>The caption shown on the tab and, for the selected tab, on the bar.</summary>
        public string DisplayName
        {
            get { return Text; }
            set { Text = value; }
        }

        protected override void OnTextChanged()
        {
            base.OnTextChanged();
            if (selected && ContainerControl is Bar bar && bar.AutoSyncBarCaption)
                bar.Text = Text;
        }
    }

    /// <summary>A tab of a SuperTabControl (the backstage); its AttachedControl is the panel shown when selected.</summary>
    public class SuperTabItem : BaseItem
    {
        public SuperTabItem() { }

        public Control AttachedControl { get; set; }
        public Image Image { get; set; }

        protected override void OnClick()
        {
            if (ContainerControl is SuperTabStrip strip && strip.Owner != null)
                strip.Owner.SelectedTab = this;
            base.OnClick();
        }
    }
}
