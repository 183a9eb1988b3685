/*
 * Applies library-defined automatic resolutions to pairs of wood wall members that interfere in an
 * elevation, and classifies interferences by those rules. Resolve validates the pair and measures
 * overlap and entity types through an AutoInterference. It then walks matching definitions, their
 * overlap-bounded resolutions and each resolution's methods until a method returns false.
 * HasInterferenceTypeRule walks the same structure only to read LeaveInPlace or Ignore rules. A
 * static map records pairs already handled, and Initialize must run before it is used.
 * ReCalculateInterference and ClosestOccurance refresh an occurrence after members change.
 */
using System.Collections.Generic;
using Daldaren.Entity;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using LormeNix.Foundation.Utilities.Collections;

namespace Daldaren.Shared.DisplayProperties
{
    public class AutoInterferenceResolver
    {
        /// <summary>
        /// Pairs already handled, keyed by the entity passed first; the field stays null until
        /// Initialize assigns it.
        /// </summary>
        private static MultiMap<IEntity, IEntity> autoInterferenceProcessedEntities;
        
        /// <summary>
        /// Checks and marks in one step: the pair is looked up in both directions, and entity1 →
        /// entity2 is stored only when absent. Calling (A, B) returns false and stores the pair; a
        /// later (B, A) finds no key B, then finds B under A and returns true.
        /// </summary>
        public static bool HasAutoInterferenceProcessed(IEntity entity1, IEntity entity2)
        {
            bool flag = false;

            if (autoInterferenceProcessedEntities.ContainsKey(entity1))
            {
                IEnumerable<IEntity> items = autoInterferenceProcessedEntities.GetValues(entity1);

                if (items != null)
                {
                    flag = items.Contains(entity2);
                }
            }
            if (!flag && autoInterferenceProcessedEntities.ContainsKey(entity2))
            {
                IEnumerable<IEntity> items = autoInterferenceProcessedEntities.GetValues(entity2);

                if (items != null)
                {
                    flag = items.Contains(entity1);
                }
            }

            if (!flag)
            {
                autoInterferenceProcessedEntities.Add(entity1, entity2);
            }

            return flag;
        }

        /// <summary>
        /// Creates a new empty map, dropping every recorded pair.
        /// </summary>
        public static void Initialize()
        {
            autoInterferenceProcessedEntities = new MultiMap<IEntity, IEntity>();
        }

        /// <summary>
        /// This method only ever sets changed to true, so the caller supplies its starting value;
        /// runAgain is passed only to the internal-member path.
        /// </summary>
        public static void Resolve(
            AutoInterferenceResolutionCollection colln, IWoodWall iWoodWall,
            ElevationInterferenceOccurrence InterferenceOccurence,
            ref bool runAgain, ref bool changed)
        {
            if (!IsValidAutoInterference(InterferenceOccurence))
            {
                return;
            }

            // Overlap and both entity types are computed here, before the orientation check and
            // the definition matching read them.
            AutoInterference autoInterference = new AutoInterference(InterferenceOccurence, iWoodWall);
            autoInterference.CalculateOverlap();
            autoInterference.CalculateEntityTypes();

            if (!AutoInterferenceUtilities.IsOrientationCompatible(
                autoInterference.entityType1, autoInterference.entityType2))
            {
                return;
            }

            // A definition applies when its own components are orientation-compatible, they match
            // this pair, and the overlap is not below its tolerance.
            foreach (AutoInterferenceDefinition definition in colln)
            {
                if (AutoInterferenceUtilities.IsOrientationCompatible(definition.ComponentA, definition.ComponentB) &&
                    autoInterference.ComponentsMatch(definition) &&
                    !(autoInterference.overlap.IsLessThan(definition.Tolerance, Units.ToleranceDistance)))
                {
                    bool resolve = true;

                    // resolve starts as true for each definition. The first method returning false
                    // ends both inner loops, and after this definition it also ends the loop over
                    // definitions.
                    for (int i = 0; i < definition.Count && resolve; i++)
                    {
                        AutoInterferenceResolution anInterferenceResolution = (AutoInterferenceResolution)definition[i];

                        // A resolution runs only while the overlap does not exceed OverlapBy by
                        // more than ToleranceDistance; an overlap at or below OverlapBy runs its
                        // methods.
                        if (!(autoInterference.overlap > anInterferenceResolution.OverlapBy + Units.ToleranceDistance))
                        {
                            for (int j = 0; j < anInterferenceResolution.Count && resolve; j++)
                            {
                                AutoInterferenceMethod anInterferenceMethod = (AutoInterferenceMethod)anInterferenceResolution[j];

                                // Pairs with an external member take the external method path.
                                // Internal pairs go through ApplyMethod, which may request another
                                // pass through runAgain.
                                if (IsValidExternalInterference(InterferenceOccurence))
                                {
                                    resolve = autoInterference.ApplyExternalInterferenceMethod(iWoodWall, anInterferenceMethod);
                                }
                                else
                                {
                                    resolve = autoInterference.ApplyMethod(iWoodWall, definition, anInterferenceMethod, ref runAgain);
                                }
                            }
                        }
                    }

                    if (!resolve)
                    {
                        break;
                    }
                }
            }

            if (autoInterference.wasComponentModified)
            {
                changed = true;
            }
        }

