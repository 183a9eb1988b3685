/*
 * Hosts a DevExpress grid split container behind a LormeNix facade. The constructor builds a grid
 * control and a grid view, links them, and hands the grid to a private subclass of the vendor
 * container. Layout, splitter and synchronization settings forward to that subclass, with enum
 * settings converted in both directions. The split-view helpers act on the second view the
 * container holds when split. The same file wraps DevExpress appearance objects, unwrapping
 * LormeNix graphics caches before it delegates each drawing or measuring call.
 */
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Base;
using LormeNix.DevEx.Structure.Enums;
using System;
using System.ComponentModel;
using System.Drawing;

namespace LormeNix.DevEx.Structure
{
    /// <summary>
    /// Wraps a DevExpress grid split container so callers see only LormeNix grid, view, panel and
    /// appearance types; the vendor control is reachable only internally or as a plain Control.
    /// </summary>
    public class LormeNixDevExGridSplitContainer
    {
        ///<summary>The inherited grid split container.</summary>
        ///<seealso cref="DevExpress.XtraGrid.GridSplitContainer"/>
        private class InheritedGridSplitContainer : DevExpress.XtraGrid.GridSplitContainer
        {
            /// <summary>
            /// Back reference to the wrapper that created this container, so code holding only the
            /// vendor control can reach the LormeNix owner.
            /// </summary>
            LormeNixDevExGridSplitContainer _lormeNixOwner;
            /// <summary>
            /// Backs the SyncrhonizeEvents override; it starts false, so the base container sees
            /// this option as off until a caller turns it on through SetSyncrhonizeEvents.
            /// </summary>
            bool _syncrhonizeEvents;
            internal LormeNixDevExGridSplitContainer LormeNixOwner { get { return _lormeNixOwner; } }
            public InheritedGridSplitContainer(LormeNixDevExGridSplitContainer lormeNixOwner)
            {
                _lormeNixOwner = lormeNixOwner;
            }
            /// <summary>
            /// Write-only, because the base member it feeds can only be read, and only from inside
            /// the class hierarchy.
            /// </summary>
            public bool SetSyncrhonizeEvents { set { _syncrhonizeEvents = value; } }
            protected override bool SyncrhonizeEvents
            {
                get { return _syncrhonizeEvents; }
            }
        }

        /// <summary>
        /// Readonly and created in the constructor, so every forwarding member can use it without a
        /// null check.
        /// </summary>
        private readonly InheritedGridSplitContainer _container;

        internal DevExpress.XtraGrid.GridSplitContainer WrappedContainer
        {
            get { return _container; }
        }

        public LormeNixDevExGridControl Grid
        {
            // Reads the container's current Grid on every call instead of caching the grid created
            // in the constructor.
            get { return _container.Grid.ToLormeNix(); }
        }

        public LormeNixDevExGridView GridView
        {
            get { return _container.View.ToLormeNix(); }
        }

        public LormeNixDevExGridSplitContainer()
        {
            _container = new InheritedGridSplitContainer(this);

            // The view becomes the main view, is registered with AddView and is pointed back at
            // the grid before the grid is handed to the container, so the container receives a
            // grid whose main view is already in place.
            var grid = new LormeNixDevExGridControl();
            var gridView = new LormeNixDevExGridView();
            grid.MainView = gridView;
            grid.AddView(gridView);

            gridView.GridControl = grid;
            _container.Grid = grid.WrappedGridControl;
            // Subscribed once for the wrapper's lifetime; the relay passes the wrapper, not the
            // vendor container, as the sender.
            _container.SplitViewCreated += InternalSplitViewCreated;
        }

        /// <summary>
        /// A plain settable delegate rather than an event, so assigning it replaces any earlier
        /// handler and setting null turns the relay off.
        /// </summary>
        public EventHandler SplitViewCreated { get; set; }
        void InternalSplitViewCreated(object sender, System.EventArgs e)
        {
            if (SplitViewCreated != null)
            {
                SplitViewCreated(this, e);
            }
        }

        /// <summary>
        /// Exposes the vendor container as a base Control, so it can be placed on forms without
        /// callers referencing the DevExpress type.
        /// </summary>
        public System.Windows.Forms.Control Control { get { return _container; } }
        public bool Horizontal { get { return _container.Horizontal; } set { _container.Horizontal = value; } }
        public LormeNixDevExDefaultBoolean SynchronizeExpandCollapse
        {
            get { return _container.SynchronizeExpandCollapse.ConvertFromDevExpress(); }
            set { _container.SynchronizeExpandCollapse = value.ConvertFromLormeNix(); }
        }
        public LormeNixDevExDefaultBoolean SynchronizeScrolling
        {
            get { return _container.SynchronizeScrolling.ConvertFromDevExpress(); }
            set { _container.SynchronizeScrolling = value.ConvertFromLormeNix(); }
        }
        public LormeNixDevExDefaultBoolean SynchronizeViews
        {
            get { return _container.SynchronizeViews.ConvertFromDevExpress(); }
            set { _container.SynchronizeViews = value.ConvertFromLormeNix(); }
        }
        public LormeNixDevExDefaultBoolean SynchronizeFocusedRow
        {
            get { return _container.SynchronizeFocusedRow.ConvertFromDevExpress(); }
            set { _container.SynchronizeFocusedRow = value.ConvertFromLormeNix(); }
        }
        public bool SetSyncrhonizeEvents
        {
            set { _container.SetSyncrhonizeEvents = value; }
        }

