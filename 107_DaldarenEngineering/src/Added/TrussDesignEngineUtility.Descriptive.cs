namespace Daldaren.Engineering
{
    using System.Linq;

    using LormeNix.ModeledTruss;

    using Daldaren.ServiceInterfaces;

    // The job's descriptive container (the holder of the trusses designed on their own, part 215's
    // DescriptiveContainer, which stands above this part) and whether a truss is unlinked, as the
    // framing model export reads them (part 185).
    public static partial class TrussDesignEngineUtility
    {
        private const string DescriptiveContainerTypeName = "DescriptiveContainer";

        /// <summary>
        /// The job's descriptive container: the first of the job's entities of that kind (found by
        /// its entity type name); null without a job or when the job holds none.
        /// </summary>
        public static EntityBase GetDescriptiveContainer(IJob job)
        {
            if (job?.Entities == null)
                return null;
            return job.Entities.OfType<EntityBase>().FirstOrDefault(entity => entity.EntityTypeName == DescriptiveContainerTypeName);
        }

        /// <summary>
        /// Whether the truss's design is unlinked from the structure (the design's own flag); a
        /// truss without a design is not.
        /// </summary>
        public static bool IsTrussUnlinked(ITrussProfile trussProfile)
        {
            IDesignTruss design = (trussProfile as IModeledTrussFrame)?.TrussDesign;
            return design != null && design.IsUnlinkedTruss;
        }
    }
}
