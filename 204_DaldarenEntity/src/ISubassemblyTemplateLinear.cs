/*
 * A linear extent contract: lowest y, leftmost and rightmost x, end segments and the bottom line
 * equation.
 */
using Daldaren.Geometry;


namespace Daldaren.Entity
{
    public interface ISubassemblyTemplateLinear
    {
        float LowestY { get; }
        float LeftMostX();
        float RightMostX();
        LineSeg LeftSegment { get; }
        LineSeg RightSegment { get; }
        LineEq GetBottomLineEquation();

    }
}
