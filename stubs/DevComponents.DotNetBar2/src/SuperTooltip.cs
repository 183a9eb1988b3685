// Stand-in for DevComponents.DotNetBar.SuperTooltip and SuperTooltipInfo (DevComponents.DotNetBar2): rich tooltips for
// items and controls. SetSuperTooltip attaches a SuperTooltipInfo to an item or control; hovering it shows the header
// and body text (BeforeShown is called first so the info can fill itself in).
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public class SuperTooltipInfo
    {
        public SuperTooltipInfo() { }

        public SuperTooltipInfo(string headerText, string footerText, string bodyText, Image bodyImage, Image footerImage, eTooltipColor color)
        {
            HeaderText = headerText;
            FooterText = footerText;
            BodyText = bodyText;
            BodyImage = bodyImage;
            FooterImage = footerImage;
            Color = color;
        }

        public virtual string HeaderText { get; set; } = "";
        public virtual string BodyText { get; set; } = "";
        public virtual string FooterText { get; set; } = "";
        public Image BodyImage { get; set; }
        public Image FooterImage { get; set; }
        public eTooltipColor Color { get; set; } = eTooltipColor.System;
        /// <summary>The tooltip's size; a 0 height sizes it to its text.</summary>
        public Size CustomSize { get; set; } = Size.Empty;

        /// <summary>Called just before the tooltip shows.</summary>
        public virtual void BeforeShown()
        {
        }
    }

    public class SuperTooltip : Component
    {
        private readonly Hashtable infoTable = new Hashtable();
        private readonly ToolTip toolTip = new ToolTip { UseFading = true, UseAnimation = true };
        private readonly Timer hideTimer = new Timer();
        private object shownFor;

        public SuperTooltip()
        {
            hideTimer.Tick += (s, e) => Hide();
        }

        public SuperTooltip(IContainer container) : this()
        {
            container?.Add(this);
        }

        /// <summary>Raised when a link in the tooltip's markup is clicked.</summary>
        public event MarkupLinkClickEventHandler MarkupLinkClick;

        /// <summary>The tooltips by item or control.</summary>
        public Hashtable SuperTooltipInfoTable
        {
            get { return infoTable; }
        }

        public bool ShowTooltipImmediately { get; set; }
        /// <summary>Milliseconds the tooltip stays after the mouse leaves; 0 hides it at once.</summary>
        public int DelayTooltipHideDuration { get; set; }
        public bool Enabled { get; set; } = true;

        public SuperTooltipInfo GetSuperTooltip(object component)
        {
            return component == null ? null : infoTable[component] as SuperTooltipInfo;
        }

        /// <summary>Attaches (or, with null, detaches) the tooltip of an item or control.</summary>
        public void SetSuperTooltip(object component, SuperTooltipInfo info)
        {
            if (component == null)
                return;
            bool known = infoTable.ContainsKey(component);
            if (info == null)
            {
                infoTable.Remove(component);
                Unhook(component);
                return;
            }
            infoTable[component] = info;
            if (!known)
                Hook(component);
        }

        private void Hook(object component)
        {
            if (component is BaseItem item)
            {
                item.MouseEnter += Component_MouseEnter;
                item.MouseLeave += Component_MouseLeave;
            }
            else if (component is Control control)
            {
                control.MouseEnter += Component_MouseEnter;
                control.MouseLeave += Component_MouseLeave;
            }
        }

        private void Unhook(object component)
        {
            if (component is BaseItem item)
            {
                item.MouseEnter -= Component_MouseEnter;
                item.MouseLeave -= Component_MouseLeave;
            }
            else if (component is Control control)
            {
                control.MouseEnter -= Component_MouseEnter;
                control.MouseLeave -= Component_MouseLeave;
            }
        }

        private void Component_MouseEnter(object sender, EventArgs e)
        {
            if (!Enabled)
                return;
            SuperTooltipInfo info = GetSuperTooltip(sender);
            if (info == null)
                return;
            hideTimer.Stop();
            info.BeforeShown();
            Control host;
            Point location;
            if (sender is BaseItem item)
            {
                host = item.ContainerControl as Control;
                location = new Point(item.DisplayRectangle.Left, item.DisplayRectangle.Bottom + 2);
            }
            else
            {
                host = sender as Control;
                location = new Point(0, host?.Height ?? 0);
            }
            if (host == null || host.IsDisposed)
                return;
            string header = info.HeaderText ?? "";
            string body = info.BodyText ?? "";
            string footer = info.FooterText ?? "";
            toolTip.ToolTipTitle = header;
            toolTip.InitialDelay = ShowTooltipImmediately ? 0 : 500;
            string text = string.IsNullOrEmpty(footer) ? body : body + Environment.NewLine + Environment.NewLine + footer;
            if (string.IsNullOrEmpty(text) && string.IsNullOrEmpty(header))
                return;
            shownFor = host;
            toolTip.Show(string.IsNullOrEmpty(text) ? header : text, host, location);
        }

        private void Component_MouseLeave(object sender, EventArgs e)
        {
            if (DelayTooltipHideDuration > 0)
            {
                hideTimer.Interval = DelayTooltipHideDuration;
                hideTimer.Start();
            }
            else
                Hide();
        }

        private void Hide()
        {
            hideTimer.Stop();
            if (shownFor is Control host && !host.IsDisposed)
                toolTip.Hide(host);
            shownFor = null;
        }

        /// <summary>Raises MarkupLinkClick for a link in the tooltip's text.</summary>
        protected virtual void OnMarkupLinkClick(MarkupLinkClickEventArgs e)
        {
            MarkupLinkClick?.Invoke(this, e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (object component in new ArrayList(infoTable.Keys))
                    Unhook(component);
                infoTable.Clear();
                hideTimer.Dispose();
                toolTip.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