        /// <summary>
        /// Rejects a null occurrence or a missing entity, then accepts either an
        /// external-to-internal pairing or two internal wood wall members.
        /// </summary>
        static private bool IsValidAutoInterference(ElevationInterferenceOccurrence interferenceOccurence)
        {
            if (interferenceOccurence == null || interferenceOccurence.Entity1 == null || interferenceOccurence.Entity2 == null)
            {
                return false;
            }

            return IsValidExternalInterference(interferenceOccurence) ||
                    (interferenceOccurence.Entity1 is IInternalWoodWallInterferenceMember &&
                    interferenceOccurence.Entity2 is IInternalWoodWallInterferenceMember);
        }

        /// <summary>
        /// True when one side is an ExternalInterferenceMember and the other an
        /// IInternalWoodWallInterferenceMember, in either order.
        /// </summary>
        static private bool IsValidExternalInterference(ElevationInterferenceOccurrence interferenceOccurence)
        {
            return interferenceOccurence.Entity1 is ExternalInterferenceMember && interferenceOccurence.Entity2 is IInternalWoodWallInterferenceMember ||
                   interferenceOccurence.Entity2 is ExternalInterferenceMember && interferenceOccurence.Entity1 is IInternalWoodWallInterferenceMember;
        }

        /// <summary>
        /// Returns the occurrence whose extents centre is nearest the reference occurrence's
        /// centre, or null for a null reference or an empty collection.
        /// </summary>
        public static ElevationInterferenceOccurrence ClosestOccurance(EntityCollection interferenceOccurences,
            ElevationInterferenceOccurrence InterferenceOccurence)
        {
            ElevationInterferenceOccurrence foundInterferenceOccurence = null;

            if (InterferenceOccurence != null)
            {
                float minX, maxX, minY, maxY;
                InterferenceOccurence.GetExtents(out minX, out maxX, out minY, out maxY);
                // Centre of the extents box; x 0..4 and y 0..2 give (2, 1).
                Daldaren.Geometry.FPoint testPoint = new Daldaren.Geometry.FPoint((minX + maxX) / 2, (minY + maxY) / 2);

                float lastDistance = float.MaxValue;

                foreach (ElevationInterferenceOccurrence interferenceOccurence in interferenceOccurences)
                {
                    interferenceOccurence.GetExtents(out minX, out maxX, out minY, out maxY);
                    Daldaren.Geometry.FPoint middlepoint = new Daldaren.Geometry.FPoint((minX + maxX) / 2, (minY + maxY) / 2);
                    // Squared distance keeps the ordering of true distance without a square root;
                    // a centre at (5, 5) is 9 + 16 = 25 from (2, 1). The strict < below keeps the
                    // first of equally near occurrences.
                    float thisDistance = middlepoint.DistanceSq(testPoint);

                    if (thisDistance < lastDistance)
                    {
                        foundInterferenceOccurence = interferenceOccurence;
                        lastDistance = thisDistance;
                    }
                }
            }

            return foundInterferenceOccurence;
        }

