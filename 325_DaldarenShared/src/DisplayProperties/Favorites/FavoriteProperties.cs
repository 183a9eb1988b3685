using System.Collections.Generic;
using System.ComponentModel;
using LormeNix.DisplayProperties;
using LormeNix.DisplayProperties.Filters;

namespace Daldaren.Shared.DisplayProperties.Favorites
{
    /// <summary>
    /// A set of favourite properties: a filter for each kind of display properties, by its lookup
    /// name.
    /// </summary>
    public class FavoriteProperties : PropertiesBase
    {
        /// <summary>The name the favourite is listed under (part 062's property schemes).</summary>
        public string Name { get; set; }

        public FavoriteFilterCollection FavoriteFilterDictionary { get; } = new FavoriteFilterCollection();

        public override void InitializeDefaultValues()
        {
        }
    }

    /// <summary>
    /// The program setting that holds the user's favourite properties.
    /// </summary>
    public class FavoriteSettingContainer : PropertiesBase
    {
        /// <summary>The entities' favourites, one FavoriteProperties each.</summary>
        public FavoritePropertiesList EntityFavorites { get; } = new FavoritePropertiesList();

        public override void InitializeDefaultValues()
        {
        }
    }

    public class FavoritePropertiesList : PropertiesBase
    {
        /// <summary>
        /// The favourite set the quick (radial) properties editor shows: its filters narrow the
        /// selection's properties to the favourite ones (none: all are shown).
        /// </summary>
        public FavoriteProperties QuickProperties { get; set; }

        public override void InitializeDefaultValues()
        {
        }
    }

    /// <summary>
    /// The favourite filters by lookup name (the display properties' type name or favourite lookup).
    /// </summary>
    public class FavoriteFilterCollection : Dictionary<string, FavoritePropertyFilter>
    {
        public FavoritePropertyFilter GetValue(string key)
        {
            return this[key];
        }
    }

    /// <summary>
    /// Shows only the favourite properties, by name.
    /// </summary>
    public class FavoritePropertyFilter : IDisplayPropertyModifier
    {
        public ICollection<string> PropertyNames { get; } = new HashSet<string>();

        public bool IsBrowsable(PropertyDescriptor pd, DisplayPropertiesBase props)
        {
            return PropertyNames.Contains(pd.Name);
        }

        public bool IsExpanded(string categoryName)
        {
            return true;
        }
    }
}
