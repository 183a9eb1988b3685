/*
 * Adapts a DevExpress RadialMenuEx to the LormeNix radial menu and bar-links interfaces, and
 * forwards appearance, layout, popup and item calls to the single wrapped menu. Either constructor
 * creates the menu and then subscribes to its CloseUp event. That event is relayed to a delegate
 * the caller supplies. Item arguments are unwrapped to their DevExpress items and links before
 * forwarding. Returned links, link collections and the manager are wrapped back through
 * ToLormeNix.
 */
using DevExpress.Utils;
using DevExpress.XtraBars;
using LormeNix.DevEx.Structure.BarItems;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace LormeNix.DevEx.Structure
{
  public class LormeNixDevExRadialMenu : ILormeNixDevExRadialMenu, ILormeNixDevExBarLinksHolder
  {
    private RadialMenuEx _radialMenu;
    /// <summary>
    /// This is a single delegate slot, not an event, so assigning CloseUp replaces any earlier
    /// handler instead of adding one.
    /// </summary>
    private EventHandler _closeUp;

    public LormeNixDevExRadialMenu(IContainer container)
    {
      _radialMenu = new RadialMenuEx(container);

      Initialize();
    }

    public LormeNixDevExRadialMenu(LormeNixDevExBarManager manager)
    {
      // Passes the DevExpress manager held by the wrapper, not the wrapper itself, to the menu
      // constructor.
      _radialMenu = new RadialMenuEx(manager.Manager);

      Initialize();
    }

    /// <summary>
    /// Both constructors call this after creating the menu; without this subscription the CloseUp
    /// delegate would never be invoked.
    /// </summary>
    private void Initialize()
    {
      _radialMenu.CloseUp += radialMenu_CloseUp;
    }

    /// <summary>
    /// Forwards the original sender, which is the wrapped DevExpress menu and not this wrapper;
    /// does nothing while no delegate is assigned.
    /// </summary>
    private void radialMenu_CloseUp(object sender, System.EventArgs e)
    {
      if (_closeUp != null)
        _closeUp(sender, e);
    }

    #region ILormeNixDevExRadialMenu Members

    /// <summary>
    /// Assign null to stop relaying close-up notifications.
    /// </summary>
    public EventHandler CloseUp
    {
      get{ return _closeUp;}
      set{ _closeUp = value;}
    }

    public Color BackColor
    {
      get { return _radialMenu.BackColor; }
      set { _radialMenu.BackColor = value; }
    }

    public Color BorderColor
    {
      get { return _radialMenu.BorderColor; }
      set { _radialMenu.BorderColor = value; }
    }

    public Color MenuColor
    {
      get { return _radialMenu.MenuColor; }
      set { _radialMenu.MenuColor = value; }
    }

    public Color SubMenuHoverColor
    {
      get { return _radialMenu.SubMenuHoverColor; }
      set { _radialMenu.SubMenuHoverColor = value; }
    }

    public Image Glyph
    {
      get { return _radialMenu.Glyph; }
      set { _radialMenu.Glyph = value; }
    }

    public RadialMenuGlyphType GlyphType
    {
      get { return _radialMenu.GlyphType; }
      set { _radialMenu.GlyphType = value; }
    }

    public int InnerRadius
    {
      get { return _radialMenu.InnerRadius; }
      set { _radialMenu.InnerRadius = value; }
    }

    public int MenuRadius
    {
      get { return _radialMenu.MenuRadius; }
      set { _radialMenu.MenuRadius = value; }
    }

    public bool CloseOnOuterMouseClick
    {
      get { return _radialMenu.CloseOnOuterMouseClick; }
      set { _radialMenu.CloseOnOuterMouseClick = value; }
    }

    public bool CollapseOnOuterMouseClick
    {
      get { return _radialMenu.CollapseOnOuterMouseClick; }
      set { _radialMenu.CollapseOnOuterMouseClick = value; }
    }

    public Control ParentForm
    {
      get { return _radialMenu.ParentForm; }
    }

    public IWin32Window Window
    {
      get { return _radialMenu.Win32Window; }
    }

    public bool Visible
    {
      get { return _radialMenu.Visible; }
      set { _radialMenu.Visible = value; }
    }

    public bool TopMost
    {
      get { return _radialMenu.TopMost; }
      set { _radialMenu.TopMost = value; }
    }

    public bool CanShowPopup
    {
      get { return _radialMenu.CanShowPopup; }
    }

    public bool ShowHint
    {
      get { return _radialMenu.ShowHint; }
      set { _radialMenu.ShowHint = value; }
    }

    public Rectangle Bounds
    {
      get { return _radialMenu.Bounds; }
    }

    public void UpdateSize()
    {
      _radialMenu.UpdateSize();
    }

    public void Collapse(bool animated)
    {
      _radialMenu.Collapse(animated);
    }

    public void Collapse(bool animated, bool forceClosing)
    {
      _radialMenu.Collapse(animated, forceClosing);
    }

    public void Expand()
    {
      _radialMenu.Expand();
    }

    public void ShowPopup(Point point)
    {
      _radialMenu.ShowPopup(point);
    }

    public void ShowPopup(Point point, bool expanded)
    {
      _radialMenu.ShowPopup(point, expanded);
    }

    public void HidePopup()
    {
      _radialMenu.HidePopup();
    }

    #endregion

    #region ILormeNixDevExPopupMenuBase Members

    public LormeNixDevExBarManager Manager
    {
      // Builds the LormeNix manager view on each read through ToLormeNix.
      get{ return _radialMenu.Manager.ToLormeNix();}
    }

    public LormeNixDevExBarItemLink AddItem(LormeNixDevExBarItem item)
    {
      // Adds the underlying DevExpress item and wraps the link that DevExpress returns for it.
      return _radialMenu.AddItem(item.Item).ToLormeNix();
    }

    public void AddItems(System.Collections.Generic.IEnumerable<LormeNixDevExBarItem> items)
    {
      // Unwraps every item into an array before making one AddItems call; an empty sequence passes
      // an empty array.
      _radialMenu.AddItems(items.Select(item => item.Item).ToArray());
    }

    /// <summary>
    /// Pair with EndUpdate to batch several item changes.
    /// </summary>
    public void BeginUpdate()
    {
      _radialMenu.BeginUpdate();
    }

    public void EndUpdate()
    {
      _radialMenu.EndUpdate();
    }

    public LormeNixDevExBarItemLink InsertItem(LormeNixDevExBarItemLink beforeLink, LormeNixDevExBarItem item)
    {
      // beforeLink and item must both be non-null, because their wrapped link and item are read
      // before forwarding.
      return _radialMenu.InsertItem(beforeLink.Link, item.Item).ToLormeNix();
    }

    public void RemoveLink(LormeNixDevExBarItemLink itemLink)
    {
      _radialMenu.RemoveLink(itemLink.Link);
    }

    public void ClearLinks()
    {
      _radialMenu.ClearLinks();
    }

    public LormeNixDevExBarItemLinkCollection ItemLinks
    {
      get { return _radialMenu.ItemLinks.ToLormeNix(); }
    }

    #endregion
  }
}
