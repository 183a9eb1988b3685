using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Daldaren.Shared.DrawingPrimitives;

namespace Daldaren.Shared.UI.ThumbnailListView
{
    /// <summary>
    /// A list of thumbnails (drawings of model entities, each with a check box and its text),
    /// laid out in rows that wrap: first the thumbnails in no group, then each group under its
    /// header. The user checks thumbnails, selects them (Ctrl and Shift add), drags them into a
    /// group or out of one, renames a group (double-click its header) and removes it (its header's
    /// menu); each change is raised as an event. Changes made in code raise the same events except
    /// between BeginUpdate and EndUpdate. The item menu ends with the caller's AdditionalMenuItems.
    /// </summary>
    public class ThumbnailListView : Panel
    {
        #region Event types

        public delegate void ItemCheckStateChangedHandler(ThumbnailItemData item);

        public delegate void GroupEventHandler(object sender, ThumbnailGroupData data);

        /// <summary>
        /// A mouse action on a thumbnail.
        /// </summary>
        public class ItemMouseEventArgs : MouseEventArgs
        {
            public ItemMouseEventArgs(ThumbnailItemData item, MouseEventArgs e)
                : base(e.Button, e.Clicks, e.X, e.Y, e.Delta)
            {
                Item = item;
            }

            public ThumbnailItemData Item { get; private set; }
        }

        /// <summary>
        /// A thumbnail put into a group or taken out of one.
        /// </summary>
        public class ItemMovedEventArgs : EventArgs
        {
            public ItemMovedEventArgs(ThumbnailItemData item, ThumbnailGroupData group)
            {
                Item = item;
                Group = group;
            }

            public ThumbnailItemData Item { get; private set; }

            public ThumbnailGroupData Group { get; private set; }
        }

        #endregion

        public event ItemCheckStateChangedHandler ItemCheckStateChanged;
        public event EventHandler<ItemMouseEventArgs> ItemMouseDoubleClick;
        public event EventHandler<ItemMovedEventArgs> ItemInsertedIntoGroup;
        public event EventHandler<ItemMovedEventArgs> ItemRemovedFromGroup;
        public event GroupEventHandler GroupAdded;
        public event GroupEventHandler GroupRemoved;
        public event GroupEventHandler GroupTextChanged;

        private readonly ThumbnailItemCollection _items;
        private readonly ThumbnailGroupCollection _groups;
        private readonly List<ThumbnailItemData> _selected = new List<ThumbnailItemData>();
        private readonly List<MenuItem> _additionalMenuItems = new List<MenuItem>();
        private readonly List<LayoutEntry> _layout = new List<LayoutEntry>();
        private Size _imageSize = new Size(96, 96);
        private int _borderWidth = 6;
        private int _itemPadding = 2;
        private int _itemSpacing = 24;
        private int _updateCount;
        private ThumbnailItemData _anchor;
        private ThumbnailItemData _dragItem;
        private ThumbnailGroupData _dragFromGroup;
        private Point _mouseDownAt;
        private TextBox _renameBox;
        private ThumbnailGroupData _renaming;

        public ThumbnailListView()
        {
            _items = new ThumbnailItemCollection(this);
            _groups = new ThumbnailGroupCollection(this);
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            AutoScroll = true;
            AllowDrop = true;
        }

        #region Appearance

        /// <summary>Sorts the thumbnails by their text (in each group and outside them).</summary>
        public bool AutoSort { get; set; }

        /// <summary>The size the drawings are made at.</summary>
        public Size ImageSize
        {
            get { return _imageSize; }
            set
            {
                if (_imageSize == value)
                {
                    return;
                }
                _imageSize = value;
                foreach (ThumbnailItemData item in _items)
                {
                    item.DropImage();
                }
                RefreshLayout();
            }
        }

        /// <summary>The space around the whole list.</summary>
        public int BorderWidth
        {
            get { return _borderWidth; }
            set { _borderWidth = Math.Max(0, value); RefreshLayout(); }
        }

        /// <summary>The space between a thumbnail's drawing and its frame.</summary>
        public int ItemPadding
        {
            get { return _itemPadding; }
            set { _itemPadding = Math.Max(0, value); RefreshLayout(); }
        }

