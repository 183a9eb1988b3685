/*
 * Prism region adapter that shows a region's active views as children of a StackPanel, appending
 * each activated view and removing each deactivated one.
 */
using System.Collections.Specialized;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using Prism.Regions;
using System.Windows;
using System;

namespace LormeNix.Foundation.UI.Regions
{
    public sealed class StackPanelRegionAdapter : RegionAdapterBase<StackPanel>
    {
        public StackPanelRegionAdapter(IRegionBehaviorFactory regionBehaviorFactory) : base(regionBehaviorFactory)
        {
        }

        protected override void Adapt(IRegion region, StackPanel regionTarget)
        {
            if (regionTarget == null)
            {
                throw new ArgumentNullException("regionTarget");
            }

            // Only ActiveViews is watched, so a view that is added but never activated never
            // appears in the panel.
            region.ActiveViews.CollectionChanged += (sender, e) => OnActiveViewsCollectionChanged(regionTarget, e);
        }

        private static void OnActiveViewsCollectionChanged(StackPanel regionTarget, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                // Each added item must be a UIElement, or the cast in the foreach throws; Replace,
                // Move and Reset changes are ignored.
                foreach (UIElement element in e.NewItems)
                {
                    regionTarget.Children.Add(element);
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (UIElement element in e.OldItems)
                {
                    regionTarget.Children.Remove(element);
                }
            }
        }

        /// <summary>
        /// In a single-active region, activating a view deactivates the previous one, so the panel
        /// normally holds at most one view.
        /// </summary>
        protected override IRegion CreateRegion()
        {
            return new SingleActiveRegion();
        }
    }
}
