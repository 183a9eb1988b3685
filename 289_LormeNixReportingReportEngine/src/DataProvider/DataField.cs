namespace LormeNix.Reporting.ReportEngine.DataProvider
{
    /// <summary>
    /// A field of a data provider's data set. Part 329's lent-in data set names it in a using alias
    /// and calls no member of it.
    /// </summary>
    public class DataField
    {
    }
}
