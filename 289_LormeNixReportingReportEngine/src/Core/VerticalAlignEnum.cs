namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Summary description for VerticalAlignEnum.
    /// </summary>
    public enum VerticalAlignEnum
    {
        /// <summary>
        /// Top is explicitly zero and so the default alignment.
        /// </summary>
        Top = 0,
        Middle,
        Bottom,
        Inherited
    }
}
