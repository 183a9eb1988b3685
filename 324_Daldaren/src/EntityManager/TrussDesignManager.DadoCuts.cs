using System.Collections.Generic;
using System.Linq;
using Daldaren.Entity;
using Daldaren.ServiceInterfaces;
using LormeNix.FabricatedItems;
using LormeNix.ModeledTruss;
using LormeNix.Pieces;
using LormeNix.TrussDesignEngine.Commands;

namespace Daldaren.EntityManager
{
    /// <summary>
    /// What the job's manager of truss designs does for the dado cuts: it keeps the dado cut
    /// entities of each truss in step with the engine's cuts on its chords.
    /// </summary>
    public partial class TrussDesignManager
    {
        public override void InitializeManagerDefaults()
        {
            JobPortal.AddEntityChangedHandler(TrussChanged);
            foreach (TrussDesignEntityHandlerBase handler in EntityHandlers)
            {
                handler.InitializeManagerDefaults();
            }
        }

        /// <summary>
        /// A truss that changed gets its dado cut entities made again from the engine's cuts.
        /// </summary>
        private void TrussChanged(IEntityChangeToken change)
        {
            if (change?.EntityChanged is ITrussProfile truss)
            {
                UpdateDadoCutEntities(truss);
                UpdateRepairScabEntities(truss);
            }
        }

        /// <summary>
        /// The truss's dado cut entities, one for each of the engine's cuts on a chord that the
        /// truss's design draws: those of removed cuts go, those of new cuts come.
        /// </summary>
        public static void UpdateDadoCutEntities(ITrussProfile truss)
        {
            IModeledTrussFrame frame = truss?.ModeledTrussFrame();
            var entities = truss?.TrussDesignEntities as EntityCollection;
            if (frame == null || entities == null)
            {
                return;
            }
            List<KeyValuePair<ITrussMember, IDadoCut>> cuts = ChordDadoCuts.Of(frame).ToList();
            foreach (TrussDesignDadoCut entity in entities.OfType<TrussDesignDadoCut>().ToList())
            {
                if (!cuts.Any(cut => cut.Value == entity.InternalDadoCut))
                {
                    entities.Remove(entity);
                }
            }
            List<TrussDesignMember> members = entities
                .SelectMany(entity => entity is TrussDesignComponent component ? component.Entities : new[] { entity })
                .OfType<TrussDesignMember>().ToList();
            foreach (KeyValuePair<ITrussMember, IDadoCut> cut in cuts)
            {
                TrussDesignMember member = members.FirstOrDefault(m => m.Member == cut.Key);
                if (member != null && !entities.OfType<TrussDesignDadoCut>().Any(entity => entity.InternalDadoCut == cut.Value))
                {
                    entities.Add(new TrussDesignDadoCut(member, cut.Value) { Parent = truss as IEntityParent });
                }
            }
        }
    }
}
