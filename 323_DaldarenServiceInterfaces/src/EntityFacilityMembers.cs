namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// The facility an entity's materials are picked from, as the reports (part 186) read it of any
    /// entity they hold by its contract (a beam, a wall member, a material list entity): the one of
    /// the job the entity is in (none outside a job), as EntityBase gives it to its own kinds.
    /// </summary>
    public static class EntityFacilityMembers
    {
        extension(IEntity entity)
        {
            /// <summary>The facility of the job the entity is in, or null outside a job.</summary>
            public LormeNix.Utilities.IFacilityAccessor FacilityAccessor
            {
                get
                {
                    IJob job = entity.ContainingJob;
                    return job == null ? null : job.FacilityAccessor;
                }
            }
        }
    }
}
