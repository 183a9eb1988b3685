using System.Collections.Generic;
using System.Linq;
using Daldaren.Entity;
using Daldaren.ServiceInterfaces;
using LormeNix.FabricatedItems;
using LormeNix.ModeledTruss;

namespace Daldaren.EntityManager
{
    /// <summary>
    /// What the job's manager of truss designs does for the repair scabs: it keeps the repair scab
    /// entities (part 215's TrussDesignRepairScab) of each truss in step with the scabs of its design's
    /// pieces, as it does the dado cuts.
    /// </summary>
    public partial class TrussDesignManager
    {
        /// <summary>
        /// The truss's repair scab entities, one for each scab of its design: those of scabs gone go,
        /// those of new scabs come, under the truss.
        /// </summary>
        public static void UpdateRepairScabEntities(ITrussProfile truss)
        {
            var entities = truss?.TrussDesignEntities as EntityCollection;
            if (entities == null)
            {
                return;
            }
            IDesignTruss design = truss.ModeledTrussFrame()?.TrussDesign;
            List<IRepairScab> scabs = design?.Pieces?.RepairScabs?.Where(scab => scab != null).ToList() ?? new List<IRepairScab>();
            foreach (TrussDesignRepairScab entity in entities.OfType<TrussDesignRepairScab>().ToList())
            {
                if (!scabs.Contains(entity.RepairScab))
                {
                    entities.Remove(entity);
                }
            }
            foreach (IRepairScab scab in scabs)
            {
                if (!entities.OfType<TrussDesignRepairScab>().Any(entity => entity.RepairScab == scab))
                {
                    entities.Add(new TrussDesignRepairScab(scab) { Parent = truss as IEntityParent });
                }
            }
        }
    }
}
