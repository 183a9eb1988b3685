/*
 * Settable implementation of IFramingBundleRow; RowMembers starts empty, and callers set IsEmpty
 * themselves, since it is not derived from the list.
 */
using System.Collections.Generic;

namespace LormeNix.Integration.FramingModel.Implementation
{
    public class FramingBundleRow:IFramingBundleRow
    {
        public bool IsEmpty { get; set; }
        public int RowNumber { get; set; }
        public List<IFramingBundleRowMember> RowMembers { get; set; } = new List<IFramingBundleRowMember>();

    }
}
