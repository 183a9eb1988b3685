/*
 * Merge hook; unlike the break hook, destination comes before source here.
 */
namespace Daldaren.Entity
{
    public interface IDistributableOnWoodWallMerge
    {
        bool DistributeOnWoodWallMerge(IWoodWall destination, IWoodWall source, WallMergeData mergeData, bool reversed);
    }
}
