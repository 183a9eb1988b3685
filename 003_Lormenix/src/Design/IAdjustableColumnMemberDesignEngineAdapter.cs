using System.Collections.Generic;

namespace Lormenix.Design
{
    /// <summary>
    /// The adjustable column design engine's adapter, a plug-in that the column design helper
    /// (part 328) loads from AdjustableColumnMemberDesignEngineAdapter.dll beside the programs:
    /// which column caps fit each column series, which series ship with a top plate, and the
    /// material of the top plate added to the others.
    /// </summary>
    public interface IAdjustableColumnMemberDesignEngineAdapter
    {
        Dictionary<string, List<string>> GetCompatibleColumnCaps();

        IList<string> GetSeriesShippedWithTopPlate();

        /// <summary>
        /// The material of the top plate added to a column whose series ships without one.
        /// </summary>
        System.Guid GetAdditionalTopPlateMaterialID();
    }
}
