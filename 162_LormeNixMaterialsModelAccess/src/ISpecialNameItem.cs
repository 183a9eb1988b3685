/*
 * Exposes an item's SpecialNameComparer sort data, plus read-only name, size, grade, depth and
 * width cells and a species string.
 */
using LormeNix.Materials.Common;

using System;

namespace LormeNix.Materials.ModelAccess
{
    public interface ISpecialNameItem
    {
        SpecialNameComparer.SortData SortData { get; }

        NameCell Name { get; }
        String Species { get; }
        SizeCell Size { get; }
        GradeCell Grade { get; }
        RealCell Depth { get; }
        RealCell Width { get; }
    }
}
