/*
 * Subtotal placement: Before or After.
 */
namespace LormeNix.Reporting.ReportEngine.Core
{
    public enum SubtotalPositionEnum
    {
        Before,
        After
    }
}
