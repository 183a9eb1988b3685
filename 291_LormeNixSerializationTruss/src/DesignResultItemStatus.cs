/*
 * Status of a result item, numbered OK (0), Warning (1), Failure (2).
 */
namespace LormeNix.Serialization.Truss
{
    public enum DesignResultItemStatus
    {
        OK = 0, Warning, Failure
    }
}
