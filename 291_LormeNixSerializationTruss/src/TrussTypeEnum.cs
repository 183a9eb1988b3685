namespace LormeNix.Serialization.Truss
{
    /// <summary>
    /// Note - Some legacy optimization file store TT_PIGGYBACK value as 16 instead of the correct 18,
    /// so 16 shall not be used for any new truss type anymore. Added the enum tag to draw attention.
    /// </summary>
    public enum TrussTypeEnum
    {
        /// <summary>
        /// Implicit numbering 0 to 21; TT_PIGGYBACK is 18.
        /// </summary>
        TT_COMMON = 0,
        TT_REGULAR_GABLE,
        TT_STRUCTGABLE,
        TT_VALLEY,
        TT_LOUVERED_GABLE,
        TT_JACK_RAFTER,
        TT_ROOF_RAFTER,
        TT_CEILING_RAFTER,
        TT_OPEN_JACK,
        TT_CLOSED_JACK,
        TT_TRUNC_OPEN_JACK,
        TT_TRUNC_CLOSED_JACK,
        TT_OPEN_CORNER_JACK,
        TT_CLOSED_CORNER_JACK,
        TT_PARTIAL_JACK,
        TT_TRUNC_PARTIAL_JACK,
        TT_PARTIAL_CORNER_JACK,
        TT_DANISH_HIP,
        TT_PIGGYBACK,
        TT_EMPTY,
        TT_WALLPANEL,
        TT_POST,
        /// <summary>
        /// Attic types restart at 0, so they overlap TT_COMMON onward and a stored value alone does
        /// not say which list it belongs to.
        /// </summary>
        TT_ATTIC_NORMAL_WOOD = 0,
        TT_ATTIC_NORMAL_CONCRETE,
        TT_ATTIC_TOPHAT_NORMAL_WOOD,
        TT_ATTIC_TOPHAT_NORMAL_CONCRETE,
        TT_ATTIC_SPLIT_WOOD,
        TT_ATTIC_SPLIT_CONCRETE,
        TT_ATTIC_TOPHAT_SPLIT_WOOD,
        TT_ATTIC_TOPHAT_SPLIT_CONCRETE,
        TT_ATTIC_SPARE8,
        TT_ATTIC_SPARE9,
        TT_ATTIC_SPARE10,
        TT_ATTIC_SPARE11,
        TT_ATTIC_SPARE12,
        TT_ATTIC_SPARE13,
        TT_ATTIC_SPARE14,
        TT_ATTIC_SPARE15,
        TT_ATTIC_SPARE16,
        TT_ATTIC_SPARE17,
        /// <summary>
        /// Follows TT_ATTIC_SPARE17, so its value is 18, the same as TT_PIGGYBACK, not a count of
        /// all members.
        /// </summary>
        NUM_TRUSS_TYPES
    }
}