        public int Height { get { return _container.Height; } set { _container.Height = value; } }
        public int Top { get { return _container.Top; } set { _container.Top = value; } }
        public int Width { get { return _container.Width; } set { _container.Width = value; } }
        public int Left { get { return _container.Left; } set { _container.Left = value; } }

        /// <summary>
        /// Can be null, as IsSplitChildViewNull reports; members that call it directly need that
        /// check first.
        /// </summary>
        internal DevExpress.XtraGrid.Views.Base.BaseView SplitChildView { get { return _container.SplitChildView; } }
        public bool IsSplitChildViewNull { get { return _container.SplitChildView == null; } }
        public LormeNixDevExGridView SplitChildViewAsSharedGridView
        {
            // Reads SplitChildView with no null test, so callers should check IsSplitChildViewNull
            // first.
            get { return _container.SplitChildView.ToLormeNix(); }
        }
        public bool IsSplitViewVisible { get { return _container.IsSplitViewVisible; } }
        public bool IsSplitterFixed { get { return _container.IsSplitterFixed; } set { _container.IsSplitterFixed = value; } }
        public int SplitterPosition { get { return _container.SplitterPosition; } set { _container.SplitterPosition = value; } }

        // Ideally, these would not be available, but they are necessary for
        // making this class conform to System.Windows.Forms.Control
        public System.Drawing.Size Size { get { return _container.Size; } set { _container.Size = value; } }
        public int TabIndex { get { return _container.TabIndex; } set { _container.TabIndex = value; } }
        public string Name { get { return _container.Name; } set { _container.Name = value; } }
        public System.Drawing.Point Location { get { return _container.Location; } set { _container.Location = value; } }

        public LormeNixDevExSplitGroupPanel Panel1
        {
            get { return new LormeNixDevExSplitGroupPanel(_container.Panel1); }
        }

        public LormeNixDevExSplitGroupPanel Panel2
        {
            get { return new LormeNixDevExSplitGroupPanel(_container.Panel2); }
        }

        public LormeNixDevExUserLookAndFeel LookAndFeel
        {
            get { return new LormeNixDevExUserLookAndFeel(_container.LookAndFeel); }
        }

