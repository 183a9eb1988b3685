namespace Daldaren.ServiceInterfaces
{
    public abstract partial class EntityBase
    {
        /// <summary>
        /// The facility of the job the entity is in, whose materials its members are picked from
        /// (none outside a job). First written on part 204's wall components, whose callers read
        /// it as their base's.
        /// </summary>
        public LormeNix.Utilities.IFacilityAccessor FacilityAccessor
        {
            get { return ContainingJob == null ? null : ContainingJob.FacilityAccessor; }
        }
    }
}
