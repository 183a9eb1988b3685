/*
 * Declares an enumerable set of MLine end cuts, split into start and end cuts, indexable by
 * LineLocn or integer position.
 */
using System.Collections.Generic;
using LormeNix.FabricatedItems;

namespace LormeNix.Pieces
{
    public interface IEndCutCollection : IEnumerable<MLine>
    {
        IEnumerable<MLine> StartCuts();
        IEnumerable<MLine> EndCuts();
        MLine this[LineLocn locn] { get; set; }
        MLine this[int index] { get; set; }
        int Count { get; }
    }
}