        /// <summary>The space between thumbnails.</summary>
        public int ItemSpacing
        {
            get { return _itemSpacing; }
            set { _itemSpacing = Math.Max(0, value); RefreshLayout(); }
        }

        #endregion

        #region Content

        /// <summary>The thumbnails, by ID.</summary>
        public ThumbnailItemCollection Items
        {
            get { return _items; }
        }

        /// <summary>The groups, by ID.</summary>
        public ThumbnailGroupCollection Groups
        {
            get { return _groups; }
        }

        /// <summary>The thumbnails the user has selected.</summary>
        public IEnumerable<ThumbnailItemData> SelectedItems
        {
            get { return _selected.ToList(); }
        }

        /// <summary>The menu items added after the list's own on a thumbnail's menu.</summary>
        public IList<MenuItem> AdditionalMenuItems
        {
            get { return _additionalMenuItems; }
        }

        /// <summary>
        /// Holds back events, layout and drawing until EndUpdate (calls nest).
        /// </summary>
        public void BeginUpdate()
        {
            _updateCount++;
        }

        public void EndUpdate()
        {
            if (_updateCount > 0)
            {
                _updateCount--;
            }
            if (_updateCount == 0)
            {
                RefreshLayout();
            }
        }

        private bool Updating
        {
            get { return _updateCount > 0; }
        }

        internal void OnItemAdded(ThumbnailItemData item)
        {
            RefreshLayout();
        }

        internal void OnItemRemoved(ThumbnailItemData item)
        {
            _selected.Remove(item);
            // A thumbnail taken out of the list leaves every group it was in.
            foreach (ThumbnailGroupData group in _groups)
            {
                if (group.Items.ContainsKey(item.ID))
                {
                    group.Items.Remove(item.ID);
                }
            }
            RefreshLayout();
        }

        internal void OnGroupAdded(ThumbnailGroupData group)
        {
            if (!Updating)
            {
                GroupAdded?.Invoke(this, group);
            }
            RefreshLayout();
        }

        internal void OnGroupRemoved(ThumbnailGroupData group)
        {
            if (!Updating)
            {
                GroupRemoved?.Invoke(this, group);
            }
            RefreshLayout();
        }

        internal void OnGroupTextChanged(ThumbnailGroupData group)
        {
            if (!Updating)
            {
                GroupTextChanged?.Invoke(this, group);
            }
            RefreshLayout();
        }

        internal void OnItemInsertedIntoGroup(ThumbnailItemData item, ThumbnailGroupData group)
        {
            if (!_items.ContainsKey(item.ID))
            {
                _items.Add(item);
            }
            if (!Updating)
            {
                ItemInsertedIntoGroup?.Invoke(this, new ItemMovedEventArgs(item, group));
            }
            RefreshLayout();
        }

        internal void OnItemRemovedFromGroup(ThumbnailItemData item, ThumbnailGroupData group)
        {
            if (!Updating)
            {
                ItemRemovedFromGroup?.Invoke(this, new ItemMovedEventArgs(item, group));
            }
            RefreshLayout();
        }

        internal void OnItemChanged(ThumbnailItemData item)
        {
            if (!Updating)
            {
                Invalidate();
            }
        }

        #endregion

        #region Layout

        private enum EntryKind
        {
            Header,
            Item
        }

        private class LayoutEntry
        {
            public EntryKind Kind;
            public Rectangle Bounds;
            public ThumbnailItemData Item;
            public ThumbnailGroupData Group;
        }

        private Size CellSize
        {
            get
            {
                int textHeight = Font.Height + 2;
                return new Size(_imageSize.Width + 2 * _itemPadding, _imageSize.Height + 2 * _itemPadding + textHeight);
            }
        }

        private int HeaderHeight
        {
            get { return Font.Height + 8; }
        }

        private IEnumerable<ThumbnailItemData> Ordered(IEnumerable<ThumbnailItemData> items)
        {
            return AutoSort ? items.OrderBy(i => i.Text ?? string.Empty, StringComparer.CurrentCultureIgnoreCase) : items;
        }

