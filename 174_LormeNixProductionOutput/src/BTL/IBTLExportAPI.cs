/*
 * Contract with one call that writes BTL output and returns a string.
 */
namespace LormeNix.Production.Output.BTL
{
    public interface IBTLExportAPI
    {
        string WriteBTLFileOutput();
    }
}
