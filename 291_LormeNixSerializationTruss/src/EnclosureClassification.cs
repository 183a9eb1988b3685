/*
 * Enclosure classes, numbered implicitly from Enclosed at 0 to PartiallyOpen at 3.
 */
namespace LormeNix.Serialization.Truss
{
    public enum EnclosureClassification
    {
        Enclosed,
        PartiallyEnclosed,
        Open,
        PartiallyOpen
    }
}
