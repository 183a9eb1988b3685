using DevExpress.Utils.Menu;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Localization;
using System;
using System.Drawing;
using System.Runtime.CompilerServices;

namespace LormeNix.DevEx.Structure
{
    /// <summary>
    /// Provides a LormeNixDevEx wrapper around a Devexpress DXMenuItem
    /// </summary>
    public class LormeNixDevExDXMenuItem
    {
        private DXMenuItem _wrappedDXMenuItem;

        /// <summary>
		/// Owned DX Menu Item is not a public property.
		/// Also it is not used widely in the application.
		/// It can be used only for Insert method from DXMenuItemCollection.
		/// </summary>
        internal DXMenuItem WrappedDXMenuItem
        {
            get { return _wrappedDXMenuItem; }
        }

        /// <summary>
        /// Constructor used for wrapping a devexpress DXMenuItem
        /// </summary>
        /// <param name="item"></param>
        internal LormeNixDevExDXMenuItem(DXMenuItem item)
        {
            _wrappedDXMenuItem = item;
            // Clicks on the wrapped item are routed through InternalClick, so a handler assigned
            // later through Click still fires, and the sender it receives is this wrapper rather
            // than the DXMenuItem.
            _wrappedDXMenuItem.Click += InternalClick;
        }

        /// <summary>
		/// Constructor for adding new items to dx menu WITHOUT CUSTOM CLICK
		/// </summary>
		/// <param name="caption"></param>
        public LormeNixDevExDXMenuItem(string caption)
        {
            _wrappedDXMenuItem = new DXMenuItem(caption);
            // Subscribing here lets a caller assign Click after construction; while Click is null
            // a click does nothing.
            _wrappedDXMenuItem.Click += InternalClick;
        }

        /// <summary>
        /// Constructor that allows the user to pass in a custom event
        /// </summary>
        /// <param name="caption"></param>
        /// <param name="click"></param>
        public LormeNixDevExDXMenuItem(string caption, EventHandler click)
        {
            // The handler is stored before the item exists so WrappedHandler has it for the first
            // click. Click is not subscribed to InternalClick here, so reassigning Click later
            // replaces what WrappedHandler invokes.
            _customClick = click;
            _wrappedDXMenuItem = new DXMenuItem(caption, WrappedHandler);
        }

        /// <summary>
        /// Internal click of the item that invokes the custom click.
        /// </summary>
        /// <param name="o"></param>
        /// <param name="a"></param>
        private void WrappedHandler(object o, System.EventArgs a)
        {
            // The sender is this wrapper, not the DXMenuItem. If Click was set to null after
            // construction, this call throws a NullReferenceException, because unlike
            // InternalClick there is no null check.
            _customClick.Invoke(this, a);
        }

        //*********************** custom handling be careful if you change this make sure you
        // check with other teams that this change wont have side effects.
        private EventHandler _customClick;
        //*********************** end of custom handling

        /// <summary>
        /// The  furnished custom event which will invoke the item click
        /// </summary>
        public EventHandler Click
        {
            get { return _customClick; }
            set { _customClick = value; }
        }

        /// <summary>
        /// If you are not overriding the custom event then implement this event
        /// </summary>
        private void InternalClick(object sender, System.EventArgs e)
        {
            // Reads the property once for the test and again for the call; a null Click means the
            // click is ignored.
            if (Click != null)
            {
                Click(this, e);
            }
        }

        /// <summary>
        /// Image is the only member here with no summary; it passes straight through, so the image
        /// lives on the wrapped DXMenuItem and every wrapper around the same item sees the same
        /// value.
        /// </summary>
        public Image Image 
        { 
            get { return _wrappedDXMenuItem.Image; }

            set
            {
                _wrappedDXMenuItem.Image = value;
            }
        }

        public string Caption { get { return _wrappedDXMenuItem.Caption; } }

        public object Tag { get { return _wrappedDXMenuItem.Tag; } set { _wrappedDXMenuItem.Tag = value; } }

        public bool Enabled { get { return _wrappedDXMenuItem.Enabled; } set { _wrappedDXMenuItem.Enabled = value; } }

        public bool BeginGroup { get { return _wrappedDXMenuItem.BeginGroup; } set { _wrappedDXMenuItem.BeginGroup = value; } }

