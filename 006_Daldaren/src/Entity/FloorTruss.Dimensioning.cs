// The points the floor truss's dimensions are taken from, as part 186's truss report asks an
// auto-dimensionable truss: written from its caller and from part 204's truss header, which gives
// the same out of its modeled truss.
using LormeNix.ModeledTruss;

namespace Daldaren.Entity
{
    internal partial class FloorTruss
    {
        /// <summary>
        /// The top chord and bottom chord profiles of the truss's modeled truss (its member problem),
        /// extended to its ends; none before the truss has a modeled truss.
        /// </summary>
        public void GetDimensioningProfilePoints(out LormeNix.Geometry.Point2D[] tcPoints, out LormeNix.Geometry.Point2D[] bcPoints)
        {
            IModeledTruss modeledTruss = MemberProblem as IModeledTruss;
            tcPoints = modeledTruss?.ExtendedTCProfile ?? new LormeNix.Geometry.Point2D[0];
            bcPoints = modeledTruss?.ExtendedBCProfile ?? new LormeNix.Geometry.Point2D[0];
        }
    }
}
