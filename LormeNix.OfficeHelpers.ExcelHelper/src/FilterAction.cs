namespace LormeNix.OfficeHelpers.ExcelHelper
{
    /// <summary>
    /// Whether a name filter keeps only the names it lists or keeps all but them.
    /// </summary>
    public enum FilterAction
    {
        Accept,
        Exclude,
    }
}
