/*
 * Four repair states take values 0 to 3, with NoDamages as the zero default.
 */
namespace LormeNix.Serialization.Truss
{
    public enum TrussRepairState
    {
        NoDamages = 0,
        MissingRepairs,
        FailingRepairs,
        SuccessfulRepairs
    }
}