        /// <summary>
        /// Starts batched initialization of both panels through ISupportInitialize; every call must
        /// be balanced by EndInitializePanels.
        /// </summary>
        public void InitializePanels()
        {
            ((System.ComponentModel.ISupportInitialize)(Panel1.WrappedSplitGroupPanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(Panel2.WrappedSplitGroupPanel)).BeginInit();        
        }

        public void EndInitializePanels()
        {
            ((System.ComponentModel.ISupportInitialize)(Panel1.WrappedSplitGroupPanel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(Panel2.WrappedSplitGroupPanel)).EndInit(); 
        }

        /// <summary>
        /// Signals through ISupportInitialize that a batch of property settings is starting;
        /// EndInit signals that it is complete, and each BeginInit needs a matching EndInit.
        /// </summary>
        public void BeginInit()
        {
            ((System.ComponentModel.ISupportInitialize)(_container)).BeginInit();
        }

        public void EndInit()
        {
            ((System.ComponentModel.ISupportInitialize)(_container)).EndInit();
        }

        public void ShowSplitView()
        {
            _container.ShowSplitView();
        }

        public void HideSplitView()
        {
            _container.HideSplitView();
        }

        public void Update()
        {
            _container.Update();
        }

        /// <summary>
        /// Adds the vendor container itself to the parent's collection, so the parent lays it out
        /// and disposes it like any other child control.
        /// </summary>
        public void AddSelfToControl(System.Windows.Forms.Control.ControlCollection controls)
        {
            controls.Add(_container);
        }

        /// <summary>
        /// Sets the container's z-order slot in that collection; the container must already be one
        /// of its children.
        /// </summary>
        public void SetControlChildIndex(System.Windows.Forms.Control.ControlCollection controls, int index)
        {
            controls.SetChildIndex(_container, index);
        }

        /// <summary>
        /// Calls the split child view directly, so the split view must exist; balance each call
        /// with EndSplitChildUpdate.
        /// </summary>
        public void BeginSplitChiledUpdate()
        {
            this.SplitChildView.BeginUpdate();
        }

        public void EndSplitChildUpdate()
        {
            this.SplitChildView.EndUpdate();
        }

        public void SelectGridRow(int rowHandle)
        {
            // The as cast yields null both when there is no split view and when the split view is
            // not a grid view, so the call then does nothing; the three methods below follow the
            // same rule.
            var view = SplitChildView as DevExpress.XtraGrid.Views.Grid.GridView;
            if (view != null)
            {
                view.SelectRow(rowHandle);
            }
        }

        public void UnselectGridRow(int rowHandle)
        {
            var view = SplitChildView as DevExpress.XtraGrid.Views.Grid.GridView;
            if (view != null)
            {
                view.UnselectRow(rowHandle);
            }
        }

        public void SetGridViewTopRowIndex(int value)
        {
            var view = SplitChildView as DevExpress.XtraGrid.Views.Grid.GridView;
            if (view != null)
            {
                // TopRowIndex takes a visible row index, unlike the row handles used by the
                // neighbouring methods.
                view.TopRowIndex = value;
            }
        }

        public void SetSplitViewFocusedRowHandle(int focusedRow)
        {
            var view = SplitChildView as DevExpress.XtraGrid.Views.Grid.GridView;
            if (view != null)
            {
                view.FocusedRowHandle = focusedRow;
            }
        }
    }

    /// <summary>
    /// Wraps a DevExpress appearance object. Colors and font forward directly to it, option objects
    /// are wrapped again on every read, and every drawing or measuring member unwraps the LormeNix
    /// graphics cache before calling the vendor method.
    /// </summary>
    public class LormeNixDevExAppearanceObject
    {
        private DevExpress.Utils.AppearanceObject _wrappedAppearanceObject;

        public LormeNixDevExAppearanceObject(DevExpress.Utils.AppearanceObject appearance)
        {
            _wrappedAppearanceObject = appearance;
        }

        internal DevExpress.Utils.AppearanceObject WrappedAppearanceObject
        {
            get { return _wrappedAppearanceObject; }
        }

        public Color BackColor
        {
            get { return _wrappedAppearanceObject.BackColor; }
            set { _wrappedAppearanceObject.BackColor = value; }
        }

        public Color ForeColor
        {
            get { return _wrappedAppearanceObject.ForeColor; }
            set { _wrappedAppearanceObject.ForeColor = value; }
        }

        public LormeNixDevExAppearanceOptions Options
        {
            // A new wrapper is created on each read, so it should not be kept as state.
            get { return new LormeNixDevExAppearanceOptions(_wrappedAppearanceObject.Options); }
        }

        public Color BackColor2
        {
            get { return _wrappedAppearanceObject.BackColor2; }
            set { _wrappedAppearanceObject.BackColor2 = value; }
        }

        public LormeNixDevExTextOptions TextOptions
        {
            get { return new LormeNixDevExTextOptions(_wrappedAppearanceObject.TextOptions); }
        }

        public System.Drawing.Font Font
        {
            get { return _wrappedAppearanceObject.Font; }
            set { _wrappedAppearanceObject.Font = value; }
        }

        public Pen GetBackPen(LormeNixDevExGraphicsCache cache)
        {
            return _wrappedAppearanceObject.GetBackPen(cache.WrappedGraphicsCache);
        }

        public Pen GetForePen(LormeNixDevExGraphicsCache cache)
        {
            return _wrappedAppearanceObject.GetForePen(cache.WrappedGraphicsCache);
        }

        /// <summary>
        /// This overload serves callers that have a Graphics but no cache; both overloads measure s
        /// with width as the available width and return an integer size.
        /// </summary>
        public Size CalcTextSizeInt(Graphics g, string s, int width)
        {
            return _wrappedAppearanceObject.CalcTextSizeInt(g, s, width);
        }

        public Size CalcTextSizeInt(LormeNixDevExGraphicsCache cache, string s, int width)
        {
            return _wrappedAppearanceObject.CalcTextSizeInt(cache.WrappedGraphicsCache, s, width);
        }

        public void DrawString(LormeNixDevExGraphicsCache cache, string text, Rectangle bounds, StringFormat format)
        {
            _wrappedAppearanceObject.DrawString(cache.WrappedGraphicsCache, text, bounds, format);
        }

        public void DrawString(LormeNixDevExGraphicsCache cache, string text, Rectangle bounds, Brush foreBrush)
        {
            _wrappedAppearanceObject.DrawString(cache.WrappedGraphicsCache, text, bounds, foreBrush);
        }

        public System.Drawing.Brush GetBackBrush(LormeNixDevExGraphicsCache cache)
        {
            return _wrappedAppearanceObject.GetBackBrush(cache.WrappedGraphicsCache);
        }

        public void DrawBackground(LormeNixDevExGraphicsCache cache, Rectangle bounds)
        {
            _wrappedAppearanceObject.DrawBackground(cache.WrappedGraphicsCache, bounds);
        }

        /// <summary>
        /// Passes obj's wrapped object to the vendor Combine, which changes this appearance; obj is
        /// dereferenced, so it cannot be null.
        /// </summary>
        public void Combine(LormeNixDevExAppearanceObject obj)
        {
            _wrappedAppearanceObject.Combine(obj.WrappedAppearanceObject);
        }
    }
}
