using LormeNix.Settings;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The token data of one entity of a job (part 204's sheet zones and strip bracing): the job
    /// and the entity whose tokens are filled, kept for whoever reads the tokens later.
    /// </summary>
    public partial class MaterialLabelTokenTemplateData
    {
        public MaterialLabelTokenTemplateData()
        {
        }

        public MaterialLabelTokenTemplateData(IPropertiesContainer<ICommonJobSettings> job, object entity)
        {
            Job = job;
            Entity = entity;
        }

        /// <summary>The job the entity belongs to, or null.</summary>
        [field: System.NonSerialized]
        public IPropertiesContainer<ICommonJobSettings> Job { get; }

        /// <summary>The entity whose tokens these are, or null.</summary>
        [field: System.NonSerialized]
        public object Entity { get; }
    }
}
