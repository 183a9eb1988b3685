// A floor truss, which no part declares: written from its callers (parts 006, 170, 171, 185, 186,
// 207), with only the members they call.
namespace Daldaren.Entity
{
    /// <summary>
    /// A floor truss: its heel heights at each end and its number of plies.
    /// </summary>
    public partial interface IFloorTruss
    {
        float LeftHeelHeight { get; }

        float RightHeelHeight { get; }

        int Ply { get; }
    }
}
