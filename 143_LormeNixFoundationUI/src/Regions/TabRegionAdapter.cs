/*
 * Prism region adapter that fills a ribbon Tab with region views, each of which must be a Group;
 * the region is all-active, so every registered view is shown.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;

using ActiproSoftware.Windows;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using ActiproSoftware.Windows.Data;
using Prism.Regions;

namespace LormeNix.Foundation.UI.Regions
{
    public sealed class TabRegionAdapter : RegionAdapterBase<Tab>
    {
        public TabRegionAdapter(IRegionBehaviorFactory regionBehaviorFactory) : base(regionBehaviorFactory)
        {
        }

        protected override void Adapt(IRegion region, Tab regionTarget)
        {
            if (regionTarget == null)
            {
                throw new ArgumentNullException("regionTarget");
            }

            // Follows Views rather than ActiveViews, so a view appears as soon as it is added,
            // whatever its activation state.
            region.Views.CollectionChanged += (sender, e) => OnViewsCollectionChanged(regionTarget, e);
        }

        private static void OnViewsCollectionChanged(Tab regionTarget, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                // Cast<Group> throws an InvalidCastException during enumeration if any added view
                // is not a Group.
                regionTarget.Items.AddRange(e.NewItems.Cast<Group>());
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                // Replace, Move and Reset changes are ignored and leave Items as they were.
                foreach (Group group in e.OldItems)
                {
                    regionTarget.Items.Remove(group);
                }
            }
        }

        protected override IRegion CreateRegion()
        {
            return new AllActiveRegion();
        }
    }
}
