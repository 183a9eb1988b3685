/*
 * Extends the single-value sub-filter with lists of Values and Options and a multi-selection flag.
 */
using System.Collections.Generic;

namespace LormeNix.TransferCenter.SharedTypes.MetaData
{
    public interface IMultiValueSubFilter : ISingleValueSubFilter, IGridSubFilter, System.ICloneable
    {
        bool AllowsMultiSelection { get; }
        IEnumerable<string> Values { get; }
        IEnumerable<string> Options { get; }
    }
}
