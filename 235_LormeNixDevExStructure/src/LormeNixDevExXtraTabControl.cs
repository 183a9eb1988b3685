/*
 * Wraps a DevExpress XtraTabControl, either newly created or passed in internally, and exposes its
 * pages, appearance, header buttons and hit testing in LormeNix types. Both constructors call
 * SetEvents, which subscribes private handlers to seven control events. Each handler checks a
 * delegate the caller assigns and, if one is set, invokes it with this wrapper as sender. Tab
 * events get their arguments wrapped in LormeNix event-arg types, while mouse and drag events pass
 * the WinForms args through. Several getters build a new wrapper object on every read, so two
 * reads return different instances.
 */
using DevExpress.XtraTab;
using DevExpress.XtraTab.ViewInfo;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LormeNix.DevEx.Structure
{
  public class LormeNixDevExXtraTabControl
  {
    private XtraTabControl _wrappedXtraTabControl;
    /// <summary>
    /// Each of these is a single delegate slot, not an event, so assigning the matching property
    /// replaces the previous handler.
    /// </summary>
    private LormeNixDevExTabPageCancelEventHandler _customSelecting;
    private LormeNixDevExCustomHeaderButtonClickEventHandler _customHeaderButtonClick;
    private LormeNixDevExTabPageChangedEventHandler _tabPageChanged;
    private MouseEventHandler _mouseUp;
    private MouseEventHandler _mouseDown;
    private MouseEventHandler _mouseMove;
    private DragEventHandler _dragOver;

    internal XtraTabControl WrappedControl
    {
      get { return _wrappedXtraTabControl; }
    }

    /// <summary>
    /// SetEvents subscribes to the given control, so wrapping the same control twice subscribes it
    /// twice and raises through both wrappers.
    /// </summary>
    internal LormeNixDevExXtraTabControl(XtraTabControl cntrl)
    {
      _wrappedXtraTabControl = cntrl;

      SetEvents();
    }

    public LormeNixDevExXtraTabControl()
    {
      _wrappedXtraTabControl = new XtraTabControl();

      SetEvents();
    }

    /// <summary>
    /// Must run once per wrapper, because the delegate properties have no effect without these
    /// subscriptions.
    /// </summary>
    private void SetEvents()
    {
      _wrappedXtraTabControl.Selecting += InternalCustomSelecting;
      _wrappedXtraTabControl.CustomHeaderButtonClick += InternalCustomHeaderButtonClick;
      _wrappedXtraTabControl.SelectedPageChanged += InternalSelectedPageChanged;
      _wrappedXtraTabControl.MouseUp += InternalMouseUp;
      _wrappedXtraTabControl.MouseDown += InternalMouseDown;
      _wrappedXtraTabControl.MouseMove += InternalMouseMove;
      _wrappedXtraTabControl.DragOver += InternalDragOver;
    }

    public MouseEventHandler MouseUp
    {
      get{ return _mouseUp;}
      set{ _mouseUp = value;}
    }

    private void InternalMouseUp(object sender, MouseEventArgs e)
    {
      // Re-raises with this wrapper as sender instead of the DevExpress control.
      if(MouseUp != null)
        MouseUp(this, e);
    }

    public LormeNixDevExTabPageChangedEventHandler CustomSelectedPageChanged
    {
      get{ return _tabPageChanged;}
      set{ _tabPageChanged = value;}
    }

    private void InternalSelectedPageChanged(object sender, TabPageChangedEventArgs e)
    {
      // Builds a new LormeNix args object around the DevExpress args for each raise.
      if(CustomSelectedPageChanged != null)
        CustomSelectedPageChanged(this, new LormeNix.DevEx.Structure.EventArgs.LormeNixDevExTabPageChangedEventArgs(e));
    }
    
    public LormeNixDevExCustomHeaderButtonClickEventHandler CustomHeaderButtonClick
    {
      get{ return _customHeaderButtonClick; }
      set{ _customHeaderButtonClick = value; }
    }

    private void InternalCustomHeaderButtonClick(object sender, CustomHeaderButtonEventArgs e)
    {
      // The header button args are wrapped in the same way before the handler is called.
      if(CustomHeaderButtonClick != null)
        CustomHeaderButtonClick(this, new LormeNix.DevEx.Structure.EventArgs.LormeNixDevExCustomHeaderButtonEventArgs(e));
    }

    public LormeNixDevExTabPageCancelEventHandler CustomSelecting
    {
      get{ return _customSelecting;}
      set{ _customSelecting = value;}
    }
    
    private void InternalCustomSelecting(object sender, TabPageCancelEventArgs e)
    {
      // Raised while a page is being selected; the handler receives LormeNix args built around the
      // DevExpress TabPageCancelEventArgs.
      if(CustomSelecting != null)
        CustomSelecting(this, new LormeNix.DevEx.Structure.EventArgs.LormeNixDevExTabPageCancelEventArgs(e));
    }

    

    public DragEventHandler DragOver
    {
      get{ return _dragOver;}
      set{ _dragOver = value;}
    }

    private void InternalDragOver(object sender, DragEventArgs e)
    {
      if(DragOver != null)
        DragOver(this, e);
    }

    public MouseEventHandler MouseDown
    {
      get{ return _mouseDown;}
      set{ _mouseDown = value;}
    }

    private void InternalMouseDown(object sender, MouseEventArgs e)
    {
      if(MouseDown != null)
        MouseDown(this, e);
    }

    public MouseEventHandler MouseMove
    {
      get { return _mouseMove; }
      set { _mouseMove = value; }
    }

    private void InternalMouseMove(object sender, MouseEventArgs e)
    {
      if(MouseMove != null)
        MouseMove(this, e);
    }

    public Control Control
    {
      get { return _wrappedXtraTabControl; }
    }

    public LormeNixDevExPageAppearance AppearancePage
    {
      // Returns a new wrapper around the control's AppearancePage on every read.
      get { return new LormeNixDevExPageAppearance(_wrappedXtraTabControl.AppearancePage); }
    }

    public LormeNix.DevEx.Structure.Enums.LormeNixDevExDefaultBoolean ShowTabHeader
    {
      // Converts between the DevExpress DefaultBoolean and the LormeNix enum in both directions.
      get{ return LormeNix.DevEx.Structure.Enums.DefaultBooleanConverter.ConvertFromDevExpress(_wrappedXtraTabControl.ShowTabHeader);}
      set{ _wrappedXtraTabControl.ShowTabHeader = LormeNix.DevEx.Structure.Enums.DefaultBooleanConverter.ConvertFromLormeNix(value); }
    }

    public LormeNixDevExUserLookAndFeel LookAndFeel
    {
      get { return new LormeNixDevExUserLookAndFeel(_wrappedXtraTabControl.LookAndFeel); }
    }

    public string PaintStyleName
    {
      get{ return _wrappedXtraTabControl.PaintStyleName; }
      set{ _wrappedXtraTabControl.PaintStyleName = value; }
    }

    public LormeNix.DevEx.Structure.Enums.LormeNixDevExDefaultBoolean ShowHeaderFocus
    {
      get{ return LormeNix.DevEx.Structure.Enums.DefaultBooleanConverter.ConvertFromDevExpress(_wrappedXtraTabControl.ShowHeaderFocus); }
      set{ _wrappedXtraTabControl.ShowHeaderFocus = LormeNix.DevEx.Structure.Enums.DefaultBooleanConverter.ConvertFromLormeNix(value); }
    }

    public LormeNixDevExCustomHeaderButtonCollection CustomHeaderButtons
    {
      get { return new LormeNixDevExCustomHeaderButtonCollection(_wrappedXtraTabControl.CustomHeaderButtons); }
    }

    public int TabIndex
    {
      get{ return _wrappedXtraTabControl.TabIndex;}
      set{ _wrappedXtraTabControl.TabIndex = value; }
    }

    public Rectangle ButtonsBounds
    {
      // Reads the header view info through the IXtraTab interface, which the cast makes reachable.
      get { return ((IXtraTab)_wrappedXtraTabControl).ViewInfo.HeaderInfo.ButtonsBounds; }
    }

    /// <summary>
    /// Maps back to the owning wrapper; yields null when the selected page was not created by
    /// LormeNixDevExXtraTabPage. The setter needs a non-null page.
    /// </summary>
    public LormeNixDevExXtraTabPage SelectedTabPage
    {
      get{ return _wrappedXtraTabControl.SelectedTabPage.ToLormeNix();}
      set{ _wrappedXtraTabControl.SelectedTabPage = value.WrappedPage; }
    }

    public LormeNixDevExXtraTabPageCollection TabPages
    {
      get{ return new LormeNixDevExXtraTabPageCollection(_wrappedXtraTabControl.TabPages);}
    }

    public void Dispose()
    {
      // Disposes the wrapped DevExpress control; the delegate fields stay assigned.
      _wrappedXtraTabControl.Dispose();
    }

    public Rectangle GetButtonBounds(LormeNixDevExCustomHeaderButton filterButton)
    {
      // Looks up the wrapped DevExpress button in the header's button info; filterButton must be
      // non-null.
      return ((IXtraTab)_wrappedXtraTabControl).ViewInfo.HeaderInfo.Buttons.GetButtonBounds(filterButton.WrappedCustomHeaderButton);
    }

    public void BeginUpdate()
    {
      _wrappedXtraTabControl.BeginUpdate();
    }

    public void EndUpdate()
    {
      _wrappedXtraTabControl.EndUpdate();
    }

    public LormeNixDevExXtraTabHitInfo CalcHitInfo(Point point)
    {
      // The point is in client coordinates, so convert a screen point with PointToClient first;
      // the DevExpress hit info is wrapped in a new object.
      return new LormeNixDevExXtraTabHitInfo(_wrappedXtraTabControl.CalcHitInfo(point));
    }

    public Point PointToClient(Point point)
    {
      return _wrappedXtraTabControl.PointToClient(point);
    }

    /// <summary>
    /// Forwards to ISupportInitialize to suspend initialization; call EndInit afterwards to finish
    /// it.
    /// </summary>
    public void BeginInit()
    {
      ((System.ComponentModel.ISupportInitialize)_wrappedXtraTabControl).BeginInit();
    }

    public void EndInit()
    {
      ((System.ComponentModel.ISupportInitialize)_wrappedXtraTabControl).EndInit();
    }
  }
}
