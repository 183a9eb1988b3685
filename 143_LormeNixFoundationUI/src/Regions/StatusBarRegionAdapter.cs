/*
 * Prism region adapter that places region views into a StatusBar's Items and refuses a StatusBar
 * that already uses ItemsSource.
 */
using System;
using System.Linq;
using System.Windows.Controls.Primitives;
using Prism.Regions;

namespace LormeNix.Foundation.UI.Regions
{
    public sealed class StatusBarRegionAdapter : RegionAdapterBase<StatusBar>
    {
        public StatusBarRegionAdapter(IRegionBehaviorFactory regionBehaviorFactory) : base(regionBehaviorFactory)
        {
        }

        protected override void Adapt(IRegion region, StatusBar regionTarget)
        {
            // WPF does not allow Items to be changed while ItemsSource is set, so such a target is
            // rejected up front.
            if (regionTarget.ItemsSource != null)
            {
                throw new InvalidOperationException("StatusBar already has content");
            }

            // On any Views change only the first view is considered; it is added once, and nothing
            // is ever removed from Items.
            region.Views.CollectionChanged += (a, b) =>
            {
                var activeView = region.Views.FirstOrDefault();
                if (activeView != null && !regionTarget.Items.Contains(activeView))
                {
                    regionTarget.Items.Add(activeView);
                }
            };
        }

        protected override IRegion CreateRegion()
        {
            return new Prism.Regions.SingleActiveRegion();
        }
    }
}
