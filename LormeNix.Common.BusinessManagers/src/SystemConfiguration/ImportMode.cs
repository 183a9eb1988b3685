namespace LormeNix.Common.BusinessManagers.SystemConfiguration
{
    /// <summary>
    /// How imported data meets the data already in the target database. Unknown is the value of a
    /// transfer whose mode was not chosen yet.
    /// </summary>
    public enum ImportMode
    {
        Unknown,
        Append,
        Overwrite,
        Replace,
        PopulateEmpty,
        Full
    }
}
