/*
 * How an output file name is formed: as entered, or with a sequence number, date, or date and time
 * appended.
 */
namespace LormeNix.Reporting.BusinessEntities.Output
{
    public enum FileNameType
    {
        UseFileNameAsEntered,
        AppendSequenceNumber,
        AppendDate,
        AppendDateAndTime
    }
}
