/*
 * Offset origins with explicit values 0 to 6; the first two match OffsetReference.
 */
namespace LormeNix.Serialization.Truss
{
    public enum OffsetFromBevel
    {
        BevelStart = 0,
        BevelEnd = 1,
        Ledger = 2,
        BCBevelStart = 3,
        BCBevelEnd = 4,
        TCBevelStart = 5,
        TCBevelEnd = 6
    }
}
