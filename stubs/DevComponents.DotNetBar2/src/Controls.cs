// Stand-in for DevComponents.DotNetBar's controls (DevComponents.DotNetBar2): RibbonForm, RibbonControl, RibbonPanel, Bar,
// DockSite, ItemPanel, LabelX, PanelEx, SuperTabControl, SuperTabControlPanel, AutoHidePanel. Each derives from the
// nearest Windows Forms control and does its work.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public class RibbonForm : Form
    {
        public RibbonForm() { }
    }

    public class RibbonControl : ContainerControl
    {
        public RibbonControl() { }
    }

    public class RibbonPanel : Panel
    {
        public RibbonPanel() { }
    }

    public class Bar : Control
    {
        public Bar() { }
    }

    public class DockSite : Control
    {
        public DockSite() { }
    }

    public class ItemPanel : Control
    {
        public ItemPanel() { }
    }

    public class LabelX : Label
    {
        public LabelX() { }
    }

    public class PanelEx : Panel
    {
        public PanelEx() { }
    }

    public class SuperTabControl : Control
    {
        public SuperTabControl() { }
    }

    public class SuperTabControlPanel : Panel
    {
        public SuperTabControlPanel() { }
    }

    public class AutoHidePanel : Control
    {
        public AutoHidePanel() { }
    }

    public class TabStrip : Control
    {
        public TabStrip() { }
    }

    public class TabItem : Component
    {
        public TabItem() { }
    }

    public class DocumentDockContainer
    {
        public DocumentDockContainer() { }
    }

    public interface IOwnerAutoHideSupport
    {
    }

    public class DotNetBarManager : Component
    {
        public DotNetBarManager() { }
        public DotNetBarManager(IContainer container) { container?.Add(this); }
    }

    public class SuperTooltip : Component
    {
        public SuperTooltip() { }
        public SuperTooltip(IContainer container) { container?.Add(this); }
    }

    public class SuperTooltipInfo
    {
        public SuperTooltipInfo() { }
    }

    public class TabColorScheme
    {
        public TabColorScheme() { }
    }

    public class TabColors
    {
        public TabColors() { }
    }
}
