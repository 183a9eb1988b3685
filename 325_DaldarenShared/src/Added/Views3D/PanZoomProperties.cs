// The fast pan and zoom settings of the drawing views: the key held to draw at full detail and the
// detail of the fast picture (written from part 020's callers; no part declares them).
namespace Daldaren.Shared.DisplayProperties.PanZoomProperties
{
    /// <summary>
    /// The modifier keys (alone or together) held while panning or zooming.
    /// </summary>
    public enum PanZoomHotkey
    {
        NONE,
        ALT,
        CONTROL,
        CONTROL_ALT,
        SHIFT,
        SHIFT_ALT,
        SHIFT_CONTROL,
        SHIFT_CONTROL_ALT
    }

    /// <summary>
    /// How many pixels the fast pan and zoom picture has, from the coarsest.
    /// </summary>
    public enum PanZoomDetailLevel
    {
        Low,
        Medium,
        High,
        UltraHigh
    }
}
