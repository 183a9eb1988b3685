/*
 * Ten supporting entity kinds take implicit values 0 to 9, with DoublePlate at zero and Auto at 7
 * rather than last.
 */
namespace LormeNix.Serialization.Truss
{
    public enum SupportingEntityType
    {
        DoublePlate,
        ConcreteWall,
        Ledger,
        ToeNail,
        Hanger,
        Header,
        HangerAndWall,
        Auto,
        Plane,
        Earthed
    }
}
