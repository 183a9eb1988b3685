/*
 * Lists three save modes numbered 0 to 2, so a field left at its default holds All.
 */
namespace LormeNix.Serialization.Truss
{
    public enum SaveDesignDataMode
    {
        All = 0,
        ReportingOnly = 1,
        LeanStorage = 2
    }
}
