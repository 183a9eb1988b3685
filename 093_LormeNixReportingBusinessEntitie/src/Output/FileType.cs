/*
 * Output file formats, valued 0 to 6 in declaration order.
 */
namespace LormeNix.Reporting.BusinessEntities.Output
{
    public enum FileType
    {
        Pdf,
        Html,
        Xml,
        Csv,
        Etp,
        Xlsx,
        Image,
    }
}
