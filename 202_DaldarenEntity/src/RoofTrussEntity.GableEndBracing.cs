using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties.Truss;

// The roof truss as a gable end truss that part 088's gable end bracing braces (IAllowGableEndBracing,
// through IRoofTruss): written from those callers, with only the members called.
namespace Daldaren.Entity
{
    public partial class RoofTrussEntity : IAllowGableEndBracing
    {
        /// <summary>
        /// Whether the truss is to be braced: it is a gable truss, with bracing settings.
        /// </summary>
        public bool IsGableEndBracingToBeDone
        {
            get { return Properties != null && Properties.GableStatus != GableType.None && Properties.GableEndBracingProps != null; }
        }

        /// <summary>
        /// Set when the truss changed so that its bracing is to be made again (the bracing helper clears it).
        /// </summary>
        public bool IsGableEndDiagonalBracingUpdateNeeded { get; set; }
    }
}