        /// <summary>
        /// Works out where each header and thumbnail goes, and the scroll size.
        /// </summary>
        private void RefreshLayout()
        {
            if (Updating)
            {
                return;
            }
            _layout.Clear();
            Size cell = CellSize;
            int width = Math.Max(cell.Width, ClientSize.Width - 2 * _borderWidth);
            int perRow = Math.Max(1, (width + _itemSpacing) / (cell.Width + _itemSpacing));
            int y = _borderWidth;

            HashSet<Guid> grouped = new HashSet<Guid>();
            foreach (ThumbnailGroupData group in _groups)
            {
                foreach (ThumbnailItemData item in group.Items)
                {
                    grouped.Add(item.ID);
                }
            }

            y = LayOutRow(Ordered(_items.Where(i => !grouped.Contains(i.ID))), null, y, perRow, cell);
            foreach (ThumbnailGroupData group in _groups)
            {
                _layout.Add(new LayoutEntry { Kind = EntryKind.Header, Group = group, Bounds = new Rectangle(_borderWidth, y, width, HeaderHeight) });
                y += HeaderHeight + _itemPadding;
                y = LayOutRow(Ordered(group.Items), group, y, perRow, cell);
            }
            AutoScrollMinSize = new Size(perRow * (cell.Width + _itemSpacing) - _itemSpacing + 2 * _borderWidth, y + _borderWidth);
            Invalidate();
        }

        private int LayOutRow(IEnumerable<ThumbnailItemData> items, ThumbnailGroupData group, int y, int perRow, Size cell)
        {
            int column = 0;
            bool any = false;
            foreach (ThumbnailItemData item in items)
            {
                any = true;
                int x = _borderWidth + column * (cell.Width + _itemSpacing);
                _layout.Add(new LayoutEntry { Kind = EntryKind.Item, Item = item, Group = group, Bounds = new Rectangle(new Point(x, y), cell) });
                column++;
                if (column == perRow)
                {
                    column = 0;
                    y += cell.Height + _itemSpacing;
                }
            }
            if (any && column != 0)
            {
                y += cell.Height + _itemSpacing;
            }
            return y;
        }

        protected override void OnResize(EventArgs eventargs)
        {
            base.OnResize(eventargs);
            RefreshLayout();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            RefreshLayout();
        }

        private LayoutEntry EntryAt(Point client)
        {
            Point content = new Point(client.X - AutoScrollPosition.X, client.Y - AutoScrollPosition.Y);
            return _layout.FirstOrDefault(entry => entry.Bounds.Contains(content));
        }

        private Rectangle CheckBoxBounds(Rectangle cell)
        {
            int size = Math.Min(14, Font.Height);
            return new Rectangle(cell.X + _itemPadding, cell.Bottom - Font.Height - 1, size, size);
        }

        #endregion

        #region Drawing

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (Updating)
            {
                return;
            }
            Graphics g = e.Graphics;
            g.TranslateTransform(AutoScrollPosition.X, AutoScrollPosition.Y);
            foreach (LayoutEntry entry in _layout)
            {
                if (entry.Kind == EntryKind.Header)
                {
                    DrawHeader(g, entry);
                }
                else
                {
                    DrawItem(g, entry);
                }
            }
        }

