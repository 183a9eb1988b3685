namespace Daldaren.Entity
{
    /// <summary>
    /// Implemented by members that can move to the new wall when a wall is split.
    /// </summary>
    public interface IDistributableOnWoodWallBreak
    {
        /// <summary>
        /// This function will distribute the members of a WoodWall that are supportable in the break process.
        /// </summary>
        /// <param name="source">The breaking source IWoodWall.</param>
        /// <param name="destination">The new IWoodWall that will take the leftovers from the source IWoodWall.</param>
        /// <param name="breakData">Information about the break action.</param>
        bool DistributeOnWoodWallBreak(IWoodWall source, IWoodWall destination, WallBreakData breakData);
    }
}
