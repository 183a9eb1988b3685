/*
 * Describes a hole by its diameter, its center point and a distance value. The full constructor
 * takes non-nullable floats, while the parameterless one leaves every property null.
 */
namespace LormeNix.Serialization.Truss;

public sealed class DamageHole
{
    public float? DistanceToCenterLineHole { get; set; }
    public float? HoleDiameter { get; set; }
    public Point2D? HoleCenter { get; set; }
    public DamageHole() { }
    public DamageHole(float distanceToCenterLineHole, float holeDiameter, Point2D holeCenter)
    {
        DistanceToCenterLineHole = distanceToCenterLineHole;
        HoleDiameter = holeDiameter;
        HoleCenter = holeCenter;
    }
}
