/*
 * Bit flags for a persisted property: System 1, User 2, ReadOnly 4, Hidden 8.
 */
using System;

namespace LormeNix.Serialization.Truss
{
    [Flags]
    public enum PersistedPropertiesFlags
    {
        None = 0,
        System = 1,
        User = 2,
        ReadOnly = 4,
        Hidden = 8,
    }
}
