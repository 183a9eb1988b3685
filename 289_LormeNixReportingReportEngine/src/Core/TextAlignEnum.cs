namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Summary description for TextAlignEnum.
    /// </summary>
    public enum TextAlignEnum
    {
        /// <summary>
        /// Left is first, so an unset alignment reads as Left.
        /// </summary>
        Left,
        Center,
        Right,
        General,
        Inherited,
    }
}
