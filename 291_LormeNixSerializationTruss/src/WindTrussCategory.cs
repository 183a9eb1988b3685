/*
 * Five categories take values 0 to 4, with UndefinedTruss as the zero default.
 */
namespace LormeNix.Serialization.Truss
{
    public enum WindTrussCategory
    {
        UndefinedTruss = 0,
        CommonTruss,
        HipTruss,
        EndJackTruss,
        CornerTruss,
    }
}
