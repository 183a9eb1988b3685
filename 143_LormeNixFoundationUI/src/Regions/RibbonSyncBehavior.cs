/*
 * Keeps a Prism region and a ribbon in two-way sync: region views become tabs or contextual tab
 * groups on the ribbon, and ribbon tab selection or group activation is mirrored into the region's
 * active views. OnAttach first merges both sides through SynchronizeItems, then subscribes to
 * ribbon and region events. The _isUpdatingActiveViews flag is raised while a ribbon event is
 * changing the region, so the ActiveViews handler does not push the same change back to the
 * ribbon. OnAttach relies on HostControl having been set to a Ribbon.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using ActiproSoftware.Windows;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using Prism.Regions;
using Prism.Regions.Behaviors;

namespace LormeNix.Foundation.UI.Regions
{
    public sealed class RibbonSyncBehavior : RegionBehavior, IHostAwareRegionBehavior
    {
        private Ribbon _hostControl;
        private bool _isUpdatingActiveViews = false;

        public const string BehaviorKey = "RibbonSync";

        public System.Windows.DependencyObject HostControl
        {
            get
            {
                return _hostControl;
            }

            set
            {
                // The as cast stores null for a host that is not a Ribbon instead of throwing.
                _hostControl = value as Ribbon;
            }
        }

        protected override void OnAttach()
        {
            // Merging runs before the handlers are attached, so the Region.Add and Activate calls
            // it makes are not echoed back to the ribbon.
            this.SynchronizeItems();

            _hostControl.SelectedTabChanged += this.SelectedTabChanged;
            this.Region.ActiveViews.CollectionChanged += this.ActiveViews_CollectionChanged;
            this.Region.Views.CollectionChanged += this.Views_CollectionChanged;
        }

        private void SynchronizeItems()
        {
            // Snapshots the ribbon's own tabs and groups before region views are added to it, so
            // only items defined on the ribbon itself are fed into the region afterwards.
            var existingItems = this._hostControl.Tabs.ToList();
            var existingContextualTabGroups = this._hostControl.ContextualTabGroups.ToList();
            foreach (var view in this.Region.Views)
            {
                var tab = view as Tab;
                var contextualTabGroup = view as ContextualTabGroup;
                if (tab != null)
                {
                    this._hostControl.Tabs.Add(tab);
                }
                else if (contextualTabGroup != null)
                {
                    this._hostControl.ContextualTabGroups.Add(contextualTabGroup);
                    contextualTabGroup.IsActiveChanged += this.ContextualTabGroup_IsActiveChanged;
                }
                else
                {
                    // A region view that is neither a Tab nor a ContextualTabGroup aborts
                    // attachment.
                    throw new InvalidOperationException(string.Format("View {0} is not supported in a ribbon region.", view));
                }
            }

            existingItems.ForEach(tab => this.Region.Add(tab));

            foreach (var containtualTabGroup in existingContextualTabGroups)
            {
                // Groups from both sides get the IsActiveChanged handler, so their activation
                // reaches the region.
                containtualTabGroup.IsActiveChanged += this.ContextualTabGroup_IsActiveChanged;
                this.Region.Add(containtualTabGroup);
            }

            // The ribbon's current selection becomes the region's active view.
            if (this._hostControl.SelectedTab != null)
            {
                this.Region.Activate(this._hostControl.SelectedTab);
            }
        }

        /// <summary>
        /// Turns a ribbon tab switch into a Deactivate of the old tab and an Activate of the new
        /// one, each only when that tab is a region view not already in the target state.
        /// </summary>
        private void SelectedTabChanged(object sender, TabPropertyChangedRoutedEventArgs e)
        {
            try
            {
                this._isUpdatingActiveViews = true;

                if (this.Region.Views.Contains(e.OldValue) && this.Region.ActiveViews.Contains(e.OldValue))
                {
                    this.Region.Deactivate(e.OldValue);
                }

                if (this.Region.Views.Contains(e.NewValue) && !this.Region.ActiveViews.Contains(e.NewValue))
                {
                    this.Region.Activate(e.NewValue);
                }
            }
            finally
            {
                // Cleared in finally so an exception from the region cannot leave the ActiveViews
                // handler switched off.
                this._isUpdatingActiveViews = false;
            }
        }

        /// <summary>
        /// Pushes region activation changes to the ribbon, looking only at the first item of each
        /// change. Example: activating tab B while A is selected and active first deactivates A,
        /// which re-enters this handler as a Remove and clears SelectedTab, then SelectedTab is set
        /// to B.
        /// </summary>
        private void ActiveViews_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (this._isUpdatingActiveViews)
            {
                return;
            }

            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                var contextualTabGroup = e.NewItems[0] as ContextualTabGroup;
                if (contextualTabGroup != null)
                {
                    contextualTabGroup.IsActive = true;
                    return;
                }
                else
                {
                    var tab = e.NewItems[0] as Tab;
                    if (tab != null)
                    {
                        if (this._hostControl.SelectedTab != null && this._hostControl.SelectedTab != tab && this.Region.ActiveViews.Contains(this._hostControl.SelectedTab))
                        {
                            this.Region.Deactivate(this._hostControl.SelectedTab);
                        }

                        this._hostControl.SelectedTab = tab;
                        return;
                    }
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                var contextualTabGroup = e.OldItems[0] as ContextualTabGroup;
                if (contextualTabGroup != null)
                {
                    contextualTabGroup.IsActive = false;
                    return;
                }
                else if (e.OldItems[0] is Tab && e.OldItems.Contains(this._hostControl.SelectedTab))
                {
                    this._hostControl.SelectedTab = null;
                    return;
                }
            }
        }

        /// <summary>
        /// Mirrors region view additions and removals onto the ribbon; tabs flagged IsContextualTab
        /// are not added to the ribbon's Tabs here.
        /// </summary>
        private void Views_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (var it in e.NewItems)
                {
                    var newTab = it as Tab;
                    var contextualTabGroup = it as ContextualTabGroup;
                    if (newTab != null && !newTab.IsContextualTab)
                    {
                        this._hostControl.Tabs.Add(newTab);
                    }
                    else if (contextualTabGroup != null)
                    {
                        contextualTabGroup.IsActiveChanged += this.ContextualTabGroup_IsActiveChanged;
                        this._hostControl.ContextualTabGroups.Add(contextualTabGroup);
                    }
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (var it in e.OldItems)
                {
                    if (it is Tab)
                    {
                        this._hostControl.Tabs.Remove((Tab)it);
                    }
                    else if (it is ContextualTabGroup)
                    {
                        var contextualTabGroup = (ContextualTabGroup)it;
                        // Unsubscribing keeps later activation changes of a removed group out of
                        // the region.
                        contextualTabGroup.IsActiveChanged -= this.ContextualTabGroup_IsActiveChanged;
                        this._hostControl.ContextualTabGroups.Remove(contextualTabGroup);
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors a contextual group's IsActive into the region; the flag stops the resulting
        /// ActiveViews change from setting IsActive again.
        /// </summary>
        private void ContextualTabGroup_IsActiveChanged(object sender, BooleanPropertyChangedRoutedEventArgs e)
        {
            try
            {
                this._isUpdatingActiveViews = true;

                if (e.NewValue)
                {
                    this.Region.Activate(sender);
                }
                else
                {
                    this.Region.Deactivate(sender);
                }
            }
            finally
            {
                this._isUpdatingActiveViews = false;
            }
        }
    }
}