        /// <summary>
        /// Returns true only when the Tag holds the grid's MenuColumnGroupBox string id, which lets
        /// callers recognise that built-in grid menu entry by its tag.
        /// </summary>
        public bool CheckTagForMenuColumnGroupBox()
        {
            // Equals is called on the enum value, so a null or non-GridStringId Tag gives false
            // rather than throwing.
            return GridStringId.MenuColumnGroupBox.Equals(_wrappedDXMenuItem.Tag);
        }

        public bool CheckTagForMenuColumnGroup()
        {
            return GridStringId.MenuColumnGroup.Equals(_wrappedDXMenuItem.Tag);
        }
    }

    /// <summary>
    /// Provides a LormeNixDevEx wrapper around a Devexpress DXMenuItemCollection
    /// </summary>
    public class LormeNixDevExDXMenuItemCollection
    {
        private DXMenuItemCollection _wrappedDXMenuItemCollection;

        private static readonly ConditionalWeakTable<DXMenuItem, LormeNixDevExDXMenuItem> _itemWrappers =
            new ConditionalWeakTable<DXMenuItem, LormeNixDevExDXMenuItem>();

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="collection"></param>
        public LormeNixDevExDXMenuItemCollection(DXMenuItemCollection collection)
        {
            _wrappedDXMenuItemCollection = collection;
        }

        /// <summary>
        /// Adds a LormeNixDevExDXMenuItem to the collection
        /// </summary>
        /// <param name="items"></param>
        public void Add(LormeNixDevExDXMenuItem items)
        {
            _wrappedDXMenuItemCollection.Add(items.WrappedDXMenuItem);
        }


        /// <summary>
        /// Adds a LormeNixDevExDXMenuCheckItem to the collection
        /// </summary>
        /// <param name="items"></param>
        public void Add(LormeNixDevExDXMenuCheckItem items)
        {
            _wrappedDXMenuItemCollection.Add(items.WrappedDXMenuCheckItem);
        }

        /// <summary>
        /// Returns a LormeNixDevExDXMenuItem from the collection
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public LormeNixDevExDXMenuItem ItemAtIndex(int index)
        {
            // One wrapper is kept per DXMenuItem, so two calls for the same index give the same
            // wrapper object and the DXMenuItem gets a single InternalClick subscription.
            return _itemWrappers.GetValue(_wrappedDXMenuItemCollection[index], i => new LormeNixDevExDXMenuItem(i));
        }

        /// <summary>
        /// Returns the number of LormeNixDevExDXMenuItems in the collection
        /// </summary>
        public int Count
        {
            get
            {
                return _wrappedDXMenuItemCollection.Count;
            }
        }

        /// <summary>
        /// Inserts a LormeNixDevExDXMenuItem into the colleciton at a specific index
        /// </summary>
        /// <param name="index"></param>
        /// <param name="item"></param>
        public void Insert(int index, LormeNixDevExDXMenuItem item)
        {
            // Passes through to the wrapped collection, so its index rules apply: index may range
            // from zero to Count.
            _wrappedDXMenuItemCollection.Insert(index, item.WrappedDXMenuItem);
        }

        /// <summary>
        /// Inserts a LormeNixDevExDXMenuCheckItem into the collection at a specific index
        /// </summary>
        /// <param name="index"></param>
        /// <param name="item"></param>
        public void Insert(int index, LormeNixDevExDXMenuCheckItem item)
        {
            _wrappedDXMenuItemCollection.Insert(index, item.WrappedDXMenuCheckItem);
        }

        /// <summary>
        /// Inserts a LormeNixDevExDXSubMenuItem into the collection at a specific index
        /// </summary>
        /// <param name="index"></param>
        /// <param name="item"></param>
        public void Insert(int index, LormeNixDevExDXSubMenuItem item)
        {
            _wrappedDXMenuItemCollection.Insert(index, item.WrappedDXSubMenuItem);
        }

        /// <summary>
        /// Needs to be named like a property for the control tool.
        /// </summary>
        /// <param name="item"></param>
        public void AddLormeNixDevExDXMenuCheckItem(LormeNixDevExDXMenuCheckItem item)
        {
            _wrappedDXMenuItemCollection.Add(item.WrappedDXMenuCheckItem);
        }

        /// <summary>
        /// Remove the element at a certain index
        /// </summary>
        /// <param name="i"></param>
        public void RemoveAt(int i)
        {
            _wrappedDXMenuItemCollection.RemoveAt(i);
        }

        /// <summary>
        /// Clears the collection
        /// </summary>
        public void Clear()
        {
            _wrappedDXMenuItemCollection.Clear();
        }
    }
}