        private void DrawHeader(Graphics g, LayoutEntry entry)
        {
            Rectangle r = entry.Bounds;
            using (Brush back = new SolidBrush(SystemColors.Control))
            {
                g.FillRectangle(back, r);
            }
            using (Font bold = new Font(Font, FontStyle.Bold))
            {
                string text = string.Format("{0} ({1})", entry.Group.Text, entry.Group.Items.Count);
                TextRenderer.DrawText(g, text, bold, new Rectangle(r.X + 4, r.Y, r.Width - 8, r.Height), SystemColors.ControlText,
                    TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            }
            g.DrawLine(SystemPens.ControlDark, r.Left, r.Bottom - 1, r.Right, r.Bottom - 1);
        }

        private void DrawItem(Graphics g, LayoutEntry entry)
        {
            ThumbnailItemData item = entry.Item;
            Rectangle r = entry.Bounds;
            bool selected = _selected.Contains(item);
            if (selected)
            {
                using (Brush highlight = new SolidBrush(Color.FromArgb(80, SystemColors.Highlight)))
                {
                    g.FillRectangle(highlight, r);
                }
            }
            Rectangle imageBounds = new Rectangle(r.X + _itemPadding, r.Y + _itemPadding, _imageSize.Width, _imageSize.Height);
            Image image = item.GetImage(_imageSize, BackColor);
            if (image != null)
            {
                g.DrawImage(image, imageBounds);
            }
            g.DrawRectangle(selected ? SystemPens.Highlight : SystemPens.ControlDark, imageBounds);

            Rectangle box = CheckBoxBounds(r);
            ControlPaint.DrawCheckBox(g, box, item.Checked ? ButtonState.Checked | ButtonState.Flat : ButtonState.Normal | ButtonState.Flat);
            Rectangle textBounds = new Rectangle(box.Right + 2, box.Y - 1, r.Right - box.Right - 2, Font.Height + 2);
            TextRenderer.DrawText(g, item.Text ?? string.Empty, Font, textBounds, ForeColor, TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
        }

        #endregion

        #region Mouse

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            EndRename(true);
            LayoutEntry entry = EntryAt(e.Location);
            _mouseDownAt = e.Location;
            _dragItem = null;
            if (entry == null)
            {
                if (e.Button == MouseButtons.Left && ModifierKeys == Keys.None)
                {
                    _selected.Clear();
                    Invalidate();
                }
                return;
            }
            if (entry.Kind == EntryKind.Header)
            {
                if (e.Button == MouseButtons.Right)
                {
                    ShowGroupMenu(entry.Group, e.Location);
                }
                return;
            }

            Point content = new Point(e.X - AutoScrollPosition.X, e.Y - AutoScrollPosition.Y);
            if (e.Button == MouseButtons.Left && CheckBoxBounds(entry.Bounds).Contains(content))
            {
                entry.Item.SetChecked(!entry.Item.Checked);
                ItemCheckStateChanged?.Invoke(entry.Item);
                Invalidate();
                return;
            }

            Select(entry.Item, e.Button == MouseButtons.Right);
            if (e.Button == MouseButtons.Left)
            {
                _dragItem = entry.Item;
                _dragFromGroup = entry.Group;
            }
            else if (e.Button == MouseButtons.Right)
            {
                ShowItemMenu(entry, e.Location);
            }
        }

        private void Select(ThumbnailItemData item, bool keepSelectionWhenSelected)
        {
            if ((ModifierKeys & Keys.Control) == Keys.Control)
            {
                if (!_selected.Remove(item))
                {
                    _selected.Add(item);
                }
                _anchor = item;
            }
            else if ((ModifierKeys & Keys.Shift) == Keys.Shift && _anchor != null)
            {
                List<ThumbnailItemData> order = _layout.Where(l => l.Kind == EntryKind.Item).Select(l => l.Item).ToList();
                int from = order.IndexOf(_anchor);
                int to = order.IndexOf(item);
                if (from < 0 || to < 0)
                {
                    from = to = Math.Max(0, to);
                }
                _selected.Clear();
                for (int i = Math.Min(from, to); i <= Math.Max(from, to); i++)
                {
                    if (!_selected.Contains(order[i]))
                    {
                        _selected.Add(order[i]);
                    }
                }
            }
            else if (!(keepSelectionWhenSelected && _selected.Contains(item)))
            {
                _selected.Clear();
                _selected.Add(item);
                _anchor = item;
            }
            Invalidate();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (_dragItem != null && e.Button == MouseButtons.Left)
            {
                Size drag = SystemInformation.DragSize;
                if (Math.Abs(e.X - _mouseDownAt.X) > drag.Width / 2 || Math.Abs(e.Y - _mouseDownAt.Y) > drag.Height / 2)
                {
                    ThumbnailItemData dragged = _dragItem;
                    _dragItem = null;
                    DoDragDrop(dragged, DragDropEffects.Move | DragDropEffects.Copy);
                }
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            _dragItem = null;
        }

        protected override void OnDragOver(DragEventArgs drgevent)
        {
            base.OnDragOver(drgevent);
            drgevent.Effect = drgevent.Data.GetDataPresent(typeof(ThumbnailItemData))
                ? ((drgevent.KeyState & 8) == 8 ? DragDropEffects.Copy : DragDropEffects.Move)
                : DragDropEffects.None;
        }

        /// <summary>
        /// A thumbnail dropped on a group (its header or one of its thumbnails) goes into it (it
        /// leaves the group it was dragged from unless Ctrl is held); dropped outside the groups
        /// it leaves the group it was dragged from.
        /// </summary>
        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            base.OnDragDrop(drgevent);
            ThumbnailItemData item = drgevent.Data.GetData(typeof(ThumbnailItemData)) as ThumbnailItemData;
            if (item == null)
            {
                return;
            }
            LayoutEntry target = EntryAt(PointToClient(new Point(drgevent.X, drgevent.Y)));
            ThumbnailGroupData into = target != null ? target.Group : null;
            ThumbnailGroupData from = _dragFromGroup;
            _dragFromGroup = null;
            if (into == from)
            {
                return;
            }
            bool copy = drgevent.Effect == DragDropEffects.Copy;
            if (from != null && !copy && from.Items.ContainsKey(item.ID))
            {
                from.Items.Remove(item.ID);
            }
            if (into != null && !into.Items.ContainsKey(item.ID))
            {
                into.Items.Add(item);
            }
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            LayoutEntry entry = EntryAt(e.Location);
            if (entry == null)
            {
                return;
            }
            if (entry.Kind == EntryKind.Header)
            {
                BeginRename(entry);
            }
            else
            {
                ItemMouseDoubleClick?.Invoke(this, new ItemMouseEventArgs(entry.Item, e));
            }
        }

        #endregion

        #region Menus and renaming

        private void ShowItemMenu(LayoutEntry entry, Point at)
        {
            ContextMenu menu = new ContextMenu();
            if (entry.Group != null)
            {
                ThumbnailGroupData group = entry.Group;
                menu.MenuItems.Add(new MenuItem("Remove from " + group.Text, (s, a) =>
                {
                    foreach (ThumbnailItemData item in SelectedItems.Where(i => group.Items.ContainsKey(i.ID)))
                    {
                        group.Items.Remove(item.ID);
                    }
                }));
            }
            foreach (ThumbnailGroupData group in _groups.Where(g => g != entry.Group))
            {
                ThumbnailGroupData into = group;
                menu.MenuItems.Add(new MenuItem("Add to " + into.Text, (s, a) =>
                {
                    foreach (ThumbnailItemData item in SelectedItems.Where(i => !into.Items.ContainsKey(i.ID)))
                    {
                        into.Items.Add(item);
                    }
                }));
            }
            if (_additionalMenuItems.Count > 0)
            {
                if (menu.MenuItems.Count > 0)
                {
                    menu.MenuItems.Add("-");
                }
                foreach (MenuItem item in _additionalMenuItems)
                {
                    menu.MenuItems.Add(item.CloneMenu());
                }
            }
            if (menu.MenuItems.Count > 0)
            {
                menu.Show(this, at);
            }
        }

        private void ShowGroupMenu(ThumbnailGroupData group, Point at)
        {
            ContextMenu menu = new ContextMenu();
            menu.MenuItems.Add(new MenuItem("Rename", (s, a) =>
            {
                LayoutEntry header = _layout.FirstOrDefault(l => l.Kind == EntryKind.Header && l.Group == group);
                if (header != null)
                {
                    BeginRename(header);
                }
            }));
            menu.MenuItems.Add(new MenuItem("Remove group", (s, a) => _groups.Remove(group.ID)));
            menu.Show(this, at);
        }

        private void BeginRename(LayoutEntry header)
        {
            EndRename(true);
            _renaming = header.Group;
            _renameBox = new TextBox();
            Rectangle r = header.Bounds;
            r.Offset(AutoScrollPosition);
            _renameBox.Bounds = new Rectangle(r.X + 2, r.Y + 2, Math.Min(r.Width - 4, 240), r.Height - 4);
            _renameBox.Text = _renaming.Text;
            _renameBox.KeyDown += (s, a) =>
            {
                if (a.KeyCode == Keys.Enter)
                {
                    EndRename(true);
                    a.SuppressKeyPress = true;
                }
                else if (a.KeyCode == Keys.Escape)
                {
                    EndRename(false);
                    a.SuppressKeyPress = true;
                }
            };
            _renameBox.LostFocus += (s, a) => EndRename(true);
            Controls.Add(_renameBox);
            _renameBox.Focus();
            _renameBox.SelectAll();
        }

        private void EndRename(bool accept)
        {
            if (_renameBox == null)
            {
                return;
            }
            TextBox box = _renameBox;
            ThumbnailGroupData group = _renaming;
            _renameBox = null;
            _renaming = null;
            Controls.Remove(box);
            string text = box.Text.Trim();
            box.Dispose();
            if (accept && group != null && text.Length > 0 && text != group.Text)
            {
                group.Text = text;
            }
        }

        #endregion
    }

