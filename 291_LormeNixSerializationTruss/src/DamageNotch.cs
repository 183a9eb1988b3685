/*
 * Describes a notch by location and center point, plus optional width, depth, thickness and
 * distance; the constructor lets those float measures stay null.
 */
namespace LormeNix.Serialization.Truss;

public sealed class DamageNotch
{
    /// <summary>
    /// Unlike the other properties this enum is not nullable, so the parameterless constructor
    /// leaves it at the enum's default value of zero.
    /// </summary>
    public DAMAGE_LOCATION DamageNotchLocation { get; set; }
    public Point2D? NotchCenter { get; set; }
    public float? NotchWidth { get; set; }
    public float? NotchDepth { get; set; }
    public float? NotchThickness { get; set; }
    public float? DistanceToCenterOfNotch { get; set; }
    public DamageNotch() { }
    public DamageNotch(DAMAGE_LOCATION damageNotchLocation, Point2D notchCenter, float? notchWidth
        , float? notchDepth, float? notchThickness, float? distanceToCenterOfNotch)
    {
        DamageNotchLocation = damageNotchLocation;
        NotchCenter = notchCenter;
        NotchWidth = notchWidth;
        NotchDepth = notchDepth;
        NotchThickness = notchThickness;
        DistanceToCenterOfNotch = distanceToCenterOfNotch;
    }
}
