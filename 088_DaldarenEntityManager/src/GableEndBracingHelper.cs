/*
 * Rebuilds gable end diagonal bracing on roof trusses, either in a full pass over every gable on
 * the job's current level or for one truss that has flagged a pending update. Both paths delete
 * the truss's existing GableEndBracing before creating a new one. The shared
 * gableTrussesBeingBraced set records trusses braced during the current cycle, and the update path
 * uses it to skip those trusses.
 */
using Daldaren.ServiceInterfaces;
using System.Collections.Generic;
using Daldaren.Entity;
using System.Linq;

namespace Daldaren.EntityManager
{
    internal static class GableEndBracingHelper
    {
        public static void InputGableEndDiagonalBracing(IJobPortalEx jobPortal, HashSet<IAllowGableEndBracing> gableTrussesBeingBraced)
        {
            // includeQueuedChildren: true also picks up gables still queued for addition, so they
            // are braced in the same pass.
            foreach (IAllowGableEndBracing gable in ((IEntityParent)jobPortal.Job.CurrentLevel).GetAllEntitiesOfType(typeof(IAllowGableEndBracing), includeQueuedChildren: true))
            {
                if (gable.IsGableEndBracingToBeDone)
                {
                    // Removal comes first so a truss is not left with two bracing entities;
                    // creation then starts from a level without the old one.
                    RemoveGableEndDiagonalBracing(gable);
                    CreateGableEndDiagonalBracing(gable, jobPortal, gableTrussesBeingBraced);
                }
            }
        }
        public static void UpdateGableEndDiagonalBracing(IAllowGableEndBracing gableEndTruss, IJobPortalEx jobPortal, HashSet<IAllowGableEndBracing> gableTrussesBeingBraced)
        {
            if (gableEndTruss.IsGableEndDiagonalBracingUpdateNeeded)
            {
                // The flag is cleared before the checks, so it is consumed even when bracing is
                // not required or the truss was already braced this cycle.
                gableEndTruss.IsGableEndDiagonalBracingUpdateNeeded = false;
                if (gableEndTruss.IsGableEndBracingToBeDone && !gableTrussesBeingBraced.Contains(gableEndTruss))
                {
                    RemoveGableEndDiagonalBracing(gableEndTruss);
                    CreateGableEndDiagonalBracing(gableEndTruss, jobPortal, gableTrussesBeingBraced);
                }
            }
        }

        public static void RemoveGableEndDiagonalBracing(IAllowGableEndBracing gableEndTruss)
        {
            IRoofTruss iTruss = (IRoofTruss)gableEndTruss;
            // The bracing is matched by reference on GableTruss, and only the first match on the
            // containing level is removed.
            GableEndBracing gableEndBracing = ((IRoofTruss)gableEndTruss).ContainingLevel.Entities.OfType<GableEndBracing>().FirstOrDefault(g => gableEndTruss == g.GableTruss);

            if (gableEndBracing != null)
            {
                // The bracing members are cleared before the entity is queued for deletion from
                // the level.
                gableEndBracing.ClearBracingMembers();
                ((IRoofTruss)iTruss).ContainingLevel.InitiateEntityDelete(gableEndBracing);
            }
        }
        private static void CreateGableEndDiagonalBracing(IAllowGableEndBracing gableEndTruss, IJobPortalEx jobPortal, HashSet<IAllowGableEndBracing> gableTrussesBeingBraced)
        {
            IRoofTruss iTruss = (IRoofTruss)gableEndTruss;
            // Bracing is created only when the truss already holds at least one
            // IGableEndBracingLedger child; otherwise nothing is added and the truss is not
            // recorded in the set.
            if (iTruss.Entities.OfType<IGableEndBracingLedger>().Any())
            {
                gableTrussesBeingBraced.Add(gableEndTruss);
                GableEndBracing gableEndBracing = new GableEndBracing(iTruss);
                // The bracing is added to the level before fabrication, so it is already on the
                // level when the fabricator runs.
                iTruss.ContainingLevel.AddEntity(gableEndBracing);
                new GableEndBracingFabricator(gableEndBracing, jobPortal).Fabricate();
            }
        }
    }
}
