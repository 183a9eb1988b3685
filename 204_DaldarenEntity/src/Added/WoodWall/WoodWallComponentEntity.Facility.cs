using LormeNix.Utilities;

namespace Daldaren.Entity
{
    public abstract partial class WoodWallComponentEntity
    {
        /// <summary>
        /// The facility of the job the component is in, whose materials its members are picked
        /// from (none outside a job). Written from its callers (part 204's openings).
        /// </summary>
        public IFacilityAccessor FacilityAccessor
        {
            get { return ContainingJob == null ? null : ContainingJob.FacilityAccessor; }
        }
    }
}
