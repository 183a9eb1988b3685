using DevComponents.DotNetBar;
using LormeNix.UI;
using Daldaren;
using Daldaren.Commands;
using Daldaren.Shared;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Daldaren.UI
{
    /// <summary>
    /// This is a customized ribbon bar that allows to show the tabs only when necessary.
    /// This is usually done by hovering the mouse over the ribbon.
    /// </summary>
    internal sealed class LormeNixRibbonControl : RibbonControl
    {
        private int maxRibbonBarHeight;
        private bool expandedWhenTabsAreVisible;
        private bool enableHoverExpand;
        private int autoShowTimeout;
        private int autoHideTimeout;
        private Timer timer;

        private ButtonItem buttonExpand;

        private Dictionary<ViewType, RibbonTabItem> lastSelectedTabs;

        public int MaxRibbonBarHeight
        {
            get { return maxRibbonBarHeight; }
            set { maxRibbonBarHeight = value; }
        }

        /// <summary>
        /// Gets or sets whether control should be expanded or shown in minimized mode.
        /// (default is false).
        /// </summary>
        public bool ExpandedWhenTabsAreVisible
        {
            get { return this.expandedWhenTabsAreVisible; }
            set
            {
                this.expandedWhenTabsAreVisible = value;
            }
        }

        /// <summary>
        /// Gets or Sets whether Expanded property changes when mouse enters the tabs region and also if
        /// ribbon is maximized changes it to minimized when mouse leaves the tabs region. Allows tabs to
        /// popup when mouse enters over the region, just like in Microsoft Office 2007/2010.
        /// Default value is true.
        /// </summary>
        /// <remarks>
        /// Use combination of MouseEnter, MouseLeave events and PopupRibbon/CloseRibbonMenu methods to
        /// reimplement this functionality to desired behavior, when this property is set to false.
        /// </remarks>
        public bool EnableHoverExpand
        {
            get { return enableHoverExpand; }
            set { enableHoverExpand = value; }
        }

        /// <summary>
        /// Gets or sets the timeout interval in milliseconds to auto expand the ribbon control when mouse
        /// hovers the tab.
        /// </summary>
        public int AutoShowTimeout
        {
            get { return autoShowTimeout; }
            set { autoShowTimeout = value; }
        }

        /// <summary>
        /// Gets or sets the timeout interval in milliseconds to auto collapse the ribbon control when mouse
        /// leaves the ribbon.
        /// </summary>
        public int AutoHideTimeout
        {
            get { return autoHideTimeout; }
            set { autoHideTimeout = value; }
        }

        public LormeNixRibbonControl()
        {
            // Starts expanded. UpdateExpanded applies this once the handle exists.
            expandedWhenTabsAreVisible = true;
            this.ExpandedChanged += new EventHandler(RibbonControl_ExpandedChanged);

            // create custom expand/collapse buttons
            buttonExpand = new ButtonItem();
            buttonExpand.Name = "ExpandRibbon";
            buttonExpand.ItemAlignment = eItemAlignment.Far;
            buttonExpand.Click += new EventHandler(ButtonExpand_Click);
            UpdateExpandButton();

            enableHoverExpand = true;
            // Times are in milliseconds: tabs show after 100 ms of hover, and the popup hides 500
            // ms after the mouse leaves.
            autoHideTimeout = 500;
            autoShowTimeout = 100;

            // listen to tab change events
            this.RibbonStrip.ItemAdded += new EventHandler(RibbonStrip_ItemAdded);
            this.RibbonStrip.ItemRemoved += new ItemControl.ItemRemovedEventHandler(RibbonStrip_ItemRemoved);

            // create a timer to auto expand/collapse the ribbon
            timer = new Timer();
            timer.Tick += new EventHandler(TimerTick);

            // remember the last selected tab for each view type
            lastSelectedTabs = new Dictionary<ViewType, RibbonTabItem>();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // A running timer is stopped; Tick is then unhooked and the timer released.
                if (timer.Enabled)
                {
                    StopTimer();
                }

                timer.Tick -= TimerTick;
                timer.Dispose();

                ExpandedChanged -= RibbonControl_ExpandedChanged;
                buttonExpand.Click -= ButtonExpand_Click;

                if (RibbonStrip != null)
                {
                    RibbonStrip.ItemAdded -= RibbonStrip_ItemAdded;
                    RibbonStrip.ItemRemoved -= RibbonStrip_ItemRemoved;
                }

                foreach (BaseItem item in Items)
                {
                    RibbonTabItem tab = item as RibbonTabItem;
                    if (tab != null && tab.Panel != null)
                    {
                        tab.MouseEnter -= RibbonTab_MouseEnter;
                        tab.Panel.VisibleChanged -= RibbonPanel_VisibleChanged;
                    }
                }
            }

            base.Dispose(disposing);
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            UpdateExpanded();
        }

        protected override void OnSelectedRibbonTabChanged(EventArgs e)
        {
            // The current command is reset before the base switches tabs, so no active tool is
            // left behind on the tab being left.
            var mainFrame = Parent as MainFrame;
            if (mainFrame != null)
            {
                if (mainFrame.ActiveView != null)
                {
                    // deselect previous command
                    mainFrame.ResetIdle();
                }
            }

            base.OnSelectedRibbonTabChanged(e);

            if (SelectedRibbonTabItem != null &&
                SelectedRibbonTabItem.Visible)
            {
                // Only visible tabs under a real view are remembered. With no active view nothing
                // is recorded.
                ViewType viewType = ActiveViewType;
                if (viewType != ViewType.None)
                {
                    // remember selected tab for future use
                    lastSelectedTabs[viewType] = SelectedRibbonTabItem;
                }
            }
        }

        protected override void OnAfterRibbonPanelPopup(EventArgs e)
        {
            base.OnAfterRibbonPanelPopup(e);
            // Panels that pop up in collapsed mode are laid out again so their ribbon bars fit the
            // popup.
            SelectedRibbonTabItem.Panel.LayoutRibbons();
        }

        #region Methods

          public void CreateMDICaption()
        {
            SystemCaptionItem but = new SystemCaptionItem();
            but.Name = "structuresysmenuitem";
            but.Style = UIStyle.CurrentBarStyle;
            but.RestoreEnabled = true;
           
            //RTL support
            but.ItemAlignment = Shared.UI.LocalizationHelper.IsLeftAlignedForm() ? eItemAlignment.Far : eItemAlignment.Near;
            but.Enabled = true;
            but.Visible = false;
            but.CustomButtonSize = UIStyle.CurrentCaptionItemSize;
            but.Click += RibbonStrip.MDISysItemClick;
            Items.Add(but);
        }

        public SystemCaptionItem GetMDICaption()
        {
            foreach (BaseItem item in Items)
            {
                if (item is SystemCaptionItem)
                {
                    return (SystemCaptionItem)item;
                }
            }
            return null;
        }

        /// <summary>
        /// Ensure user interface state to be consistent with the application state.
        /// </summary>
        public void FinishUpdate()
        {
            UpdateExpanded();
            UpdateSelectedTab();
        }

        private void UpdateExpanded()
        {
            // Unhooked while it works, so setting Expanded here does not overwrite the user's
            // saved preference in expandedWhenTabsAreVisible.
            ExpandedChanged -= RibbonControl_ExpandedChanged;
            // The expanded height is the collapsed strip plus room for the tallest ribbon bar.
            ExpandedHeight = MaxRibbonBarHeight + GetCollapsedHeight();

            if (HasVisibleTab())
            {
                Expanded = ExpandedWhenTabsAreVisible;
                if (!Items.Contains(buttonExpand))
                {
                    // Inserted before the last two items so the items that follow stay at the end.
                    // This needs at least two items already present.
                    Items.Insert(Items.Count - 2, buttonExpand);
                }

                UpdateExpandButton();
            }
            else
            {
                // With no visible tabs the ribbon always collapses and the button is taken out,
                // but the user's preference is kept for later.
                Expanded = false;
                if (Items.Contains(buttonExpand))
                {
                    Items.Remove(buttonExpand);
                }
            }

            ExpandedChanged += RibbonControl_ExpandedChanged;
        }

        private void RibbonControl_ExpandedChanged(object sender, EventArgs e)
        {
            // Records the user's choice, so later FinishUpdate calls bring it back.
            expandedWhenTabsAreVisible = Expanded;
            UpdateExpandButton();
        }

        private void ButtonExpand_Click(object sender, EventArgs e)
        {
            Expanded = !Expanded;
            if (Expanded)
            {
                UpdateSelectedTab();
            }

            UpdateExpandButton();
        }

        private void UpdateExpandButton()
        {
            if (Expanded)
            {
                buttonExpand.Icon = RuntimeResourceManager.GetIcon("ribbonMinimize.ico");
            }
            else
            {
                buttonExpand.Icon = RuntimeResourceManager.GetIcon("ribbonExpand.ico");
            }
        }

        private void UpdateSelectedTab()
        {
            if (Expanded)
            {
                RibbonTabItem lastSelectedTab;
                // Restores the tab last used in this view, but only if it is still visible;
                // otherwise it falls back to the first visible tab.
                if (lastSelectedTabs.TryGetValue(ActiveViewType, out lastSelectedTab) &&
                    lastSelectedTab != SelectedRibbonTabItem &&
                    lastSelectedTab.Visible)
                {
                    lastSelectedTab.Select();
                }

                if (SelectedRibbonTabItem == null ||
                    !SelectedRibbonTabItem.Visible)
                {
                    SelectFirstVisibleRibbonTab();
                }
            }
        }

        private ViewType ActiveViewType
        {
            get
            {
                MainFrame app = Parent as MainFrame;
                if (app != null)
                {
                    if (app.ActiveView != null)
                    {
                        return app.ActiveView.ViewType;
                    }
                }

                return ViewType.None;
            }
        }

        private bool HasVisibleTab()
        {
            foreach (BaseItem item in Items)
            {
                RibbonTabItem tab = item as RibbonTabItem;
                if (tab != null && tab.Visible)
                {
                    return true;
                }
            }

            return false;
        }

        private void RibbonStrip_ItemAdded(object sender, EventArgs e)
        {
            RibbonTabItem tab = sender as RibbonTabItem;
            if (tab != null)
            {
                tab.MouseEnter += RibbonTab_MouseEnter;
                // Assumes every added tab already has a Panel; Dispose checks for null, but this
                // line does not.
                tab.Panel.VisibleChanged += RibbonPanel_VisibleChanged;
            }
        }

        private void RibbonStrip_ItemRemoved(object sender, ItemRemovedEventArgs e)
        {
            RibbonTabItem tab = sender as RibbonTabItem;
            if (tab != null)
            {
                tab.MouseEnter -= RibbonTab_MouseEnter;
                tab.Panel.VisibleChanged -= RibbonPanel_VisibleChanged;

                // Copied with ToArray so entries can be removed while iterating. A tab may be
                // remembered for several views.
                foreach (var kvp in 
                            lastSelectedTabs.
                            Where(kvp => kvp.Value == tab).
                            ToArray())
                {
                    lastSelectedTabs.Remove(kvp.Key);
                }
            }
        }

        private void RibbonPanel_VisibleChanged(object sender, EventArgs e)
        {
            // When a panel is shown or hidden, any pending hover action is cancelled, so it cannot
            // act on a layout that has changed.
            if (timer.Enabled)
            {
                StopTimer();
            }
        }

        private void RibbonTab_MouseEnter(object sender, EventArgs e)
        {
            if (EnableHoverExpand)
            {
                CreateTimer(AutoShowTimeout, (RibbonTabItem)sender);
            }
        }

        /// <summary>
        /// One timer serves both show and hide. Restarting it replaces any pending target tab and
        /// interval.
        /// </summary>
        private void CreateTimer(int timeout, RibbonTabItem tab)
        {
            StopTimer();
            timer.Tag = tab;
            timer.Interval = timeout;
            timer.Start();
        }

        private void StopTimer()
        {
            timer.Tag = null;
            timer.Stop();
        }

        private void TimerTick(object sender, EventArgs e)
        {
            // Tag is read before StopTimer clears it.
            RibbonTabItem tab = (RibbonTabItem)timer.Tag;
            StopTimer();

            // A tick can come after disposal or after the control is detached, and the geometry
            // below needs a parent.
            if (IsDisposed || Parent == null)
            {
                return;
            }

            Point pos = Control.MousePosition;
            // DisplayRectangle is in control coordinates and is turned into screen coordinates to
            // compare with MousePosition.
            Rectangle tabBounds = new Rectangle(PointToScreen(tab.DisplayRectangle.Location), tab.DisplayRectangle.Size);
            bool hovering = tabBounds.Contains(pos);

            // In expanded mode hovering only switches tabs; the popup and auto-hide logic below
            // applies only when collapsed.
            if (Expanded)
            {
                // check condition to expand (this one also collapses because it uses the Expanded state to do that)
                if (hovering &&
                    !HasVisibleBackstage(Items) &&
                    BelongsToActiveProcess)
                {
                    tab.Checked = true;
                    tab.RaiseClick();
                }
            }
            else
            {
                // The mouse counts as inside if it is over the tab or over its popped-up panel, so
                // moving from the tab into the panel keeps it open.
                pos = tab.Panel.PointToClient(pos);
                bool panelVisible = tab.Panel.Visible && tab.Panel.ClientRectangle.Contains(pos);

                if (hovering || panelVisible)
                {
                    // check condition to expand or refresh auto-hide timer
                    if (!IsPopupMode || SelectedRibbonTabItem != tab)
                    {
                        // expand only if no backstage or other not-popup modal panel is visible or when mouse is over a different tab
                        if (!HasVisibleBackstage(Items) &&
                            BelongsToActiveProcess)
                        {
                            tab.Checked = true;
                            PopupRibbon(this, eEventSource.Mouse);
                        }
                    }

                    // Re-armed on every tick while hovering, so the hide countdown only starts
                    // once the mouse leaves.
                    CreateTimer(AutoHideTimeout, tab);
                }
                else if (IsPopupMode && SelectedRibbonTabItem != null)
                {
                    // starts auto-hide time *only* on popup-mode
                    if (SelectedRibbonTabItem == tab)
                    {
                        // don't close ribbon while Control is hover over ribbon, we start showing the ribbon when it's not hover over it
                        if (HasPanelPopup(tab))
                        {
                            // An open dropdown inside the panel keeps the popup alive; otherwise
                            // moving into the dropdown would close the ribbon.
                            CreateTimer(AutoHideTimeout, tab);
                        }
                        else
                        {
                            tab.Checked = false;
                            CloseRibbonMenu();
                        }
                    }
                    else
                    {
                        // Leaving toward another tab hands the hide countdown to the tab that is
                        // open now.
                        CreateTimer(AutoHideTimeout, SelectedRibbonTabItem);
                    }
                }
            }
        }

        private static bool HasVisibleBackstage(SubItemsCollection items)
        {
            if (items != null)
            {
                foreach (BaseItem item in items)
                {
                    ApplicationButton appButton = item as ApplicationButton;
                    if (appButton != null && appButton.BackstageTab != null && appButton.BackstageTab.Visible)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        private static bool HasPanelPopup(RibbonTabItem tab)
        {
            foreach (var control in tab.Panel.Controls)
            {
                RibbonBar ribbonBar = control as RibbonBar;

                if (ribbonBar != null && HasPopup(ribbonBar.Items))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Searches item containers recursively, because dropdown buttons can be nested inside
        /// them.
        /// </summary>
        private static bool HasPopup(SubItemsCollection items)
        {
            if (items != null)
            {
                foreach (BaseItem item in items)
                {
                    ButtonItem buttonItem = item as ButtonItem;
                    if (buttonItem != null && buttonItem.ShowSubItems && buttonItem.Expanded)
                    {
                        return true;
                    }

                    // search recursively
                    ItemContainer itemContainer = item as ItemContainer;
                    if (itemContainer != null && HasPopup(itemContainer.SubItems))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        private bool BelongsToActiveProcess
        {
            get
            {
                // The ribbon only pops up while this program's window is in front: one of its forms
                // is active (a dialog of this application in the foreground still counts). The
                // framework's active form is null while another program's window is; it serves
                // under Mono too, which has no user32 to ask for the foreground window's process.
                return Form.ActiveForm != null;
            }
        }

        #endregion
    }
}
