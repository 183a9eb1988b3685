namespace LormeNix.Serialization.Truss
{
    public enum QuickLoadApplyEnum
    {
        /// <summary>
        /// Legacy negatives are kept so older saved values still read back to a named member.
        /// </summary>
        ADD_ONLY_IF_MEMBER_CONTAINS_A_VARIABLE_LOAD_LEGACY = -4, // Old value. Do not change.
        ADD_ONLY_IF_MEMBER_HAS_LOAD_LEGACY = -3, // Old value. Do not change.
        ADD_TO_ALL_LEGACY = -2,  // Old value. Do not change.
        /// <summary>
        /// New values start at 111 to stay clear of the legacy range; ADD_TO_ALL is 112, not the
        /// lowest.
        /// </summary>
        ADD_TO_ALL = 112,
        ADD_ONLY_IF_EXIST = 111, // Old value. Do not change.
        ADD_ONLY_IF_MEMBER_HAS_LOAD = 113,
        ADD_ONLY_IF_MEMBER_CONTAINS_A_VARIABLE_LOAD = 114
    }
}
