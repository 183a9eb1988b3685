using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Entity;
using Daldaren.ServiceInterfaces;
using LormeNix.ModeledTruss;

namespace Daldaren.ServiceManager
{
    /// <summary>
    /// The job as the truss design engine takes it (part 107's unpack of a truss file, part 324's
    /// truss design manager): its id and its modeled trusses.
    /// </summary>
    public partial class JobBase : IModeledTrussContainer
    {
        /// <summary>
        /// The job's trusses: the truss profiles on its levels, and those designed on their own (its
        /// descriptive container's, where a truss file's trusses are unpacked).
        /// </summary>
        internal IEnumerable<ITrussProfile> TrussProfiles => GetAllEntitiesOfType(typeof(ITrussProfile), true).OfType<ITrussProfile>()
            .Concat(entities.OfType<DescriptiveContainer>().SelectMany(container => container.EngineeredTrusses));

        public Guid ContainerId => ID;

        public IEnumerable<IModeledTruss> AllModeledTrusses()
        {
            return TrussProfiles.Select(profile => profile.ModeledTrussFrame() as IModeledTruss).Where(truss => truss != null);
        }

        public IModeledTruss GetModeledTruss(Guid modeledTrussId)
        {
            return AllModeledTrusses().FirstOrDefault(truss => truss.ID == modeledTrussId);
        }

        /// <summary>The modeled trusses that are manufactured.</summary>
        public IEnumerable<IModeledTruss> GetAllBuildableModelTrusses()
        {
            return AllModeledTrusses().Where(truss => truss.IsManufactured);
        }

        /// <summary>The trusses of a model carry each other; those of a truss file stand alone.</summary>
        public bool InvalidateTrussesRecursively => !IsOpenedAsTrussOnlyJob;
    }
}
