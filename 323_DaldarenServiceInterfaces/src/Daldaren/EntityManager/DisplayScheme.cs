using LormeNix.DisplayProperties;

namespace Daldaren.EntityManager
{
    /// <summary>
    /// A scheme shown for editing: the display properties it holds (part 210 tells its own kind's
    /// schemes by them).
    /// </summary>
    public class DisplayScheme
    {
        public DisplayScheme(IDisplayProperties schemeDisplayProperties)
        {
            SchemeDisplayProperties = schemeDisplayProperties;
        }

        public IDisplayProperties SchemeDisplayProperties { get; }
    }
}
