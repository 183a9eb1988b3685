// Stand-in for DevComponents.DotNetBar's enumerations (DevComponents.DotNetBar2): the values the suite names.
using System;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public enum eBarState { Docked, Floating, AutoHide, Popup }
    public enum eBarType { Toolbar, StatusBar, MenuBar, DockWindow }
    [Flags]
    public enum eBorderSide { None = 0, Left = 1, Right = 2, Top = 4, Bottom = 8, All = Left | Right | Top | Bottom }
    public enum eBorderType { None, Default, SingleLine, DoubleLine, Sunken, Raised, Etched, Bump }
    public enum eButtonStyle { Default, TextOnlyAlways, ImageAndText }
    public enum eButtonColor { Blue, BlueWithBackground, Orange, OrangeWithBackground, Office2007WithBackground, Flat, Magenta, MagentaWithBackground, BlueOrb }
    public enum eCornerType { Inherit, Square, Rounded, Diagonal }
    public enum eDockSide { None, Left, Right, Top, Bottom, Document }
    public enum eDotNetBarStyle { OfficeXP, Office2000, Office2003, VS2005, Office2007, Windows7, Office2010, Metro, StyleManagerControlled, Custom }
    public enum eEventSource { Code, Mouse, Keyboard }
    public enum eGrabHandleStyle { None, Single, Double, Flat, Office2003, Caption, ResizeHandle, StripeFlat }
    public enum eHotTrackingStyle { Default, None, Color, Image }
    public enum eImagePosition { Left, Right, Top, Bottom }
    public enum eItemAlignment { Near, Center, Far }
    /// <summary>A bar's layout; a layout definition keeps it as its number (a dock window is 2).</summary>
    public enum eLayoutType { Toolbar = 0, TaskList = 1, DockContainer = 2 }
    public enum eMenuVisibility { VisibleAlways, VisibleIfRecentlyUsed }
    public enum eOrientation { Horizontal, Vertical }
    public enum ePersonalizedMenus { Disabled, DisplayOnHover, DisplayOnClick, Both }
    public enum ePopupType { Menu, ToolBar, Container }
    public enum eStyleBackgroundImage { Stretch, Center, Tile, TopLeft, TopRight, BottomLeft, BottomRight }
    public enum eStyleBorderType { None, Solid, Dash, Dot, DashDot, DashDotDot, Double, Etched, Raised }
    public enum eTabStripAlignment { Top, Bottom, Left, Right }
    public enum eTabStripStyle { Flat, Office2003, OneNote, VS2005, Office2007Document, Office2007Dock, SimulatedTheme, VS2005Dock, Metro }
    public enum eSuperTabStyle { Office2007, Office2010BackstageBlue, OneNote2007, VisualStudio2008Dock, VisualStudio2008Document, WinMediaPlayer12, OfficeMobile2014 }
    public enum eTooltipColor { System, Default, Gray, Blue, Yellow, Green, Red, Magenta, BlueMist, Lemon, Apple, Silver, Office2003, Orange }
    public enum eWatermarkBehavior { HideOnFocus, HideNonEmpty }
    public enum eStyle { Office2007Blue, Office2007Silver, Office2007Black, Office2007VistaGlass, Office2010Silver, Office2010Blue, Office2010Black, Windows7Blue, VisualStudio2010Blue, Office2013, Metro }
    public enum eBackgroundImagePosition { Stretch, CenterLeft, CenterRight, Center, TopLeft, TopRight, BottomLeft, BottomRight, Tile }

    /// <summary>Keyboard shortcuts; each value is the Windows Forms key combination it stands for.</summary>
    public enum eShortcut
    {
        None = 0,
        F1 = Keys.F1,
        Del = Keys.Delete,
        Ins = Keys.Insert,
        CtrlA = Keys.Control | Keys.A,
        CtrlC = Keys.Control | Keys.C,
        CtrlV = Keys.Control | Keys.V,
        CtrlX = Keys.Control | Keys.X,
        CtrlZ = Keys.Control | Keys.Z,
    }
}
