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
        MultiInstance = 2
    }
}
