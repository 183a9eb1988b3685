/*
 * Wraps a DevExpress GridControl in a sealed class so that callers work with LormeNix wrapper
 * types instead of the grid itself. The constructor creates a nested grid subclass that holds a
 * reference back to the wrapper, so ToLormeNix can recover the wrapper from a raw grid. It also
 * subscribes to six grid events and re-raises each one through a settable delegate property, with
 * the wrapper as sender. Most other members forward to the wrapped grid, and the collection-like
 * properties build a new wrapper object on every read.
 */
using DevExpress.XtraGrid.Views.Base;
using LormeNix.DevEx.Structure.EventArgs;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using System.ComponentModel;

namespace LormeNix.DevEx.Structure
{
  /// <summary>
  /// Owns exactly one grid, created in the constructor; every forwarding member below reaches it
  /// through _wrappedGridControl or WrappedGridControl.
  /// </summary>
  public sealed class LormeNixDevExGridControl
  {
    /// <summary>
    /// Nested subclass so that ToLormeNix can map a grid back to the wrapper that created it. Grids
    /// created any other way do not map back.
    /// </summary>
    private class InheritedGridControl : GridControl
    {
      /// <summary>
      /// Set once from the constructor argument and read by ToLormeNix to map a grid back to its
      /// wrapper.
      /// </summary>
      private readonly LormeNixDevExGridControl _lormeNixOwner;

      internal LormeNixDevExGridControl LormeNixOwner
      {
        get { return _lormeNixOwner; }
      }
      
      public InheritedGridControl(LormeNixDevExGridControl lormeNixOwner)
      {        
        _lormeNixOwner = lormeNixOwner;

        // Disabling the default look and feel makes the grid use the skin set on the line above
        // rather than the application-wide default.
        LookAndFeel.SkinName = "Office 2010 Blue";
        LookAndFeel.UseDefaultLookAndFeel = false;
      }
    }

    private InheritedGridControl _wrappedGridControl;

    /// <summary>
    /// Returns null both for a null control and for any grid that is not an InheritedGridControl,
    /// because the as cast yields null in either case.
    /// </summary>
    internal static LormeNixDevExGridControl ToLormeNix(GridControl control)
    {
      InheritedGridControl inheritedGridControl = control as InheritedGridControl;
      if (inheritedGridControl == null)
      {
        return null;
      }
      return inheritedGridControl.LormeNixOwner;
    }

    internal GridControl WrappedGridControl
    {
      get { return _wrappedGridControl; }
    }

    public LormeNixDevExGridControl()
    {
      // Passing this lets the grid report its owner; the six subscriptions below route its events
      // into the Internal handlers.
      _wrappedGridControl = new InheritedGridControl(this);

      _wrappedGridControl.FocusedViewChanged += new ViewFocusEventHandler(InternalCustomFocusedViewChanged);
      _wrappedGridControl.MouseMove += new MouseEventHandler(InternalMouseMove);
      _wrappedGridControl.DragOver += new DragEventHandler(InternalDragOver);
      _wrappedGridControl.DragDrop += new DragEventHandler(InternalDragDrop);
      _wrappedGridControl.HelpRequested += new HelpEventHandler(InternalCustomHelpRequested);
      _wrappedGridControl.MouseDown += new MouseEventHandler(InternalMouseDown);
    }

    #region CustomFocusedViewChanged

    /// <summary>
    /// Exposed as a get/set delegate property rather than an event, so assigning it replaces any
    /// earlier handler, while += through the property combines handlers.
    /// </summary>
    private LormeNixDevExCustomFocusedViewChangedEventHandler _customFocusedViewChanged;
    public LormeNixDevExCustomFocusedViewChangedEventHandler CustomFocusedViewChanged
    {
      get { return _customFocusedViewChanged; }
      set { _customFocusedViewChanged = value; }
    }

    /// <summary>
    /// The DevExpress arguments are wrapped only when a handler is attached, so nothing is
    /// allocated when nobody listens.
    /// </summary>
    private void InternalCustomFocusedViewChanged(object sender, ViewFocusEventArgs e)
    {
      if (CustomFocusedViewChanged != null)
      {
        LormeNixDevExViewFocusEventArgs lormeNixDevExViewFocusEventArgs = new LormeNixDevExViewFocusEventArgs(e);
        CustomFocusedViewChanged(this, lormeNixDevExViewFocusEventArgs);
      }
    }

    #endregion

    #region MouseDown

