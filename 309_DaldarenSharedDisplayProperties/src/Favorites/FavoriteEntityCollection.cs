using System.Collections.Generic;
using LormeNix.DisplayProperties;
using LormeNix.DisplayProperties.Interfaces;

namespace Daldaren.Shared.DisplayProperties.Favorites
{
    /// <summary>
    /// The properties of the entities a grid shows, narrowed to the favourite ones (part 020's
    /// modeless property grid): each entity whose kind has a favourite filter (found by its
    /// favourite lookup name, else its display type name) is wrapped with that filter on; the
    /// others are left out.
    /// </summary>
    public class FavoriteEntityCollection
    {
        public FavoriteEntityCollection(PropertyGridListContainer container, FavoriteFilterCollection favoriteFilters)
        {
            DisplaySetting = container;
            if (container == null || favoriteFilters == null)
                return;
            foreach (IDisplayProperties properties in container.CompositeProperties)
            {
                FavoritePropertyFilter filter = FindFilter(properties, favoriteFilters);
                if (filter == null)
                    continue;
                MergedDisplayPropertiesContainer wrapper = new MergedDisplayPropertiesContainer();
                wrapper.CompositeProperties.Add(properties);
                wrapper.Filters.Add(filter);
                WrapperCollection.Add(wrapper);
            }
        }

        /// <summary>
        /// The grid's container of the entities' properties.
        /// </summary>
        public IDisplayProperties DisplaySetting { get; }

        /// <summary>
        /// The favourite-filtered properties of each entity that has a favourite filter, in the
        /// container's order.
        /// </summary>
        public List<MergedDisplayPropertiesContainer> WrapperCollection { get; } = new List<MergedDisplayPropertiesContainer>();

        private static FavoritePropertyFilter FindFilter(IDisplayProperties properties, FavoriteFilterCollection favoriteFilters)
        {
            FavoritePropertyFilter filter;
            IFavoritable favoritable = properties as IFavoritable;
            if (favoritable != null && favoritable.FavoriteLookup != null && favoriteFilters.TryGetValue(favoritable.FavoriteLookup, out filter))
                return filter;
            string typeName = properties.GetType().Name;
            return favoriteFilters.TryGetValue(typeName, out filter) ? filter : null;
        }
    }
}
