using System;
using Daldaren.ServiceInterfaces;
using LormeNix.Persistence.Utilities;

namespace LormeNix.ModelPersistence.Structure
{
    /// <summary>
    /// A structure job seen as the common model: its ID is the job's (empty without a job).
    /// </summary>
    public class StructureModel : IModel
    {
        private readonly IJob job;

        public StructureModel(IJob job)
        {
            this.job = job;
        }

        public Guid ID
        {
            get { return job == null ? Guid.Empty : job.ID; }
        }
    }
}
