using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Engineering;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Entity
{
    /// <summary>
    /// The job's holder of the trusses designed on their own (a truss file's trusses, part 185's
    /// extraction and part 295's import find them here).
    /// </summary>
    [Serializable]
    public class DescriptiveContainer : EntityBase, IEntityParent
    {
        public override string EntityName => nameof(DescriptiveContainer);

        public override string EntityTypeName => nameof(DescriptiveContainer);

        public List<TrussDesignITruss> EngineeredTrusses { get; } = new List<TrussDesignITruss>();

        /// <summary>The entities it holds: its trusses (part 185 sets itself as their parent).</summary>
        public override IEnumerable<IEntity> Entities
        {
            get { return EngineeredTrusses; }
        }

        /// <summary>
        /// Once the stand-alone trusses are brought onto the job (part 185's extraction adds them
        /// here), puts the container's truss list back in order: one truss per ID (the first kept)
        /// and each with this container for its parent.
        /// </summary>
        public void RestoreStandAloneTrussData()
        {
            var seen = new HashSet<Guid>();
            EngineeredTrusses.RemoveAll(truss => truss == null || !seen.Add(truss.ID));
            foreach (var truss in EngineeredTrusses)
            {
                truss.Parent = this;
            }
        }
    }

    /// <summary>
    /// The job's stand-alone truss holder as the truss design engine's helpers find it (part 185).
    /// </summary>
    public static class TrussDesignEngineUtilityDescriptiveContainer
    {
        extension(TrussDesignEngineUtility)
        {
            /// <summary>The job's first <see cref="DescriptiveContainer"/>; null when it has none.</summary>
            public static DescriptiveContainer GetDescriptiveContainer(IJob job)
            {
                return (job as IEntityParent)?.Entities.OfType<DescriptiveContainer>().FirstOrDefault();
            }
        }
    }
}
