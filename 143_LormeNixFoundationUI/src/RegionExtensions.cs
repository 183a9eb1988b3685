/*
 * Yields a region's view models by taking the DataContext of each view that is a FrameworkElement;
 * other views are skipped and a null DataContext comes through as null.
 */
namespace LormeNix.Foundation.UI
{
    using Prism.Regions;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;

    public static class RegionExtensions
    {
        #region Methods

        public static IEnumerable<object> GetViewModels(this IRegion region)
        {
            if (region == null) throw new ArgumentNullException("region");
            return GetViewModels(region.Views);
        }

        public static IEnumerable<object> GetActiveViewModels(this IRegion region)
        {
            if (region == null) throw new ArgumentNullException("region");
            return GetViewModels(region.ActiveViews);
        }

        #endregion Methods

        #region Helpers

        private static IEnumerable<object> GetViewModels(IViewsCollection views)
        {
            // The query is deferred, so it reads the region's views when enumerated, not when the
            // method is called.
            return views.OfType<FrameworkElement>().Select(e => e.DataContext);
        }

        #endregion Helpers
    }
}
