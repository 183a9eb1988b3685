/*
 * Dimension input kinds: DimNormal is 0, DimAll 1 and DimTemp 2.
 */
namespace LormeNix.Serialization.Truss
{
    public enum InputType
    {
        DimNormal,
        DimAll,
        DimTemp
    }
}
