/*
 * Two kinds of identifier key: Recursive or Simple.
 */
namespace LormeNix.Reporting.ReportEngine.Core
{
    public enum IdentifierKeyEnum
    {
        Recursive,
        Simple
    }
}
