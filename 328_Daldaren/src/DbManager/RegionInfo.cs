namespace Daldaren.DbManager
{
    /// <summary>
    /// The sales regions the suite works in for this session: a mask of region bits that the
    /// regional settings set.
    /// </summary>
    public static class RegionInfo
    {
        /// <summary>
        /// All regions until the regional settings narrow it.
        /// </summary>
        public static long RegionsMask { get; set; } = long.MaxValue;
    }
}
