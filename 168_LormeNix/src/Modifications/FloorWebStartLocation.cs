/*
 * Lists where floor webbing can start: top, bottom or bearing, numbered 0 to 2.
 */
using System;

namespace LormeNix.Modifications
{
    [Serializable]
    public enum FloorWebStartLocation
    {
        Top,
        Bottom,
        Bearing
    }
}
