using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.UI.ContentManager;
using LormeNix.Settings;
using LormeNix.UI;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.Printing;
using Daldaren.UI.Controls;
using Daldaren.Utilities;

namespace Daldaren.UI
{
    /// <summary>
    /// Tab strip that keeps drawing-view tabs grouped by job style and then by job, and spaces the
    /// groups apart during layout. It pins the home view tab to the right edge and replaces the
    /// built-in tab move with whole-group moves.
    /// </summary>
    public class LormeNixTabStrip : TabStrip
    {
        /// <summary>
        /// Chosen per tab by TryGetCustomTabColorScheme and built once in the constructor.
        /// </summary>
        private TabColorScheme integratedDesignColorScheme;
        private TabColorScheme legacyDesignColorScheme;

        /// <summary>
        /// Null when the parent is not a MainFrame. Only SelectedTabChanging checks for that; the
        /// mouse and TabItemOpen handlers dereference it directly.
        /// </summary>
        private MainFrame ParentFrame
        {
            get { return Parent as MainFrame; }
        }

        public LormeNixTabStrip() : base()
        {
            // Currently with Dotnetbar2, there's no TabClosing event. There
            // is a MouseMove event that allows one to monitor the MouseDown
            // event and then extract the tab that was under the cursor.
            // The right/middle mouse button events plus the databound tabs
            // change the current tab index when releasing the right button
            // (this appears to be a bug with Dotnetbar). So for now,
            // we will check the mouse location on MouseUp.
            MouseUp += TabStrip_MouseUp;

            // Same issue as above, no MouseDoubleClick event.
            DoubleClick += TabStrip_DoubleClick;

            // Bug in DotNetBar2... when gripper is used to drag tab groups away from VSListBar,
            // TabItemOpen is called twice when the TabStrip actually receives focus.
            TabItemOpen += TabStrip_TabItemOpen;

            // Runs for each tab during layout and shifts its X position.
            BeforeNewBlockLayout += TabStrip_BeforeTabLayout;

            // Unsubscribe the included tab moving behavior because it does not handle
            // groups of tabs for matching Job->Job and JobStyle->JobStyle sort ordering.
            TabMoved += TabStrip_TabMoved;
            
            // This handler will check if the current capabilities of the selected TabItem
            // can be unloaded and will cancel the tab change event if that is toggled off.
            SelectedTabChanging += LormeNixTabStrip_SelectedTabChanging;
            
            // integrated design and legacy design color schemes
            integratedDesignColorScheme = new TabColorScheme(UIStyle.IntegratedDesignTabStripStyle);
            legacyDesignColorScheme = new TabColorScheme(UIStyle.LegacyDesignTabStripStyle);
        }

        /// <summary>
        /// This uses the hit test on the TabStrip to pop a context menu to handle right click events that select
        /// things besides the active tab.
        /// </summary>
        private void TabStrip_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // Build a context(?) menu that allows all frames to set custom actions on all
                // tab items (not just whatever is selected as the active TabItem)
                ButtonItem ctxMenu = new ButtonItem("TabStrip_ContextMenu");
                ctxMenu.Style = UIStyle.CurrentBarStyle;

                // Don't handle anything already selected, because the Close/Float/DockTop/DockBottom menu below
                // will automatically act on that.
                TabItem tabUnderCursor = this.HitTest(e.X, e.Y);
                DrawingView targetView;
                // Frame commands are only offered for tabs holding a DrawingView. Any other tab,
                // or empty strip space, gets just the orientation item.
                if (tabUnderCursor != null && ExtractView(tabUnderCursor, out targetView))
                {
                    List<TabStripCommand> commands = new List<TabStripCommand>();

                    // The parent frame can set items in the commands collection using the group and index.
                    // These will be used to chain them together into a menu below.
                    ParentFrame.PopulateTabStripContextCommands(targetView, commands);

                    if (commands.Any())
                    {
                        // Sorts by Group, then Index. Commands (2,0), (1,1), (1,0) become (1,0),
                        // (1,1), (2,0), with a divider before (2,0). The first command never gets
                        // a divider because currentGroup starts at its group.
                        commands.Sort();
                        int currentGroup = commands.First().Group;

                        // We'll use the group and index to arrange the menu; the dividers are set if we get
                        // to a new group when iterating.
                        foreach (TabStripCommand cmd in commands)
                        {
                            if (currentGroup != cmd.Group)
                            {
                                cmd.Button.BeginGroup = true; // Divider
                                currentGroup = cmd.Group;
                            }
                            ctxMenu.SubItems.Add(cmd.Button);
                        }
                    }
                }