    /// <summary>
    /// A thumbnail of the list: its ID, text, drawing (the entity's primitives), check state and
    /// the caller's tag.
    /// </summary>
    public class ThumbnailItemData
    {
        private string _text;
        private DrawingBuffer _primitives;
        private bool _checked;
        private Bitmap _image;

        public ThumbnailItemData(Guid id, string text, DrawingBuffer primitives)
        {
            ID = id;
            _text = text;
            _primitives = primitives;
        }

        public Guid ID { get; private set; }

        public object Tag { get; set; }

        internal ThumbnailListView Owner { get; set; }

        public string Text
        {
            get { return _text; }
            set
            {
                _text = value;
                Owner?.OnItemChanged(this);
            }
        }

        /// <summary>
        /// The drawing shown (drawn again at the list's image size when it changes).
        /// </summary>
        public DrawingBuffer Primitives
        {
            get { return _primitives; }
            set
            {
                _primitives = value;
                DropImage();
                Owner?.OnItemChanged(this);
            }
        }

        /// <summary>
        /// Whether the thumbnail's box is checked (set in code it raises no event).
        /// </summary>
        public bool Checked
        {
            get { return _checked; }
            set
            {
                if (_checked != value)
                {
                    _checked = value;
                    Owner?.OnItemChanged(this);
                }
            }
        }

