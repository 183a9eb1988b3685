using System;

namespace Daldaren.Member
{
    /// <summary>
    /// What has been taken out of a member, as flags (a member can carry several): a notch cut
    /// into it. Written from its callers (part 204's wall, which does not count a notched member
    /// above an opening as carrying the header).
    /// </summary>
    [Flags]
    public enum MemberReductionType
    {
        None = 0,
        HasNotch = 1
    }
}
