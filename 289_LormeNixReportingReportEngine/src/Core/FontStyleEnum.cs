/*
 * Lists the font slants a style can take: Normal, Italic or Inherited.
 */
namespace LormeNix.Reporting.ReportEngine.Core
{
    public enum FontStyleEnum
    {
        Normal = 0,
        Italic,
        Inherited
    }
}