        internal void SetChecked(bool value)
        {
            _checked = value;
        }

        internal void DropImage()
        {
            if (_image != null)
            {
                _image.Dispose();
                _image = null;
            }
        }

        /// <summary>
        /// The drawing fitted to the size (made once for each size).
        /// </summary>
        internal Image GetImage(Size size, Color backColor)
        {
            if (size.Width <= 0 || size.Height <= 0)
            {
                return null;
            }
            if (_image != null && _image.Size == size)
            {
                return _image;
            }
            DropImage();
            _image = new Bitmap(size.Width, size.Height);
            using (Graphics g = Graphics.FromImage(_image))
            {
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                if (_primitives != null)
                {
                    PrimitivesPainter painter = new PrimitivesPainter(backColor, size, false, default(Mask), _primitives);
                    painter.Draw(painter.CreateDefaultDrawInfo(g), true);
                }
                else
                {
                    g.Clear(backColor);
                }
            }
            return _image;
        }

        public override string ToString()
        {
            return _text ?? string.Empty;
        }
    }

    /// <summary>
    /// A group of the list: its ID, its text and its thumbnails.
    /// </summary>
    public class ThumbnailGroupData
    {
        private string _text;

        /// <summary>A new group (a new ID).</summary>
        public ThumbnailGroupData(string text)
            : this(Guid.NewGuid(), text)
        {
        }

        public ThumbnailGroupData(Guid id, string text)
        {
            ID = id;
            _text = text;
            Items = new ThumbnailItemCollection(this);
        }

        public Guid ID { get; private set; }

        internal ThumbnailListView Owner { get; set; }

        /// <summary>
        /// The group's text (a change is raised as GroupTextChanged).
        /// </summary>
        public string Text
        {
            get { return _text; }
            set
            {
                if (_text != value)
                {
                    _text = value;
                    Owner?.OnGroupTextChanged(this);
                }
            }
        }

        /// <summary>The thumbnails in the group.</summary>
        public ThumbnailItemCollection Items { get; private set; }

        public override string ToString()
        {
            return _text ?? string.Empty;
        }
    }

    /// <summary>
    /// Thumbnails by ID, in the order added: the list's own, or a group's.
    /// </summary>
    public class ThumbnailItemCollection : IEnumerable<ThumbnailItemData>
    {
        private readonly Dictionary<Guid, ThumbnailItemData> _byID = new Dictionary<Guid, ThumbnailItemData>();
        private readonly List<ThumbnailItemData> _order = new List<ThumbnailItemData>();
        private readonly ThumbnailListView _list;
        private readonly ThumbnailGroupData _group;

