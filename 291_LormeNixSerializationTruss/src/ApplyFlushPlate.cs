/*
 * Flush plate choice: by threshold (the default 0), yes, or no.
 */
namespace LormeNix.Serialization.Truss
{
    public enum ApplyFlushPlate
    {
        Threshold,
        Yes,
        No,
    }
}
