using System.Collections.Generic;
using Daldaren.ServiceInterfaces;

namespace FloorSystems.FEMFloorSystems
{
    public partial class DisplayFloorPerformanceProperties
    {
        /// <summary>
        /// Leaves out the options that failed: those without a product, or whose product has no
        /// usable (positive) price, so that they cannot be compared with the modelled one.
        /// </summary>
        private static void FilterExcluded(List<ResultRecommendationAbstract> recommendations, List<IFloorContainer> floors, IEntity rulingEntity)
        {
            recommendations.RemoveAll(r => r.Product == null || r.Product.MaterialDetails == null || r.MaterialPrice <= 0);
        }
    }
}