                ButtonItem ctxSwapServerOrientations = new ButtonItem();
                ctxSwapServerOrientations.Text = Strings.Text(Strings.ID.SWAP_TABSTRIP_ORIENTATION);
                // A divider appears only when frame commands precede this item.
                ctxSwapServerOrientations.BeginGroup = ctxMenu.SubItems.Count > 0;
                ctxSwapServerOrientations.Click += delegate(object o, EventArgs a)
                {
                    // Assigning through the Dock override keeps TabAlignment in step. Any dock
                    // other than Bottom flips to Bottom.
                    Dock = Dock == DockStyle.Bottom ? DockStyle.Top : DockStyle.Bottom;
                };
                ctxMenu.SubItems.Add(ctxSwapServerOrientations);

                // Registered with the bar manager before popping up. e.Location is in client
                // coordinates while PopupMenu takes screen coordinates, hence PointToScreen.
                ParentFrame.CommandUI.BarManager.RegisterPopup(ctxMenu);
                System.Drawing.Point sPoint = this.PointToScreen(e.Location);
                ctxMenu.PopupMenu(sPoint);
            }
            else if (e.Button == MouseButtons.Middle)
            {
                // Close the tab that is being hovered over/pressed with the middle button
                TabItem tabUnderCursor = HitTest(e.X, e.Y);
                DrawingView target;
                if (tabUnderCursor != null && ExtractView(tabUnderCursor, out target))
                {
                    // Closes the tab under the cursor, selected or not. Tabs without a
                    // DrawingView, such as the home view, are ignored.
                    target.Close();
                }
            }
        }

        /// <summary>
        /// This allows us to create a cloned view if the user double clicks on a tab. This only works
        /// when this event occurs at the location on a tab, and it makes sure that the panel can be
        /// cloned.
        /// </summary>
        private void TabStrip_DoubleClick(object sender, EventArgs e)
        {
            // The cast assumes the event carries MouseEventArgs. Any other argument type throws
            // InvalidCastException.
            MouseEventArgs me = (MouseEventArgs)e;
            TabItem tabUnderCursor = this.HitTest(me.X, me.Y);
            DrawingView target;
            // All four must hold: a tab is hit, the mouse is over it, it holds a DrawingView, and
            // the frame allows another view of that type.
            if (tabUnderCursor != null && tabUnderCursor.IsMouseOver && ExtractView(tabUnderCursor, out target) && ParentFrame.CanViewFrame(target))
            {
                ParentFrame.CreateViewFrame(target.ViewType);
            }
        }

        /// <summary>
        /// Determines the range of tabs that match the newTab's JobStyle from the underlying view router.
        /// This check is necessary because DotNetBar only supports two levels of grouping for tookgroup ID: one for Job
        /// and the other to group subtabs already within that Job. Because we want the top tabs to be sorted by
        /// Job, then JobStyle, another level must be introduced to determine which tabs should be swapped on drag events.
        /// This is done by determining the appropriate start and end indexes for tabs matching JobStyle, and then observing
        /// the TabItemOrder order within the established range.
        /// </summary>
        private void GetJobStyleRange(TabItem newTab, out int firstIndex, out int lastIndex)
        {
            // The defaults cover the whole strip, so they stand when newTab has no BaseView or no
            // tab shares its job style. If the matching tabs run to the end, lastIndex stays at
            // the last tab.
            firstIndex = 0;
            lastIndex = this.Tabs.Count - 1;

            bool doesRangeExist = false;

            BaseView baseView = newTab.AttachedControl as BaseView;
            if (baseView != null)
            {
                IViewRouter newRouter = baseView.ViewRouter;
                for (int i = 0; i < this.Tabs.Count; i++)
                {
                    BaseView currentView;
                    IViewRouter currentRouter;
                    if (ExtractView(this.Tabs[i], out currentView, out currentRouter))
                    {
                        IViewRouter currentRouterForTab = currentView.ViewRouter;
                        // Only the first unbroken run of matching tabs counts; the first
                        // non-matching tab after it ends the range. Tabs without a view router are
                        // skipped and neither start nor end it.
                        if (!doesRangeExist && newRouter.HasSameJobStyle(currentRouterForTab))
                        {
                            doesRangeExist = true;
                            firstIndex = i;
                        }
                        else if (doesRangeExist && !newRouter.HasSameJobStyle(currentRouterForTab))
                        {
                            lastIndex = i - 1;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This is intended to sort the tabs by last viewed order when the TabStrip tab is switched
        /// for a different view. This has been optimized to guarantee a swap between two tabs with 
        /// just two loops (one loop was eliminated) when the proper index of the switched tab 
        /// has been determined, and the currently active tab is being swapped.
        /// </summary>
        private void TabStrip_TabItemOpen(object sender, EventArgs e)
        {
            TabItem toBeSelected = sender as TabItem;

            DrawingView target;
            IViewRouter targetRouter;
            if (ExtractView(toBeSelected, out target, out targetRouter))
            {
                int newTabOrder = target.TabItemOrder;
                // A negative TabItemOrder skips reordering, but the tooltips below are still set.
                if (newTabOrder > -1)
                {
                    // The closest tabitem that is less than target, otherwise
                    // just swap with the last tabitem
                    int targetIndex = this.Tabs.IndexOf(toBeSelected);

                    // Determine range for JobStyle that we will swap within.
                    int startIndex;
                    int endIndex;
                    GetJobStyleRange(toBeSelected, out startIndex, out endIndex);

                    // Search for the closest tabitem that is less than the one being clicked
                    int choiceIndex = -1; // -1 represents the DNE case.
                    int choiceOrder = -1;

                    int closestAfterTarget = int.MaxValue;

                    // First pass, over same-job tabs in the range except the target. choiceIndex
                    // moves to just after the tab with the highest order not above the target's.
                    // If the first such tab has a higher order, choiceIndex starts at that tab
                    // instead.
                    for (int i = startIndex; i <= endIndex; i++)
                    {
                        BaseView origin = this.Tabs[i].AttachedControl as BaseView;
                        if (origin.ViewRouter != null && origin != target && targetRouter.HasSameUnderlyingJob(origin.ViewRouter))
                        {
                            // If the element we're swapping with has a lower TabItemOrder, but that TabItemOrder
                            // is not -1, that means it has been swapped with. If its order is higher than our target's 
                            // order, it has either been swapped already (swapping can happen more than once in this loop)
                            // or it doesn't need to be swapped with until the second swap is determined (via another iteration 
                            // of the loop)
                            if (choiceOrder <= origin.TabItemOrder && origin.TabItemOrder <= newTabOrder)
                            {
                                choiceOrder = origin.TabItemOrder;

                                // + 1 because swapping with index right after that one
                                choiceIndex = i + 1;
                            }
                            else
                            {
                                if (choiceIndex < 0)
                                {
                                    choiceIndex = i;
                                }
                            }
                        }
                    }

                    // No same-job tab was found (choiceIndex is -1), so fall back to just past the
                    // end of the range.
                    if (choiceIndex < startIndex)
                    {
                        choiceIndex = endIndex + 1;
                    }

                    // Scanning downward leaves closestAfterTarget at the lowest index whose order
                    // is above the target's. It stays int.MaxValue if there is none.
                    for (int i = endIndex; i >= startIndex; i--)
                    {
                        BaseView origin = this.Tabs[i].AttachedControl as BaseView;
                        if (origin.ViewRouter != null && origin != target && targetRouter.HasSameUnderlyingJob(origin.ViewRouter))
                        {
                            int originOrder = origin.TabItemOrder;
                            if (newTabOrder < originOrder)
                            {
                                closestAfterTarget = i;
                            }
                        }
                    }

                    // The earlier of the two candidate positions wins. Example: same-job tabs with
                    // orders 1, 5, 2 sit at indexes 0 to 2 and the target (order 4) is at 3. The
                    // first pass gives 3 and the second gives 1, so the target moves to 1.
                    if (closestAfterTarget < choiceIndex)
                    {
                        choiceIndex = closestAfterTarget;
                    }

                    if (choiceIndex != targetIndex)
                    {
                        this.SuspendLayout();
                        // Detached while the tab is removed and reinserted, so any TabItemOpen
                        // raised by the move does not re-enter this handler. It is reattached
                        // before layout resumes.
                        this.TabItemOpen -= TabStrip_TabItemOpen;

                        // Remove the Clicked TabPage
                        this.Tabs.RemoveAt(targetIndex);

                        // else insert the clicked tabpage at swap page
                        if (choiceIndex - (choiceIndex > targetIndex ? 1 : 0) >= this.Tabs.Count)
                        {
                            this.Tabs.Add(toBeSelected);
                        }
                        else
                        {
                            // Removing the target shifted every later tab down one slot. With the
                            // target at 1 and choice 4, the tab is inserted at 3.
                            if (choiceIndex > targetIndex)
                            {
                                choiceIndex--;
                            }

                            this.Tabs.Insert(choiceIndex, toBeSelected);
                        }

                        this.TabItemOpen += TabStrip_TabItemOpen;

                        // false means no layout is forced here.
                        this.ResumeLayout(false);
                    }
                }

                // In the top-deck configuration an elevation tab gets the tooltip below instead of
                // this one.
                if (ParentFrame.CanViewFrame(target))
                {
                    toBeSelected.Tooltip = Strings.Text(Strings.ID.ADD_NEW_VIEWFRAME_TO_OPEN_A_NEW_VIEW_FOR_THIS_DRAWING);
                }
                if (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.BCC_TOP_DECK) && target.ViewType == ViewType.Elevation)
                {
                    if (target.ViewRouter.ModelStyle == ModelingStyle.TopDecking)
                        toBeSelected.Tooltip = Strings.Text(Strings.ID.TOP_DECK_TAB_TOOLTIP);
                    else
                        toBeSelected.Tooltip = Strings.Text(Strings.ID.TEMPLATES_DECK_TAB_TOOLTIP);
                }
            }
        }

        /// <summary>
        /// Sets the x-coordinate for the tab if there are multiple job names to allow "jumping" of the tab which indicates a job change.
        /// Also determines if this is the home tab and sets that to always be last in the collection.
        /// </summary>
        private void TabStrip_BeforeTabLayout(object sender, LayoutManagerLayoutEventArgs args)
        {

            // Tabs after the first get a gap before each job change. The first tab is only handled
            // when it is the home view.
            if (args.BlockVisibleIndex > 0)
            {
                // BlockVisibleIndex is used directly as an index into Tabs, and the previous tab
                // is the one just before it.
                int tabX = args.BlockVisibleIndex;
                int prevX = tabX - 1;

                // TabStripTabItem.Name is used for the SP number for some reason, so we need to get at the 
                // underlying ViewRouters for this job name "break" functionality
                DrawingView target, other;
                IViewRouter targetRouter, otherRouter;
                if (ExtractView(this.Tabs[tabX], out target, out targetRouter))
                {
                    if (ExtractView(this.Tabs[prevX], out other, out otherRouter))
                    {
                        bool jobChanged = !targetRouter.HasSameUnderlyingJob(otherRouter);

                        // Same job adds no extra space. A new job in the same style adds 20 pixels
                        // and a new job style adds 60. If the previous tab ends at X 300, the next
                        // starts at 320 or 360.
                        if (jobChanged)
                        {
                            const int SAME_JOB_OFFSET = 20;
                            int offsetToUse = SAME_JOB_OFFSET;
                            if (!targetRouter.HasSameJobStyle(otherRouter))
                            {
                                // We introduce this case because .NET only supports 2 levels of sorting for ID.
                                // Jobs need to be the bigger of the two groups, with JobStyles sorted within.
                                const int DIFFERENT_STYLE_OFFSET = 60;
                                offsetToUse = DIFFERENT_STYLE_OFFSET;
                            }
                            args.CurrentPosition.X += offsetToUse;
                        }
                    }
                    else if (ExtractView(this.Tabs[prevX], out HomeView home))
                    {
                        args.CurrentPosition.X = 0;
                        target.UpdateTitlebar(true);
                    }
                    else
                    {
                        target.UpdateTitlebar(true);
                    }
                }
            }
            else if (ExtractView(this.Tabs[args.BlockVisibleIndex], out HomeView homeView))
            {
                // Move HomeView to end
                int homePadding = Math.Max(this.Tabs[args.BlockVisibleIndex].DisplayRectangle.Width, 150);
                int viewPortPadding = this.Width - homePadding;
                args.CurrentPosition.X = viewPortPadding;
                this.Tabs[args.BlockVisibleIndex].CloseButtonVisible = false;
            }
        }


        /// <summary>
        /// Only moves across jobs are taken over. Moves within one job keep the default behavior
        /// and are not cancelled.
        /// </summary>
        private void TabStrip_TabMoved(object sender, TabStripTabMovedEventArgs args)
        {
            DrawingView moved, other;
            IViewRouter movedRouter, otherRouter;
            if (ExtractView(this.Tabs[args.OldIndex], out moved, out movedRouter) &&
                ExtractView(this.Tabs[args.NewIndex], out other, out otherRouter) &&
                !movedRouter.HasSameUnderlyingJob(otherRouter))
            {
                bool isSwappingForward = args.NewIndex > args.OldIndex;
                bool isSwappedTabDifferentJobStyle = !movedRouter.HasSameJobStyle(otherRouter);
                GetTabGroupForSwap(args, movedRouter, otherRouter, isSwappingForward, isSwappedTabDifferentJobStyle, 
                                   out int tabSwapIndex, out List<TabItem> tabsToSwap);

                // The default move stays in effect when no swap position or no tabs to move were
                // found.
                if (tabSwapIndex >= 0 && tabsToSwap.Count > 0)
                {
                    TabItem toRestoreSelection = this.SelectedTab;
                    // Inserting in reverse order at one index keeps the group's own order: a, b, c
                    // inserted as c, then b, then a end up as a, b, c.
                    for (int i = tabsToSwap.Count - 1; i >= 0; i--)
                    {
                        TabItem group = tabsToSwap[i];

                        // Remove and place all tab Items from the same job after next tab in relation to the moved tab.
                        this.Tabs._Remove(group);
                        this.Tabs._Insert(tabSwapIndex, group);

                        // DotNetBar does store the SelectedTab in the _KeydownTab (which is used for tab navigation using
                        // alt+tab) so we change the selection here to match what we want in case the user decides to use
                        // alt+tab to switch their selection. DotNetBar sometimes gets the last tab close enough, but it 
                        // can be wrong in this scenario with a lot of tabs, so we must reset the selection here to ensure
                        // correct behavior on alt+tab.
                        if (i == 0)
                        {
                            this.SelectedTab = toRestoreSelection;
                        }
                    }

                    this.Refresh();

                    // The default behavior of TabMoved has already been executed, but we want to reset and manipulate it, so this
                    // event must be cancelled to avoid further action.
                    args.Cancel = true;
                }
            }
        }
        /// <summary>
        /// Locates the range of tabs to swap on a TabMoved Event and returns the index where the swap will occur.
        /// </summary>
        private void GetTabGroupForSwap(TabStripTabMovedEventArgs args, IViewRouter firstViewRouter, IViewRouter secondViewRouter, bool isSwappingForward, bool isSwappingJobStyle, out int tabSwapIndex, out List<TabItem> tabsToSwap)
        {
            tabsToSwap = new List<TabItem>();
            tabSwapIndex = -1;
            bool retrievedTabIndex = false;

            // This allows us to traverse whichever direction we need to, and to 
            // establish the correct swap index cases.
            if (isSwappingForward)
            {
                IViewRouter router = firstViewRouter;
                firstViewRouter = secondViewRouter;
                secondViewRouter = router;
            }

            // The first tab matching secondViewRouter only fixes tabSwapIndex and is never
            // collected. Tabs without a view router are skipped.
            for (int i = 0; i < this.Tabs.Count; i++)
            {
                TabItem nextTab = this.Tabs[i];
                BaseView baseView;
                IViewRouter baseViewRouter;
                if (ExtractView(nextTab, out baseView, out baseViewRouter))
                {
                    // Job-style swaps move every tab of that style; otherwise every tab of that
                    // job moves.
                    if (isSwappingJobStyle)
                    {
                        if (!retrievedTabIndex && baseViewRouter.HasSameJobStyle(secondViewRouter))
                        {
                            tabSwapIndex = i;
                            retrievedTabIndex = true;
                        }
                        else if (baseViewRouter.HasSameJobStyle(firstViewRouter)) // Collect all the tabs with the same job style.
                        {
                            tabsToSwap.Add(nextTab);
                        }
                    }
                    else
                    {
                        if (!retrievedTabIndex && baseViewRouter.HasSameUnderlyingJob(secondViewRouter))
                        {
                            tabSwapIndex = i;
                            retrievedTabIndex = true;
                        }
                        else if (baseViewRouter.HasSameUnderlyingJob(firstViewRouter)) // Collect all the tabs with the same owner.
                        {
                            tabsToSwap.Add(nextTab);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Allows us a chance to monitor the outcome of the user trying to switch tabs by clicking or using alt+tab. If there is a
        /// capability issue, it will cancel the tab change event, leaving no change in selection. This check needs to happen after the
        /// initial tab sorting so we can have the most accurate data possible.
        /// </summary>
        private void LormeNixTabStrip_SelectedTabChanging(object sender, TabStripTabChangingEventArgs e)
        {
            // Make sure the event is valid on empty databases and during shutdown
            if (ParentFrame != null && Program.AppPortal != null)
            {
                // A missing tab, view or router compares as an empty ViewDetails.
                BaseView oldView = e.OldTab?.AttachedControl as BaseView;
                BaseView newView = e.NewTab?.AttachedControl as BaseView;
                ViewDetails oldDetails = oldView?.ViewRouter?.CreateViewDetails() ?? new ViewDetails();
                ViewDetails newDetails = newView?.ViewRouter?.CreateViewDetails() ?? new ViewDetails();

                ViewChangingEventArgs args = new ViewChangingEventArgs(oldDetails, newDetails);

                // When neither view nor job differs, the portal is not asked and the change
                // proceeds.
                if (args.IsDifferent || args.IsJobDifferent)
                {
                    Program.AppPortal.BeforeCurrentViewChange(args, ParentFrame.ActiveViewRouter);
                    // |= keeps a cancel already set by another handler.
                    e.Cancel |= args.Cancel;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// Setting Dock also sets TabAlignment. Bottom gives bottom tabs; every other style,
        /// including Left, Right, Fill and None, gives top tabs.
        /// </summary>
        public override DockStyle Dock
        {
            // This override set is designed to allow for complete customization of the 
            // TabStrip orientation. By default, none of these work because the DockStyle
            // setter for this control is not virtual, and because DockStyle does not
            // affect TabAlignment in any way.
            get
            {
                return base.Dock;
            }
            set
            {
                base.Dock = value;

                if (this.Dock == DockStyle.Bottom)
                {
                    base.TabAlignment = eTabStripAlignment.Bottom;
                }
                else
                {
                    base.TabAlignment = eTabStripAlignment.Top;
                }
            }
        }

        /// <summary>
        /// Custom colors apply only where TryGetCustomTabColorScheme finds a scheme. All other tabs
        /// use DotNetBar's colors.
        /// </summary>
        public override TabColors GetTabColors(TabItem tab)
        {
            TabColorScheme tabColorScheme;
            if (TryGetCustomTabColorScheme(tab, out tabColorScheme))
            {
                // if we have a valid tabColorScheme, apply the new colors
                return CreateTabColors(tabColorScheme, tab);
            }
            return base.GetTabColors(tab);
        }

        private bool TryGetCustomTabColorScheme(TabItem tab, out TabColorScheme scheme)
        {
            scheme = null;

            if (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.BCC_TOP_DECK))
            {
                if (ApplicationSettings.ApplicationSupportsTrussIntegration || ApplicationSettings.IsViewerApplication)
                {
                    IViewRouter viewRouter = null;
                    BaseView view;
                    if (ExtractView(tab, out view, out viewRouter))
                    {
                        // Any modeling style other than Standard uses the integrated scheme.
                        if (viewRouter.ModelStyle != ModelingStyle.Standard)
                        {
                            scheme = integratedDesignColorScheme;
                        }
                        else
                        {
                            scheme = legacyDesignColorScheme;
                        }
                    }
                    else
                    {
                        // Reached only for tabs with no view router. The home view gets the
                        // integrated scheme and anything else gets none.
                        if (ExtractView(tab, out HomeView homeView))
                        {
                            scheme = integratedDesignColorScheme;
                        }
                    }
                }
            }

            return scheme != null;
        }

        public void RefreshTabIcons()
        {
            // for now we really only have to worry about 'Elevation's because they 
            // are the only tab items that have icons which may need to be refreshed.
            foreach (TabItem item in this.Tabs)
            {
                Elevview elevationView = item.AttachedControl as Elevview;
                // The flag is cleared only after the icon is rebuilt. An elevation with no icon,
                // or with icons hidden, stays flagged and is retried on the next call.
                if (elevationView != null && elevationView.DoesIconNeedRefreshing)
                {
                    if (ShowMdiChildIcon && elevationView.Icon != null)
                    {
                        item.Icon = new System.Drawing.Icon(elevationView.Icon, item.IconSize);
                        elevationView.DoesIconNeedRefreshing = false;
                    }
                }
            }
        }

        /// <summary>
        /// Returns false when the tab is null or its control is not a T.
        /// </summary>
        private static bool ExtractView<T>(TabItem tab, out T view) where T : BaseView
        {
            view = null;
            if (tab != null)
            {
                view = tab.AttachedControl as T;
            }
            return view != null;
        }

        /// <summary>
        /// Returns true only when both the view and its router exist. view can be non-null while
        /// this returns false, so callers test the result, not view.
        /// </summary>
        private static bool ExtractView<T>(TabItem tab, out T view, out IViewRouter viewRouter) where T : BaseView
        {
            viewRouter = null;
            if (ExtractView(tab, out view))
            {
                viewRouter = view.ViewRouter;
            }
            return viewRouter != null;
        }

        /// <summary>
        /// Menu entry supplied by the parent frame, ordered by Group, then Index. List.Sort is not
        /// stable, so entries with equal Group and Index have no set order.
        /// </summary>
        public class TabStripCommand : IComparable<TabStripCommand>
        {
            public ButtonItem Button { get; set; }
            public int Group { get; set; }
            public int Index { get; set; }

            int IComparable<TabStripCommand>.CompareTo(TabStripCommand other)
            {
                int groupResult = Group.CompareTo(other.Group);
                if (groupResult == 0)
                {
                    return Index.CompareTo(other.Index);
                }
                else
                {
                    return groupResult;
                }
            }
        }
    }

    /// <summary>
    /// Single print-session window, created together with its form on first access to Instance.
    /// </summary>
    public class PrintSesssionApp
    {
        private static PrintSesssionApp _instance;

        internal static PrintSesssionApp Instance
        {
            get
            {
                if (null == _instance)
                {
                    _instance = new PrintSesssionApp();
                }
                return _instance;
            }
        }

        private PrintSessionForm form;
        public PrintSessionForm Form
        {
            get { return form; }
        }

        public bool IsActive
        {
            // False until the form is shown, and again once it is hidden.
            get { return form != null && form.Visible; }
        }

        private string uniqueAppID;
        private string currentlyLoadedJob;

        /// <summary>
        /// Set only by a successful LoadJob and cleared by CloseJob.
        /// </summary>
        public bool IsJobOpen
        {
            get { return !string.IsNullOrEmpty(currentlyLoadedJob); }
        }

        private PrintSesssionApp()
        {
            // The same ID goes to every OpenJob and CloseJob call made by this instance.
            uniqueAppID = System.Guid.NewGuid().ToString();

            form = new PrintSessionForm();
            string appInformation = Security.SecurityChecker.FullyQualifiedApplicationName;
            string programBuild = (new RegData.BuildInfo()).MISHD;
            form.Text = $"{appInformation} {programBuild}";
            form.Icon = ImageArchiveCustom.GetMultiSizeIcon("app.ico");
            // The handler detaches itself, so a job named on the command line loads only on the
            // first activation.
            form.Activated += PrintSesssion_Activated;
            form.FormClosed += PrintSesssion_Closed;
        }

        private void PrintSesssion_Activated(object sender, EventArgs e)
        {
            // Only handle the first activation
            form.Activated -= PrintSesssion_Activated;

            // Check to see if there was a command line arg.
            string fullyQualifiedJobName = CommandLineArgs.Instance.GetFullyQualifiedJobName();

            // No args means no update. 
            if (!string.IsNullOrWhiteSpace(fullyQualifiedJobName))
            {
                LoadJob(fullyQualifiedJobName);
            }
        }

        /// <summary>
        /// Handles the PrintSession form closing event by closing the loaded job.
        /// </summary>
        private void PrintSesssion_Closed(object sender, FormClosedEventArgs e)
        {
            CloseJob();
        }

        /// <summary>
        /// Opens a job using the Open dialog, calls the LoadJob() method.
        /// </summary>
        /// <returns>true if the user selected OK and had no errors, otherwise false</returns>
        public bool OpenJob()
        {
            // The current job is closed before the dialog opens, so cancelling the dialog leaves
            // no job open.
            if (IsJobOpen)
            {
                // Unlock the previous job
                CloseJob();
            }

            bool result = false;
            Daldaren.JobNavigation.OpenJobDialog dlg = new Daldaren.JobNavigation.OpenJobDialog(Program.Services.DBEnvironment);
            dlg.Title = Strings.Text(Strings.ID.MENU_RECENTFILES) + " - " + Strings.Text(Strings.ID.LIST_NAME_PRINTSESSION);
            dlg.Filter = Strings.Text(Strings.ID.OPENJOB_FILTER);
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                result = LoadJob(dlg.JobName);
            }

            return result;
        }

        /// <summary>
        /// Load the job into the view.
        /// </summary>
        /// <param name="jobFileName">Fully qualified job name</param>
        /// <returns>true if no errors occurred, otherwise false</returns>
        public bool LoadJob(string jobFileName)
        {
            bool opened = false;
            // A job that does not exist returns false without touching the status line.
            if (Program.Services.JobExists(jobFileName))
            {
                Form.SetPrintSessionStatusInfo($"{Strings.Text(Strings.ID.OPENING_JOB)} [{jobFileName}]");
                ProgressBarIncrementor openJobBar = new ProgressBarIncrementor(100, 10, Form);
                OpenJobOptions options = OpenJobOptions.CreateJobExportOptions();
                // A null router returns false, leaving the opening status shown and
                // currentlyLoadedJob unchanged.
                Daldaren.Interfaces.IViewRouter viewRouter = Program.Services.OpenJob(openJobBar, uniqueAppID, jobFileName, options);
                if (viewRouter != null)
                {
                    Form.SetPrintSessionStatusInfo($"{Strings.Text(Strings.ID.JOB_LOADED_SUCCESSFULLY)}: {viewRouter.FullName}");
                    opened = true;
                    // Recorded before the printing buffer is fetched, so CloseJob still releases
                    // the job if a later step throws.
                    currentlyLoadedJob = jobFileName;

                    openJobBar.Start(Strings.Text(Strings.ID.LOADING_JOB));
                    LayoutSheetPrimitiveCollection normalBuffer = viewRouter.JobPortal().GetPrintingBuffer();
                    Form.SetPrintingBuffer(normalBuffer);
                }
            }

            return opened;
        }

        public void CloseJob()
        {
            // Does nothing when no job is loaded, so a second call after closing is a no-op.
            if (!string.IsNullOrEmpty(currentlyLoadedJob))
            {
                CloseJobOptions options = CloseJobOptions.CreateJobExportOptions();
                Program.Services.CloseJob(uniqueAppID, currentlyLoadedJob, options);
                currentlyLoadedJob = null;
            }
        }
    }
}
