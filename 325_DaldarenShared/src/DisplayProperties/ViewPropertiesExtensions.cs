using Daldaren.Interfaces;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// What part 020's drawing views read of the view settings about a view and an entity.
    /// </summary>
    public static class ViewPropertiesExtensions
    {
        /// <summary>
        /// When the hovered entity's pop-ups are shown in the view: as the settings say, and never
        /// for an entity with none (or for no entity).
        /// </summary>
        public static HoverOverDisplays GetHoverOverDisplay(this LormeNix.DisplayProperties.ViewProperties properties, ViewType viewType, EntityInfo info)
        {
            if (properties == null || info == null || info.IsEmpty || !info.HasPopUps || viewType == ViewType.None)
                return HoverOverDisplays.Off;
            return properties.HoverOverDisplay;
        }
    }
}
