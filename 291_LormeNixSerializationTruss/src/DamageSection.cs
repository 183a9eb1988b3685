/*
 * Marks a damaged section by an end point and by whether the entire piece is affected; both stay
 * null with the parameterless constructor.
 */
namespace LormeNix.Serialization.Truss;

public sealed class DamageSection
{
    public bool? EntirePiece { get; set; }
    public Point2D? DamageEndPoint { get; set; }
    public DamageSection() { }
    public DamageSection(bool entirePiece, Point2D damageEndPoint)
    {
        EntirePiece = entirePiece;
        DamageEndPoint = damageEndPoint;
    }
}