        /// <summary>
        /// Recomputes the interference between the same two entities after edits. It returns null
        /// when either entity has left the job or they no longer interfere.
        /// </summary>
        public static ElevationInterferenceOccurrence ReCalculateInterference(ElevationInterferenceOccurrence InterferenceOccurence)
        {
            if (InterferenceOccurence == null)
            {
                return null;
            }

            if (!InterferenceOccurence.Entity1.ContainedInJob || !InterferenceOccurence.Entity2.ContainedInJob)
            {
                return null;
            }

            ElevationInterferenceOccurrence anInterferenceOccurence = null;

            IWoodWallComponent comp1 = InterferenceOccurence.Entity1 as IWoodWallComponent;
            IWoodWallComponent comp2 = InterferenceOccurence.Entity2 as IWoodWallComponent;

            // Two wall components can interfere in several places, so the new occurrence nearest
            // the old one is chosen.
            if (comp1 != null && comp2 != null)
            {
                EntityCollection interferingOccurances;

                if (AutoInterference.InterferesWith(comp1, comp2, out interferingOccurances))
                {
                    anInterferenceOccurence = ClosestOccurance(interferingOccurances, InterferenceOccurence);
                }
            }
            else
            {
                // Otherwise both entities must be interference members, and the detector writes
                // the occurrence through its out parameter; any other pairing returns null.
                IWoodWallInterferenceMember interfMem1 = InterferenceOccurence.Entity1 as IWoodWallInterferenceMember;

                if (interfMem1 != null)
                {
                    IWoodWallInterferenceMember interfMem2 = InterferenceOccurence.Entity2 as IWoodWallInterferenceMember;

                    if (interfMem2 != null)
                    {
                        InterferenceDetector.Interferes(interfMem1, interfMem2, out anInterferenceOccurence);
                    }
                }
            }

            return anInterferenceOccurence;
        }

        /// <summary>
        /// Reports whether a library rule classifies this interference, and as what. Unlike
        /// Resolve, it skips validation and the orientation checks and applies no methods.
        /// </summary>
        public static bool HasInterferenceTypeRule(ElevationInterferenceOccurrence interferenceOccurrence, IWoodWall iWoodWall, out InterferenceType interferenceType)
        {
            InterferenceType anInterferenceType = InterferenceType.ActualInterference;
            bool hasRuleType = false;

            AutoInterference autoInterference = new AutoInterference(interferenceOccurrence, iWoodWall);
            autoInterference.CalculateOverlap();
            autoInterference.CalculateEntityTypes();

            // The definition collections come from the job's library rather than from the caller.
            AutoInterferenceResolutionCollection_Container interferenceResolution =
                iWoodWall.ContainingJob.CreateFromLibrary(typeof(DisplayAutoInterferenceResolutionCollection_Container))
                    as AutoInterferenceResolutionCollection_Container;

            if (interferenceResolution != null)
            {
                foreach (AutoInterferenceResolutionCollection colln in interferenceResolution)
                {
                    foreach (AutoInterferenceDefinition definition in colln)
                    {
                        if (autoInterference.ComponentsMatch(definition) &&
                            !(autoInterference.overlap.IsLessThan(definition.Tolerance, Units.ToleranceDistance)))
                        {
                            bool resolve = true;

                            for (int i = 0; i < definition.Count && resolve; i++)
                            {
                                AutoInterferenceResolution anInterferenceResolution = (AutoInterferenceResolution)definition[i];

                                // The same overlap bound as in Resolve, here compared through
                                // IsGreaterThan with the tolerance.
                                if (!(autoInterference.overlap.IsGreaterThan(anInterferenceResolution.OverlapBy, Units.ToleranceDistance)))
                                {
                                    for (int j = 0; j < anInterferenceResolution.Count && resolve; j++)
                                    {
                                        AutoInterferenceMethod anInterferenceMethod = (AutoInterferenceMethod)anInterferenceResolution[j];

                                        // Only LeaveInPlace and Ignore end the search; any other
                                        // rule leaves resolve true, so the next method is checked.
                                        switch (anInterferenceMethod.ResolutionRule)
                                        {
                                            case ResolutionRuleType.LeaveInPlace:
                                                anInterferenceType = InterferenceType.AcceptableInterference;
                                                resolve = false;
                                                hasRuleType = true;
                                                break;
                                            case ResolutionRuleType.Ignore:
                                                anInterferenceType = InterferenceType.Ignore;
                                                resolve = false;
                                                hasRuleType = true;
                                                break;
                                        }
                                    }
                                }
                            }

                            // This break leaves only the current collection's definitions, so a
                            // later collection with a matching rule can still overwrite the type
                            // found here.
                            if (!resolve)
                            {
                                break;
                            }
                        }
                    }
                }
            }

            // The out value is set on every path; it stays ActualInterference when no rule was
            // reached.
            interferenceType = anInterferenceType;

            return hasRuleType;
        }
    }
}
