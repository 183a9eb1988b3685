using Daldaren.ServiceInterfaces;

// Part 088's reversal of a truss that fills a gap: written from its callers (a second call undoes
// the first).
namespace Daldaren.Entity
{
    public partial class RoofTrussEntity : IModifyProfileAndEntities
    {
        /// <summary>
        /// Turns the truss end for end (plan lines, ends, end settings, planes) and rebuilds it; its
        /// piggyback, which rides on it, is turned with it.
        /// </summary>
        public void ReverseEntityAndChildrenProfiles()
        {
            SwapEnds();
            ReBuildTruss();
            if (AssociatedPiggy is IModifyProfileAndEntities piggy && !ReferenceEquals(piggy, this))
            {
                piggy.ReverseEntityAndChildrenProfiles();
            }
        }
    }
}
