/*
 * A piece that gives a truss line's roof line type and length.
 */
using LormeNix.FabricatedItems;

namespace LormeNix.Integration.FramingModel
{
    public interface ITrussLine : IPiece
    {
        RoofLineType LineType { get; }
        float Length { get; }
    }
}
