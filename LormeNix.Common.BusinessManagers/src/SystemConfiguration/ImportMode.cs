namespace LormeNix.Common.BusinessManagers.SystemConfiguration
{
    /// <summary>
    /// How imported data meets the data already in the system. NotSet is the value of an import
    /// whose mode was not chosen; the reporting data transfer managers (part 129) let an
    /// Overwrite import replace a matching parent.
    /// </summary>
    public enum ImportMode
    {
        NotSet,
        Append,
        Overwrite,
        Replace,
        PopulateEmpty,
        Full,
        Update
    }
}
