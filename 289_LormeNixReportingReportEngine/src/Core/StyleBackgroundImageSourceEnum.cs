namespace LormeNix.Reporting.ReportEngine.Core
{
    public enum StyleBackgroundImageSourceEnum
    {
        /// <summary>
        /// The members mirror ImageSourceEnum in the same order, with Inherited added at the end.
        /// </summary>
        External,
        Embedded,
        Database,
        Shared,
        None,
        Inherited,
        Connection,
        NoValue,
        /// <summary>
        /// The image's value is an expression that gives a shared image's id.
        /// </summary>
        Expression
    }
}