        internal ThumbnailItemCollection(ThumbnailListView list)
        {
            _list = list;
        }

        internal ThumbnailItemCollection(ThumbnailGroupData group)
        {
            _group = group;
        }

        public int Count
        {
            get { return _order.Count; }
        }

        public IEnumerable<ThumbnailItemData> Values
        {
            get { return _order.ToList(); }
        }

        public bool ContainsKey(Guid id)
        {
            return _byID.ContainsKey(id);
        }

        public bool TryGetValue(Guid id, out ThumbnailItemData item)
        {
            return _byID.TryGetValue(id, out item);
        }

        public ThumbnailItemData this[Guid id]
        {
            get { return _byID[id]; }
        }

        /// <summary>
        /// Adds the thumbnail (one with the same ID already here is replaced).
        /// </summary>
        public void Add(ThumbnailItemData item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            ThumbnailItemData old;
            if (_byID.TryGetValue(item.ID, out old))
            {
                _order.Remove(old);
            }
            _byID[item.ID] = item;
            _order.Add(item);
            if (_list != null)
            {
                item.Owner = _list;
                _list.OnItemAdded(item);
            }
            else if (_group != null && _group.Owner != null)
            {
                _group.Owner.OnItemInsertedIntoGroup(item, _group);
            }
        }

        public bool Remove(Guid id)
        {
            ThumbnailItemData item;
            if (!_byID.TryGetValue(id, out item))
            {
                return false;
            }
            _byID.Remove(id);
            _order.Remove(item);
            if (_list != null)
            {
                _list.OnItemRemoved(item);
                item.Owner = null;
                item.DropImage();
            }
            else if (_group != null && _group.Owner != null)
            {
                _group.Owner.OnItemRemovedFromGroup(item, _group);
            }
            return true;
        }

        public void Clear()
        {
            foreach (ThumbnailItemData item in _order.ToList())
            {
                Remove(item.ID);
            }
        }

        public IEnumerator<ThumbnailItemData> GetEnumerator()
        {
            return _order.ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// The list's groups by ID, in the order added.
    /// </summary>
    public class ThumbnailGroupCollection : IEnumerable<ThumbnailGroupData>
    {
        private readonly Dictionary<Guid, ThumbnailGroupData> _byID = new Dictionary<Guid, ThumbnailGroupData>();
        private readonly List<ThumbnailGroupData> _order = new List<ThumbnailGroupData>();
        private readonly ThumbnailListView _list;

        internal ThumbnailGroupCollection(ThumbnailListView list)
        {
            _list = list;
        }

        public int Count
        {
            get { return _order.Count; }
        }

        public IEnumerable<ThumbnailGroupData> Values
        {
            get { return _order.ToList(); }
        }

        public bool ContainsKey(Guid id)
        {
            return _byID.ContainsKey(id);
        }

        public bool TryGetValue(Guid id, out ThumbnailGroupData group)
        {
            return _byID.TryGetValue(id, out group);
        }

        /// <summary>
        /// Adds the group (its thumbnails join the list); a group with the same ID is replaced.
        /// </summary>
        public void Add(ThumbnailGroupData group)
        {
            if (group == null)
            {
                throw new ArgumentNullException("group");
            }
            ThumbnailGroupData old;
            if (_byID.TryGetValue(group.ID, out old))
            {
                _order.Remove(old);
                old.Owner = null;
            }
            _byID[group.ID] = group;
            _order.Add(group);
            group.Owner = _list;
            foreach (ThumbnailItemData item in group.Items)
            {
                if (!_list.Items.ContainsKey(item.ID))
                {
                    _list.Items.Add(item);
                }
            }
            _list.OnGroupAdded(group);
        }

        public bool Remove(Guid id)
        {
            ThumbnailGroupData group;
            if (!_byID.TryGetValue(id, out group))
            {
                return false;
            }
            _byID.Remove(id);
            _order.Remove(group);
            _list.OnGroupRemoved(group);
            group.Owner = null;
            return true;
        }

        public void Clear()
        {
            foreach (ThumbnailGroupData group in _order.ToList())
            {
                Remove(group.ID);
            }
        }

        public IEnumerator<ThumbnailGroupData> GetEnumerator()
        {
            return _order.ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
