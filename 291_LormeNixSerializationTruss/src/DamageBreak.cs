/*
 * Records a break as an optional length and point; the parameterless constructor leaves both null.
 */
namespace LormeNix.Serialization.Truss;

public sealed class DamageBreak
{
    public float? DamageLength { get; set; }
    public Point2D? DamagePoint { get; set; }
    public DamageBreak() { }
    public DamageBreak(float damageLength, Point2D damagePoint)
    {
        DamageLength = damageLength;
        DamagePoint = damagePoint;
    }
}
