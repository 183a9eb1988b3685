using System;
using System.Collections.Generic;
using System.Linq;

using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using LormeNix.Analogs;
using LormeNix.Analogs.Analysis;
using LormeNix.FabricatedItems;
using LormeNix.ModeledTruss;
using LormeNix.Pieces;
using LormeNix.TrussBase;
using LormeNix.TrussDesignEngine;

// The rest of the entity creator that TrussDesignEntityCreator.cs calls (written from its calls):
// the one creator, and the design entities it makes of a truss's notes, loads, lateral bracing,
// connectors, reference lines and analysis members.
namespace Daldaren.Engineering
{
    public partial class TrussDesignEntityCreator
    {
        /// <summary>The creator the program uses.</summary>
        public static TrussDesignEntityCreator Instance { get; } = new TrussDesignEntityCreator();

        private static IDesignResultsProvider Results => TrussDesignEngineUtility.Engine?.DesignResultsProvider;

        /// <summary>Makes the entity drawn in the view type only.</summary>
        private void SetViewTypeCreatedIn(IEntity entity, ViewType viewType)
        {
            (entity as EntityBase)?.SetViewCreatedIn(viewType);
            if (entity is TrussDesignLoadContainer loads)
            {
                foreach (IEntity load in loads.InternalEntities)
                    (load as EntityBase)?.SetViewCreatedIn(viewType);
            }
        }

        /// <summary>The design's notes (the engine's note table), one entity each.</summary>
        private IEnumerable<IEntity> CreateTrussDesignNoteResultItems(IDesignTruss trussDesign)
        {
            INoteDesignResultItem[] notes = Results?.GetNoteTableData(trussDesign);
            return notes == null ? Enumerable.Empty<IEntity>() : notes.Select(note => (IEntity)new TrussDesignNote(note)).ToList();
        }

        /// <summary>
        /// The members the engine's member table gives a lateral bracing for, one entity each (the
        /// cached entity of the same member where there is one).
        /// </summary>
        private IEnumerable<IEntity> CreateTrussDesignLateralBracing(IDesignTruss trussDesign, IEnumerable<IEntity> cachedEntities)
        {
            IMemberDesignResultItem[] members = Results?.GetMemberTableData(trussDesign);
            if (members == null)
                return Enumerable.Empty<IEntity>();
            List<TrussDesignLateralBracing> cached = cachedEntities.OfType<TrussDesignLateralBracing>().ToList();
            return members.Where(m => !string.IsNullOrWhiteSpace(m.Bracing))
                .Select(m => (IEntity)(cached.FirstOrDefault(c => c.Member == m.GetMember() && c.Member != null) ?? new TrussDesignLateralBracing(m)))
                .ToList();
        }

        /// <summary>
        /// The entity of a connector of the truss's pieces: the cached one of the same connection,
        /// unless its labels are to be cleared, else a new one.
        /// </summary>
        private TrussDesignConnector CreateTrussDesignConnector(IExternalConnectionInfo connection, ITrussProfile trussProfile, IEnumerable<IEntity> cachedEntities, bool clearLabels)
        {
            if (connection == null)
                return null;
            TrussDesignConnector cached = clearLabels ? null : cachedEntities.OfType<TrussDesignConnector>().FirstOrDefault(c => c.Connection.ID == connection.ID);
            return cached ?? new TrussDesignConnector(trussProfile, connection);
        }

        /// <summary>The design's reference lines, one entity each (the cached entity of the same line where there is one).</summary>
        private void AddReferencesLinesToDesignEntities(List<IEntity> designEntities, IEnumerable<IEntity> cachedEntities, IDesignTruss trussDesign, ITrussProfile trussProfile)
        {
            IEnumerable<ITrussMember> lines = trussDesign.NonFabricatedMembers?.ReferenceLines();
            if (lines == null)
                return;
            List<TrussDesignReferenceLine> cached = cachedEntities.OfType<TrussDesignReferenceLine>().ToList();
            foreach (ITrussMember line in lines)
            {
                TrussDesignReferenceLine entity = cached.FirstOrDefault(c => c.Member == line) ?? new TrussDesignReferenceLine(trussProfile, line);
                entity.Parent = trussProfile as IEntityParent;
                designEntities.Add(entity);
            }
        }

        /// <summary>
        /// The design's loads (the engine's loading table, combined where its display asks), in one
        /// container under the parent.
        /// </summary>
        public TrussDesignLoadContainer CreateTrussDesignLoadEntities(IDesignTruss trussDesign, IEnumerable<IEntity> cachedEntities, IEntityParent parent)
        {
            var container = new TrussDesignLoadContainer { Parent = parent };
            IDesignResultsProvider results = Results;
            ILoadDesignResultItem[] loads = trussDesign == null || results == null ? null : results.GetLoadingTableData(trussDesign, results.DisplayCombineLoadsActive());
            if (loads != null)
            {
                foreach (ILoadDesignResultItem load in loads)
                    container.Add(new TrussDesignLoad(load));
            }
            return container;
        }

        /// <summary>
        /// The design's loads under the truss profile (part 215's drawing utility, while a load is
        /// rubber banded): a truss profile is its design entities' parent.
        /// </summary>
        public TrussDesignLoadContainer CreateTrussDesignLoadEntities(IDesignTruss trussDesign, IEnumerable<IEntity> cachedEntities, ITrussProfile trussProfile)
        {
            return CreateTrussDesignLoadEntities(trussDesign, cachedEntities, trussProfile as IEntityParent);
        }

        /// <summary>
        /// Gives each design member of the truss (and of the new design entities) the members of the
        /// design's analysis model that stand for it.
        /// </summary>
        private void AddAnalogMembersToDesignEntities(IDesignTruss trussDesign, ITrussProfile trussProfile, List<IEntity> designEntities)
        {
            List<IEngrMember> analog = trussDesign.AnalysisModel?.Chords?.SelectMany(c => c.Panels ?? Enumerable.Empty<IEngrPanel>())
                .SelectMany(p => p.Members ?? Enumerable.Empty<IEngrMember>()).Distinct().ToList() ?? new List<IEngrMember>();
            IEnumerable<IEntity> entities = (trussProfile.TrussDesignEntities ?? Enumerable.Empty<IEntity>()).Concat(designEntities);
            foreach (TrussDesignMember member in entities.Filter<TrussDesignMember>(true).Distinct())
            {
                member.AnalogMembers.Clear();
                member.AnalogMembers.AddRange(analog.Where(a => a.TrussMembers != null && a.TrussMembers.Contains(member.Member)));
            }
        }

        /// <summary>
        /// A dimension's two ends and the place of its label, in structure coordinates.
        /// </summary>
        public class DimensionPoints
        {
            public DimensionPoints()
            {
            }

            public DimensionPoints(FPoint start, FPoint end, FPoint dimensionLocation)
            {
                Start = start;
                End = end;
                DimensionLocation = dimensionLocation;
            }

            public FPoint Start { get; }

            public FPoint End { get; }

            public FPoint DimensionLocation { get; }
        }
    }
}