    private MouseEventHandler _mouseDown;
    public MouseEventHandler MouseDown
    {
      get { return _mouseDown; }
      set { _mouseDown = value; }
    }

    /// <summary>
    /// Handlers receive the wrapper as sender, not the grid that raised the event; the same pattern
    /// holds for every Internal handler here.
    /// </summary>
    private void InternalMouseDown(object sender, MouseEventArgs e)
    {
      if (MouseDown != null)
      {
        MouseDown(this, e);
      }
    }

    #endregion

    #region MouseMove

    private MouseEventHandler _mouseMove;
    public MouseEventHandler MouseMove
    {
      get { return _mouseMove; }
      set { _mouseMove = value; }
    }

    /// <summary>
    /// Raised for every mouse move over the grid, so attached handlers run often.
    /// </summary>
    private void InternalMouseMove(object sender, MouseEventArgs e)
    {
      if (MouseMove != null)
      {
        MouseMove(this, e);
      }
    }

    #endregion

    #region DragOver

    private DragEventHandler _dragOver;
    public DragEventHandler DragOver
    {
      get { return _dragOver; }
      set { _dragOver = value; }
    }

    /// <summary>
    /// Passes the same DragEventArgs instance on, so effects a handler sets reach the grid's drag
    /// operation.
    /// </summary>
    public void InternalDragOver(object sender, DragEventArgs e)
    {
      if (DragOver != null)
      {
        DragOver(this, e);
      }
    }

    #endregion

    #region DragDrop

    private DragEventHandler _dragDrop;
    public DragEventHandler DragDrop
    {
      get { return _dragDrop; }
      set { _dragDrop = value; }
    }

    /// <summary>
    /// Forwards the drop unchanged apart from the sender.
    /// </summary>
    public void InternalDragDrop(object sender, DragEventArgs e)
    {
      if (DragDrop != null)
      {
        DragDrop(this, e);
      }
    }

    #endregion

    #region HelpRequested

    private HelpEventHandler _customHelpRequested;
    public HelpEventHandler HelpRequested
    {
      get { return _customHelpRequested; }
      set { _customHelpRequested = value; }
    }

    /// <summary>
    /// The HelpEventArgs are passed through as-is, so a handler can set Handled on the original
    /// arguments.
    /// </summary>
    private void InternalCustomHelpRequested(object sender, HelpEventArgs e)
    {
      if (HelpRequested != null)
      {
        HelpRequested(this, e);
      }
    }

    #endregion

    /// <summary>
    /// Gives callers the grid as a plain Control, for layout or parenting that the wrapper does not
    /// cover.
    /// </summary>
    public Control Control
    {
      get
      {
        return WrappedGridControl;
      }
    }
    
    /// <summary>
    /// A new wrapper is built on each read, so two reads never return the same object reference.
    /// </summary>
    public LormeNixDevExRepositoryItemCollection RepositoryItems
    {
      get
      {
        return new LormeNixDevExRepositoryItemCollection(_wrappedGridControl.RepositoryItems);
      }
    }
    
    /// <summary>
    /// Static pass-through of the grid's own row-handle constant; it needs no instance.
    /// </summary>
    public static int AutoFilterRowHandle
    {
      get
      {
        return GridControl.AutoFilterRowHandle;
      }
    }
    
    public static int InvalidRowHandle
    {
      get
      {
        return GridControl.InvalidRowHandle;
      }
    }
    
    /// <summary>
    /// The setter dereferences value, so assigning null throws a NullReferenceException.
    /// </summary>
    public LormeNixDevExGridView MainView
    {
      get
      {
        return WrappedGridControl.MainView.ToLormeNix();
      }
      set
      {
        WrappedGridControl.MainView = value.WrappedGridView;
      }
    }
    
    /// <summary>
    /// Write-only, and value must be non-null for the same reason as the MainView setter.
    /// </summary>
    public LormeNixDevExToolTipController ToolTipController
    {
      set
      {
        WrappedGridControl.ToolTipController = value.WrappedToolTipController;
      }
    }
    
    public object DataSource
    {
      get
      {
        return WrappedGridControl.DataSource;
      }
      set
      {
        WrappedGridControl.DataSource = value;
      }
    }
    
    /// <summary>
    /// Like RepositoryItems, this property creates a fresh wrapper each time it is read.
    /// </summary>
    public LormeNixDevExViewRepositoryCollection ViewCollection
    {
      get
      {
        return new LormeNixDevExViewRepositoryCollection(WrappedGridControl.ViewCollection);
      }
    }
    
