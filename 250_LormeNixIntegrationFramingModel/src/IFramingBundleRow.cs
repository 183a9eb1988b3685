/*
 * Read-only contract for a numbered bundle row: its members and an IsEmpty flag.
 */
using System.Collections.Generic;

namespace LormeNix.Integration.FramingModel
{
    public interface IFramingBundleRow
    {
        bool IsEmpty { get; }
        int RowNumber { get; }
        List<IFramingBundleRowMember> RowMembers { get; }
    }
}
