/*
 * Drawing states, numbered from PLAIN at 0 up to FILLED_HILITE at 4.
 */
namespace LormeNix.Serialization.Truss
{
    public enum DrawingStyle
    {
        PLAIN = 0,
        HILITED,
        DRAGGING,
        FINISH_DRAGGING,
        FILLED_HILITE
    }
}
