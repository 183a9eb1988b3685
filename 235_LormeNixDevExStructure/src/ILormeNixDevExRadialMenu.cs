using DevExpress.XtraBars;
using LormeNix.DevEx.Structure.BarItems;
using System.Drawing;
using System.Windows.Forms;

namespace LormeNix.DevEx.Structure
{
    /// <summary>
    /// Radial pop-up menu contract that wraps bar links; members follow the DevExpress RadialMenu.
    /// </summary>
    public interface ILormeNixDevExRadialMenu : ILormeNixDevExBarLinksHolder
    {
        //
        // Summary:
        //     Gets or sets an image to display in the menu button.
        Image Glyph { get; set; }
        //
        // Summary:
        //     Gets or sets a predefined image to display in the menu button.
       RadialMenuGlyphType GlyphType { get; set; }
        //
        // Summary:
        //     Gets or sets the inner radius of the elliptical option buttons that the menu
        //     comprises.
       int InnerRadius { get; set; }
        //
        // Summary:
        //     Gets or sets the radius of the circle at the center of the radial menu that
        //     displays either the radial menu’s Caption or menu Glyph.
       int MenuRadius { get; set; }
        //
        // Summary:
        //     Gets or sets the background color of the radial menu button.
       Color BackColor { get; set; }
        //
        // Summary:
        //     Gets or sets the color of the border around the elliptical menu buttons.
       Color BorderColor { get; set; }
        //
        // Summary:
        //     Gets or sets the color of non-hovered elliptical menu buttons.
       Color MenuColor { get; set; }
        //
        // Summary:
        //     Gets or sets the color of hovered submenu button if it has any submenus.
       Color SubMenuHoverColor { get; set; }
        //
        // Summary:
        //     Gets or sets a value that specifies whether the radial menu closes when you
        //     click outside it.
       bool CloseOnOuterMouseClick { get; set; }
        //
        // Summary:
        //     Gets or sets a value that specifies whether the radial menu collapses when
        //     you click outside it.
       bool CollapseOnOuterMouseClick { get; set; }
        //
        // Summary:
        //     Gets the parent access to the form.
       Control ParentForm { get; }
        //
        // Summary:
        //     Gets an object that represents the radial menu’s window handle.
       IWin32Window Window { get; }
        //
        // Summary:
        //     Gets or sets a value that specifies whether the radial menu is displayed.
       bool Visible { get; set; }
        //
        // Summary:
        //     Gets or sets a value that specifies whether the radial menu floats above all
        //     other windows.
       bool TopMost { get; set; }
        //
        // Summary:
        //     Gets whether the pop-up window can be displayed (that is whether its displayable).
       bool CanShowPopup { get; }
        //
        // Summary:
        //     Occurs after the radial menu collapses.
       System.EventHandler CloseUp { get; set; }
        //
        // Summary:
        //     Gets or sets a value indicating whether the hint should be displayed when the
        //     user hovers the mouse cursor over a radial menu link.
       bool ShowHint { get; set; }
        //
        // Summary:
        //     ets the size and location of the control including its nonclient elements,
        //     in pixels, relative to the parent control.
       Rectangle Bounds { get; }

        //
        // Summary:
        //     Recalculates the bounds of a button that depict the size and location of the
        //     radial menu.
       void UpdateSize();
        //
        // Summary:
        //     Collapses the radial menu.
        //
        // Parameters:
        //   aniamted:
        //     Specifies whether the collapse radial menu should be animated.
       void Collapse(bool aniamted);
        //
        // Summary:
        //     Collapses the radial menu and allows you to specify whether menu collapsing
        //     can be prevented by some operations.
        //
        // Parameters:
        //   animated:
        //     Specifies whether the collapse radial menu should be animated.
        //
        //   forceClosing:
        //     Specifies whether menu collapsing can be prevented by some operations.
       void Collapse(bool animated, bool forceClosing);
        //
        // Summary:
        //     Expands the radial menu.
       void Expand();
        //
        // Summary:
        //     Displays the radial menu at the specified point.
        //
        // Parameters:
        //   point:
        //     The point at which to show the radial menu.
       void ShowPopup(Point point);
        //
        // Summary:
        //     Displays the radial menu at the specified point and allows you to specify whether
        //     the radial menu should be expanded once it is displayed.
        //
        // Parameters:
        //   point:
        //     The point at which to show the radial menu.
        //
        //   expanded:
        //     A Boolean value indicating whether the radial menu should be immediately expanded
        //     after it is displayed.
       void ShowPopup(Point point, bool expanded);
       /// <summary>
       /// Hides the menu shown by ShowPopup.
       /// </summary>
       void HidePopup();
    }
}
