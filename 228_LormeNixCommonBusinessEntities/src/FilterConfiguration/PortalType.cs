using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Common.BusinessEntities.FilterConfiguration
{
    [PersistentlySerializable]
    public enum PortalType
    {
        /// <summary>
        /// Persistently serialized with explicit values; keep them fixed.
        /// </summary>
        None = 0,
        SingleInstance = 1,
        MultiInstance = 2,
        // The portals a query runs on in the management metadata API (part 153); appended.
        Management = 3,
        Mobile = 4
    }
}
