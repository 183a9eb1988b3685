/*
 * Closes the generic PageNumbering base over the packaged stream, group and target types, adding
 * nothing.
 */
namespace LormeNix.Reporting.ReportEngine.Schemes
{
    internal sealed class PackagedPageNumbering : PageNumbering<PackagedOutputStream, PackagedOutputStreamGroup, PackagedDeliveryTarget>
    {
        public PackagedPageNumbering()
        {
        }
    }
}
