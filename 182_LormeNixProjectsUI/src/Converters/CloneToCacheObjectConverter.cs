using System;
using System.Globalization;
using System.Windows.Data;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Projects.UI.Converters
{
    /// <summary>
    /// Converts a cloned object to the object held in the cache with the same Id.
    /// This is useful if you need to match the cached object with the cloned object in controls like the structure/OT TreeView.
    /// </summary>
    public class CloneToCacheObjectConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only BaseEntity values are swapped for the cached instance; anything else passes
            // through unchanged.
            var bo = value as BaseEntity;
            if (bo != null)
            {
                //Get a cache for the business object and get the copy of it whose ID matches.
                var cache = EntityCacheFactory.Instance.GetCache(bo.GetType());
                // Returns whatever the cache holds for the Id, which can differ from the input
                // reference.
                return cache.GetValue(bo.Id);
            }

            //Default to the given value
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
