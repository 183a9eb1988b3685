/*
 * Note printing choice; Automatic, at 0, is the default value.
 */
namespace LormeNix.Serialization.Truss
{
    public enum PiggyBackNoteSetting
    {
        Automatic,
        DontPrintNote,
        PrintNote,
    }
}
