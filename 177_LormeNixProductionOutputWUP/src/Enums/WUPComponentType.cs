/*
 * Component categories; TopPlate, being first, is the zero default value.
 */
namespace LormeNix.Production.Output.WUP.Enums
{
    public enum WUPComponentType
    {
        TopPlate,
        BottomPlate,
        Vertical,
        Horizontal,
        Angle,
        Sheathing,
        FloorDecking,
        FloorDiagonal
    }
}
