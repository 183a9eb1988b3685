namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// A common wall is a structural (its one kind, the wood wall, is one): part 088 trims a gap truss
    /// at a wall's reference edge and sides and passes the wall where a structural is taken.
    /// </summary>
    public partial interface ICommonWall : IStructural
    {
        /// <summary>
        /// The height of the wall's top (a wall's and a structural's top are one).
        /// </summary>
        new float TopHeight { get; }
    }
}

namespace Daldaren.Interfaces
{
    public partial interface ISharedWall
    {
        /// <summary>How far below the wall's top its brickwork stops (part 088 sets a gable truss's
        /// bottom chord by it); 0 for a wall without brickwork.</summary>
        float BrickworkHeightOffsetFromWallTop { get; }
    }
}