    public LormeNixDevExUserLookAndFeel LookAndFeel
    {
      get
      {
        return new LormeNixDevExUserLookAndFeel(_wrappedGridControl.LookAndFeel);
      }
    }
    
    public LormeNixDevExGridControlViewCollectioncs Views
    {
      get
      {
        return new LormeNixDevExGridControlViewCollectioncs(WrappedGridControl.Views);
      }
    }
    
    /// <summary>
    /// Maps directly to the grid's Dock property.
    /// </summary>
    public DockStyle Dockstyle
    {
      get { return WrappedGridControl.Dock; }
      set { WrappedGridControl.Dock = value; }
    }
    
    /// <summary>
    /// FocusedView is converted through ToLormeNix, so a focused view with no wrapper gives null.
    /// </summary>
    public LormeNixDevExGridView FocusedViewAsGridView
    {
      get
      {
        return WrappedGridControl.FocusedView.ToLormeNix();
      }
    }

    public LormeNixDevExGridLevelTree LevelTree
    {
      get
      {
        return new LormeNixDevExGridLevelTree(WrappedGridControl.LevelTree);
      }
    }
    
    /// <summary>
    /// Reports the grid's IsDesignMode rather than the Component DesignMode.
    /// </summary>
    public bool DesignMode
    {
      get
      {
        return WrappedGridControl.IsDesignMode;
      }
    }
    
    public void SetControlChildIndex(Control.ControlCollection controls, int index)
    {
      controls.SetChildIndex(WrappedGridControl, index);
    }
    
    public void AddSelfToUserControl(Control.ControlCollection controllCollection)
    {
      controllCollection.Add(this.WrappedGridControl);
    }
    
    /// <summary>
    /// Reaches the underlying collection through a wrapper that the ViewCollection property builds
    /// just for this call.
    /// </summary>
    public void AddGridViewRangeToWrappedViewCollection(LormeNixDevExGridView gridView)
    {
      this.ViewCollection.WrappedViewRepositoryCollection.AddRange(new BaseView[] { gridView.WrappedGridView });
    }
    
    public void ForceInitialize()
    {
      WrappedGridControl.ForceInitialize();
    }
    
    public void RefreshDataSource()
    {
      WrappedGridControl.RefreshDataSource();
    }
    
    /// <summary>
    /// Adds the view to the grid's view collection; the view must be non-null because its
    /// WrappedGridView is read.
    /// </summary>
    public void AddView(LormeNixDevExGridView view)
    {
      WrappedGridControl.ViewCollection.AddRange(new BaseView[] { view.WrappedGridView });
    }
    
    public void SetFocusedView(LormeNixDevExGridView view)
    {
      WrappedGridControl.FocusedView = view.WrappedGridView;
    }

    public void AddToPanel(Panel panel)
    {
      panel.Controls.Add(WrappedGridControl);
    }
    
    public void SetMainView(LormeNixDevExGridView view)
    {
      WrappedGridControl.MainView = view.WrappedGridView;
    }
    
    /// <summary>
    /// Must be paired with EndUpdate; the grid defers its redraw until EndUpdate is called.
    /// </summary>
    public void BeginUpdate()
    {
      _wrappedGridControl.BeginUpdate();
    }
    
    public void EndUpdate()
    {
      _wrappedGridControl.EndUpdate();
    }
    
    /// <summary>
    /// Must be paired with EndInit, as with any ISupportInitialize component set up in code.
    /// </summary>
    public void BeginInit()
    {
      WrappedGridControl.BeginInit();
    }
    
    public void EndInit()
    {
      WrappedGridControl.EndInit();
    }
    
    /// <summary>
    /// The cast selects Component.Dispose on the grid; the wrapper holds no other resources in this
    /// class.
    /// </summary>
    public void Dispose()
    {
      (WrappedGridControl as Component).Dispose();
    }
    
    /// <summary>
    /// The grid's hit-test result is converted back to a wrapper with ToLormeNix.
    /// </summary>
    public LormeNixDevExGridView GetViewAt(Point point)
    {
      return WrappedGridControl.GetViewAt(point).ToLormeNix();
    }
    
    /// <summary>
    /// The cast calls Control.DoDragDrop on the grid; the resulting DragDropEffects value is
    /// discarded.
    /// </summary>
    public void DoDragDrop(object data, DragDropEffects allowedEffects)
    {
      ((Control)WrappedGridControl).DoDragDrop(data, allowedEffects);
    }
  }
}
