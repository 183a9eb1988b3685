// A view told of changed display properties (written from part 020's drawing view; no part declares them).
namespace Daldaren.ServiceInterfaces
{
    public interface IViewPropertiesUpdate
    {
        /// <summary>
        /// True for display properties the view shows.
        /// </summary>
        bool IsMyDisplayProperties(LormeNix.DisplayProperties.IDisplayProperties properties);

        /// <summary>
        /// The display properties changed: the view shows them.
        /// </summary>
        void DisplayPropertiesUpdated(LormeNix.DisplayProperties.IDisplayProperties updatedProperties);
    }
}
