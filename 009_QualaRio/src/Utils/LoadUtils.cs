/*
 * Reads and merges the component values of loads, with special handling for unbalanced snow and
 * directional wind or tornado component types. GetComponentValue returns the signed value of
 * largest magnitude for a type, and for the SNOW_AL and WIND_AL aggregates it scans the same
 * numeric enum ranges that IsSnowUnbalanced and IsDirectionalWind test.
 * ConsolidateLormenixSnowWindLoads groups loads covering the same span and side, then folds each
 * group into at most one load holding its positive terms and one holding its negative terms. That
 * merge changes both the input list and the component lists of the loads involved. The remaining
 * helpers classify load types and map component types to short labels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QualaRio.Interfaces;
using AlveRen;

namespace QualaRio.Utils
{
    /**
     * Extracts and combines load values from different wind and snow conditions
     */
    public static class LoadUtils
    {

        /// <summary>
        /// Returns the signed value with the largest magnitude for the given type on this load. For
        /// a plain type that is the first active component's start or end value, whichever is
        /// larger in magnitude, or 0 when no active component of that type exists. For SNOW_AL and
        /// WIND_AL, recursive calls first gather the largest result over the member types into
        /// local, which is then compared with any active component carrying the aggregate type
        /// itself.
        /// </summary>
        internal static double GetComponentValue(ILoad load, LoadComponentTypeEnum type)
        {
            double local = 0;
            if (type is LoadComponentTypeEnum.SNOW_AL)
            {
                // Walks every enum value numerically between the two bounds, so the unbalanced
                // snow members must stay contiguous in LoadComponentTypeEnum. The strict
                // comparison keeps the earlier value on a magnitude tie: with values 4 then -4,
                // local stays 4.
                for (var snowType = LoadComponentTypeEnum.SNOW_UNBALANCED_PLANNORTH; snowType <= LoadComponentTypeEnum.SNOW_UNBALANCED_PLANWEST; ++snowType)
                {
                    var sVal = GetComponentValue(load, snowType);
                    if (Math.Abs(sVal) > Math.Abs(local))
                    {
                        local = sVal;
                    }
                }
                // SNOW_UNB_O is checked on its own after the range, so it replaces local only when
                // strictly larger in magnitude.
                var spVal = GetComponentValue(load, LoadComponentTypeEnum.SNOW_UNB_O);
                if (Math.Abs(spVal) > Math.Abs(local))
                {
                    local = spVal;
                }
            }
            else if (type is LoadComponentTypeEnum.WIND_AL)
            {
                // Same contiguous-range scan for wind; the tornado range below feeds the same
                // running maximum, so one value comes out of both families.
                for (var windType = LoadComponentTypeEnum.WIND_PRIMARY_PLANNORTH_POS; windType <= LoadComponentTypeEnum.WIND_ALTERNATIVE_PRIMARY_PLANSOUTHWEST_NEG; ++windType)
                {
                    var wVal = GetComponentValue(load, windType);
                    if (Math.Abs(wVal) > Math.Abs(local))
                    {
                        local = wVal;
                    }
                }
                for (var windType = LoadComponentTypeEnum.TORNADO_PRIMARY_PLANNORTH_POS; windType <= LoadComponentTypeEnum.TORNADO_ALTERNATIVE_PRIMARY_PLANSOUTHWEST_NEG; ++windType)
                {
                    var wVal = GetComponentValue(load, windType);
                    if (Math.Abs(wVal) > Math.Abs(local))
                    {
                        local = wVal;
                    }
                }
            }
            // Only the first active component whose stored integer code equals the requested type
            // counts; inactive components and later duplicates of the same type are ignored.
            var componentToCompare = load.Components().FirstOrDefault(x => x.loadComponentTypeEnum == (int)type && x.isActiveLoad);
            if (componentToCompare == null)
            {
                // With no direct component the scan result is returned, which stays 0 for a plain
                // type.
                return local;
            }
            var global = componentToCompare.StartValue();
            // A component without an end value contributes only its start value; otherwise the end
            // value wins when strictly larger in magnitude, e.g. start 2 and end -5 gives -5.
            if (componentToCompare.hasEndValue)
            {
                if (Math.Abs(componentToCompare.EndValue()) > Math.Abs(global))
                {
                    global = componentToCompare.EndValue();
                }
            }
            // On a magnitude tie the direct component's value is returned: local -3 with global 3
            // gives 3, while local -4 with global 3 gives -4.
            return Math.Abs(local) <= Math.Abs(global) ? global : local;
        }

        /// <summary>
        /// Lists the components that have at least one value of the requested sign; a component
        /// whose start and end differ in sign appears in both the positive and the negative list.
        /// </summary>
        static List<ILoadComponent> SignedComponents(IConnectionLoad load, bool positive)
        {
            return load.Components().Where(x => IsLoadComponentSigned(x, positive)).ToList();
        }

        /// <summary>
        /// Zero counts as neither sign, so a component whose start and end are both 0 is never
        /// selected. The end value is consulted only when hasEndValue is set.
        /// </summary>
        static bool IsLoadComponentSigned(ILoadComponent comp, bool positive)
        {
            if (positive)
            {
                return comp.StartValue() > 0 || (comp.hasEndValue && comp.EndValue() > 0);
            }
            else
            {
                return comp.StartValue() < 0 || (comp.hasEndValue && comp.EndValue() < 0);
            }
        }

        /// <summary>
        /// Matches exactly these five GenericLoadType values; any other value yields false.
        /// </summary>
        internal static bool LoadHasNoEnd(GenericLoadType type) {
            return type is GenericLoadType.DEAD or GenericLoadType.LT_ConcentratedLoad ||
                type is GenericLoadType.WIND or GenericLoadType.WIND_MOVE || type is GenericLoadType.SNOW;
        }

        /// <summary>
        /// Empties the passed list: every load is removed from loads and either copied to the
        /// result unchanged or folded into a merged load, so the caller's list is empty on return.
        /// Each pass removes at least the first load, because it always matches its own span and
        /// side, so the loop ends.
        /// </summary>
        internal static List<IConnectionLoad> ConsolidateLormenixSnowWindLoads(List<IConnectionLoad> loads, double memlength) {
            var ret = new List<IConnectionLoad>();
            while(loads.Count > 0) { // we need to find contiguous loads at the same location, likely defined in the input as two loads each with a single load term of different signs
                var firstLoad = loads.First();
                // Groups loads whose start and end, computed for memlength, both lie within 0.001
                // of the first load's and that share its side-load flag and side. The group
                // includes firstLoad itself and is sorted by Tag, which decides which load the
                // merge picks as target.
                var toCombine = loads.Where(x => Math.Abs(x.Start(memlength) - firstLoad.Start(memlength)) < .001 && Math.Abs(x.End(memlength) - firstLoad.End(memlength)) < .001 &&
                    x.IsSetSideLoad() == firstLoad.IsSetSideLoad() && x.SideLoadSide() == firstLoad.SideLoadSide()).OrderBy(z => z.Tag()).ToList();
                // When two or more loads in the group carry no unbalanced snow or directional wind
                // component, only the first of them by tag goes to the result untouched and the
                // group is rebuilt on the next pass; merging happens only once at most one such
                // load remains.
                if(toCombine.Count(x => !x.Components().Any(y => IsLormenixLoad((LoadComponentTypeEnum)y.loadComponentTypeEnum))) > 1) {
                    var load = toCombine.First(x => !x.Components().Any(y => IsLormenixLoad((LoadComponentTypeEnum)y.loadComponentTypeEnum)));
                    loads.Remove(load);
                    ret.Add(load);
                }
                else {
                    // The whole group leaves the input list before merging, so no load is handled
                    // twice.
                    toCombine.ForEach(x => loads.Remove(x));
                    // Order matters: the positive call removes from toCombine its target and the
                    // loads whose terms were all positive, and strips moved terms from the rest;
                    // the negative call then works on what is left. Example with no component of
                    // type code 1: A{+5} and B{+2, -1} in tag order give A{+5, +2} and B{-1}. A
                    // lone load with both signs is returned once, by the positive call, and the
                    // negative call returns null.
                    IConnectionLoad pn = ConsolidateLormenixSnowWindLoads(toCombine, true);
                    IConnectionLoad mn = ConsolidateLormenixSnowWindLoads(toCombine, false);
                    if (pn != null)
                        ret.Add(pn);
                    if (mn != null)
                        ret.Add(mn);
                }
            }
            return ret;
        }

        /// <summary>
        /// Picks one load of the group as target, appends to its component list every component of
        /// the given sign from the other loads, and returns it, or null when no load has a term of
        /// that sign. The target keeps all its own components, including opposite-sign ones. Every
        /// load must be a Connections.ConnectionLoad, since the component lists are reached through
        /// as casts.
        /// </summary>
        static IConnectionLoad ConsolidateLormenixSnowWindLoads(List<IConnectionLoad> similar, bool positive) {
            //if there is no UNB_O condition in the positive loads, arbitrarily select a load with a positive term to put the others on
            IConnectionLoad target = similar.FirstOrDefault(x => SignedComponents(x, positive).Any(y => y.loadComponentTypeEnum == 1));
            if (target == null)// no UNB_O condition, select an arbitrary positive example
                target = similar.FirstOrDefault(x => SignedComponents(x, positive).Count > 0);
            if (target == null) // it is possible that there are no loads with a positive term, so we're done
                return null;
            //otherwise, remove the target load from the master list and move the positive terms from the other loads onto that load
            similar.Remove(target);
            (target as Connections.ConnectionLoad).components.AddRange(similar.SelectMany(x => (x as Connections.ConnectionLoad).components.Where(y => IsLoadComponentSigned(y, positive)))); 
            // A load is removed here once all its terms have been moved. A load with opposite-sign
            // terms stays, without the terms already moved, for the later call for the other sign.
            similar.RemoveAll(x => SignedComponents(x, positive).Count > 0 && SignedComponents(x, !positive).Count == 0);
            // Strips the moved terms from the loads kept for the other sign. A component with both
            // signs is not stripped, so it sits on this target and also on its source load, where
            // the later call for the other sign moves it again.
            similar.ForEach(x => (x as Connections.ConnectionLoad).components.RemoveAll(y => IsLoadComponentSigned(y, positive) && !IsLoadComponentSigned(y, !positive)));
            //after the additions to the target load, it is possible that while the positive loads have all been moved there are negative terms 
            //that would exist on that load alone, so don't remove that until complete
            return target; 
        }

        /// <summary>
        /// Loads with no component of these types are the ones the merge may pass through
        /// unchanged.
        /// </summary>
        static bool IsLormenixLoad(LoadComponentTypeEnum loadType) {
            return IsSnowUnbalanced(loadType) || IsDirectionalWind(loadType);
        }

        /// <summary>
        /// SNOW_UNB_O is matched by name in addition to the inclusive numeric range of the
        /// plan-direction members.
        /// </summary>
        public static bool IsSnowUnbalanced(LoadComponentTypeEnum compType) {
            return compType is LoadComponentTypeEnum.SNOW_UNB_O || (compType >= LoadComponentTypeEnum.SNOW_UNBALANCED_PLANNORTH && compType <= LoadComponentTypeEnum.SNOW_UNBALANCED_PLANWEST);
        }

        /// <summary>
        /// Both bounds are inclusive and compare enum values numerically, so any value declared
        /// between them counts, whatever its name; GetComponentValue scans the same two ranges for
        /// WIND_AL.
        /// </summary>
        public static bool IsDirectionalWind(LoadComponentTypeEnum compType) {
            return (compType >= LoadComponentTypeEnum.WIND_PRIMARY_PLANNORTH_POS && compType <= LoadComponentTypeEnum.WIND_ALTERNATIVE_PRIMARY_PLANSOUTHWEST_NEG) ||
                    (compType >= LoadComponentTypeEnum.TORNADO_PRIMARY_PLANNORTH_POS && compType <= LoadComponentTypeEnum.TORNADO_ALTERNATIVE_PRIMARY_PLANSOUTHWEST_NEG);
        }

        /// <summary>
        /// Maps a snow or wind component type to a short label; POS and NEG members end in + and -,
        /// tornado members carry a T_ prefix, and any type without a case gets an empty string.
        /// </summary>
        public static string GetSnowOrWindLoadSpecialDescription(LoadComponentTypeEnum compType) {
            string ret = "";
            switch (compType) {
                case LoadComponentTypeEnum.SNOW_UNB_O: ret = "Unb_O"; break;
                case LoadComponentTypeEnum.SNOW_UNBALANCED_PLANNORTH: ret = "Unb_N"; break;
                case LoadComponentTypeEnum.SNOW_UNBALANCED_PLANSOUTH: ret = "Unb_S"; break;
                case LoadComponentTypeEnum.SNOW_UNBALANCED_PLANEAST: ret = "Unb_E"; break;
                case LoadComponentTypeEnum.SNOW_UNBALANCED_PLANWEST: ret = "Unb_W"; break;

                case LoadComponentTypeEnum.WIND_PRIMARY_PLANNORTH_POS: ret = "N_EX+"; break;
                case LoadComponentTypeEnum.WIND_PRIMARY_PLANNORTH_NEG: ret = "N_EX-"; break;
                case LoadComponentTypeEnum.WIND_PRIMARY_PLANSOUTH_POS: ret = "S_EX+"; break;
                case LoadComponentTypeEnum.WIND_PRIMARY_PLANSOUTH_NEG: ret = "S_EX-"; break;
                case LoadComponentTypeEnum.WIND_PRIMARY_PLANEAST_POS: ret = "E_EX+"; break;
                case LoadComponentTypeEnum.WIND_PRIMARY_PLANEAST_NEG: ret = "E_EX-"; break;
                case LoadComponentTypeEnum.WIND_PRIMARY_PLANWEST_POS: ret = "W_EX+"; break;
                case LoadComponentTypeEnum.WIND_PRIMARY_PLANWEST_NEG: ret = "W_EX-"; break;
                case LoadComponentTypeEnum.WIND_PRIMARY_PLANNORTHEAST_POS: ret = "NE_EX+"; break;
                case LoadComponentTypeEnum.WIND_PRIMARY_PLANNORTHEAST_NEG: ret = "NE_EX-"; break;
                case LoadComponentTypeEnum.WIND_PRIMARY_PLANNORTHWEST_POS: ret = "NW_EX+"; break;
                case LoadComponentTypeEnum.WIND_PRIMARY_PLANNORTHWEST_NEG: ret = "NW_EX-"; break;
                case LoadComponentTypeEnum.WIND_PRIMARY_PLANSOUTHEAST_POS: ret = "SE_EX+"; break;
                case LoadComponentTypeEnum.WIND_PRIMARY_PLANSOUTHEAST_NEG: ret = "SE_EX-"; break;
                case LoadComponentTypeEnum.WIND_PRIMARY_PLANSOUTHWEST_POS: ret = "SW_EX+"; break;
                case LoadComponentTypeEnum.WIND_PRIMARY_PLANSOUTHWEST_NEG: ret = "SW_EX-"; break;

                case LoadComponentTypeEnum.WIND_SECONDARY_ENVELOPE_POS: ret = "C&C+"; break;
                case LoadComponentTypeEnum.WIND_SECONDARY_ENVELOPE_NEG: ret = "C&C-"; break;
                case LoadComponentTypeEnum.WIND_SECONDARY_LT_ENVELOPE_POS: ret = "C&C_LT+"; break;
                case LoadComponentTypeEnum.WIND_SECONDARY_LT_ENVELOPE_NEG: ret = "C&C_LT-"; break;

                case LoadComponentTypeEnum.WIND_INTERNAL_PLANNORTH_POS: ret = "N_INT+"; break;
                case LoadComponentTypeEnum.WIND_INTERNAL_PLANNORTH_NEG: ret = "N_INT-"; break;
                case LoadComponentTypeEnum.WIND_INTERNAL_PLANSOUTH_POS: ret = "S_INT+"; break;
                case LoadComponentTypeEnum.WIND_INTERNAL_PLANSOUTH_NEG: ret = "S_INT-"; break;
                case LoadComponentTypeEnum.WIND_INTERNAL_PLANEAST_POS: ret = "E_INT+"; break;
                case LoadComponentTypeEnum.WIND_INTERNAL_PLANEAST_NEG: ret = "E_INT-"; break;
                case LoadComponentTypeEnum.WIND_INTERNAL_PLANWEST_POS: ret = "W_INT+"; break;
                case LoadComponentTypeEnum.WIND_INTERNAL_PLANWEST_NEG: ret = "W_INT-"; break;
                case LoadComponentTypeEnum.WIND_INTERNAL_PLANNORTHEAST_POS: ret = "NE_INT+"; break;
                case LoadComponentTypeEnum.WIND_INTERNAL_PLANNORTHEAST_NEG: ret = "NE_INT-"; break;
                case LoadComponentTypeEnum.WIND_INTERNAL_PLANNORTHWEST_POS: ret = "NW_INT+"; break;
                case LoadComponentTypeEnum.WIND_INTERNAL_PLANNORTHWEST_NEG: ret = "NW_INT-"; break;
                case LoadComponentTypeEnum.WIND_INTERNAL_PLANSOUTHEAST_POS: ret = "SE_INT+"; break;
                case LoadComponentTypeEnum.WIND_INTERNAL_PLANSOUTHEAST_NEG: ret = "SE_INT-"; break;
                case LoadComponentTypeEnum.WIND_INTERNAL_PLANSOUTHWEST_POS: ret = "SW_INT+"; break;
                case LoadComponentTypeEnum.WIND_INTERNAL_PLANSOUTHWEST_NEG: ret = "SW_INT-"; break;

                case LoadComponentTypeEnum.WIND_ALTERNATIVE_PRIMARY_PLANNORTH_POS: ret = "N_AEX+"; break;
                case LoadComponentTypeEnum.WIND_ALTERNATIVE_PRIMARY_PLANNORTH_NEG: ret = "N_AEX-"; break;
                case LoadComponentTypeEnum.WIND_ALTERNATIVE_PRIMARY_PLANSOUTH_POS: ret = "S_AEX+"; break;
                case LoadComponentTypeEnum.WIND_ALTERNATIVE_PRIMARY_PLANSOUTH_NEG: ret = "S_AEX-"; break;
                case LoadComponentTypeEnum.WIND_ALTERNATIVE_PRIMARY_PLANEAST_POS: ret = "E_AEX+"; break;
                case LoadComponentTypeEnum.WIND_ALTERNATIVE_PRIMARY_PLANEAST_NEG: ret = "E_AEX-"; break;
                case LoadComponentTypeEnum.WIND_ALTERNATIVE_PRIMARY_PLANWEST_POS: ret = "W_AEX+"; break;
                case LoadComponentTypeEnum.WIND_ALTERNATIVE_PRIMARY_PLANWEST_NEG: ret = "W_AEX-"; break;
                case LoadComponentTypeEnum.WIND_ALTERNATIVE_PRIMARY_PLANNORTHEAST_POS: ret = "NE_AEX+"; break;
                case LoadComponentTypeEnum.WIND_ALTERNATIVE_PRIMARY_PLANNORTHEAST_NEG: ret = "NE_AEX-"; break;
                case LoadComponentTypeEnum.WIND_ALTERNATIVE_PRIMARY_PLANNORTHWEST_POS: ret = "NW_AEX+"; break;
                case LoadComponentTypeEnum.WIND_ALTERNATIVE_PRIMARY_PLANNORTHWEST_NEG: ret = "NW_AEX-"; break;
                case LoadComponentTypeEnum.WIND_ALTERNATIVE_PRIMARY_PLANSOUTHEAST_POS: ret = "SE_AEX+"; break;
                case LoadComponentTypeEnum.WIND_ALTERNATIVE_PRIMARY_PLANSOUTHEAST_NEG: ret = "SE_AEX-"; break;
                case LoadComponentTypeEnum.WIND_ALTERNATIVE_PRIMARY_PLANSOUTHWEST_POS: ret = "SW_AEX+"; break;
                case LoadComponentTypeEnum.WIND_ALTERNATIVE_PRIMARY_PLANSOUTHWEST_NEG: ret = "SW_AEX-"; break;

                case LoadComponentTypeEnum.TORNADO_PRIMARY_PLANNORTH_POS: ret = "T_N_EX+"; break;
                case LoadComponentTypeEnum.TORNADO_PRIMARY_PLANNORTH_NEG: ret = "T_N_EX-"; break;
                case LoadComponentTypeEnum.TORNADO_PRIMARY_PLANSOUTH_POS: ret = "T_S_EX+"; break;
                case LoadComponentTypeEnum.TORNADO_PRIMARY_PLANSOUTH_NEG: ret = "T_S_EX-"; break;
                case LoadComponentTypeEnum.TORNADO_PRIMARY_PLANEAST_POS: ret = "T_E_EX+"; break;
                case LoadComponentTypeEnum.TORNADO_PRIMARY_PLANEAST_NEG: ret = "T_E_EX-"; break;
                case LoadComponentTypeEnum.TORNADO_PRIMARY_PLANWEST_POS: ret = "T_W_EX+"; break;
                case LoadComponentTypeEnum.TORNADO_PRIMARY_PLANWEST_NEG: ret = "T_W_EX-"; break;
                case LoadComponentTypeEnum.TORNADO_PRIMARY_PLANNORTHEAST_POS: ret = "T_NE_EX+"; break;
                case LoadComponentTypeEnum.TORNADO_PRIMARY_PLANNORTHEAST_NEG: ret = "T_NE_EX-"; break;
                case LoadComponentTypeEnum.TORNADO_PRIMARY_PLANNORTHWEST_POS: ret = "T_NW_EX+"; break;
                case LoadComponentTypeEnum.TORNADO_PRIMARY_PLANNORTHWEST_NEG: ret = "T_NW_EX-"; break;
                case LoadComponentTypeEnum.TORNADO_PRIMARY_PLANSOUTHEAST_POS: ret = "T_SE_EX+"; break;
                case LoadComponentTypeEnum.TORNADO_PRIMARY_PLANSOUTHEAST_NEG: ret = "T_SE_EX-"; break;
                case LoadComponentTypeEnum.TORNADO_PRIMARY_PLANSOUTHWEST_POS: ret = "T_SW_EX+"; break;
                case LoadComponentTypeEnum.TORNADO_PRIMARY_PLANSOUTHWEST_NEG: ret = "T_SW_EX-"; break;

                case LoadComponentTypeEnum.TORNADO_SECONDARY_ENVELOPE_POS: ret = "T_C&C+"; break;
                case LoadComponentTypeEnum.TORNADO_SECONDARY_ENVELOPE_NEG: ret = "T_C&C-"; break;
                case LoadComponentTypeEnum.TORNADO_SECONDARY_LT_ENVELOPE_POS: ret = "T_C&C_LT+"; break;
                case LoadComponentTypeEnum.TORNADO_SECONDARY_LT_ENVELOPE_NEG: ret = "T_C&C_LT-"; break;

                case LoadComponentTypeEnum.TORNADO_INTERNAL_PLANNORTH_POS: ret = "T_N_INT+"; break;
                case LoadComponentTypeEnum.TORNADO_INTERNAL_PLANNORTH_NEG: ret = "T_N_INT-"; break;
                case LoadComponentTypeEnum.TORNADO_INTERNAL_PLANSOUTH_POS: ret = "T_S_INT+"; break;
                case LoadComponentTypeEnum.TORNADO_INTERNAL_PLANSOUTH_NEG: ret = "T_S_INT-"; break;
                case LoadComponentTypeEnum.TORNADO_INTERNAL_PLANEAST_POS: ret = "T_E_INT+"; break;
                case LoadComponentTypeEnum.TORNADO_INTERNAL_PLANEAST_NEG: ret = "T_E_INT-"; break;
                case LoadComponentTypeEnum.TORNADO_INTERNAL_PLANWEST_POS: ret = "T_W_INT+"; break;
                case LoadComponentTypeEnum.TORNADO_INTERNAL_PLANWEST_NEG: ret = "T_W_INT-"; break;
                case LoadComponentTypeEnum.TORNADO_INTERNAL_PLANNORTHEAST_POS: ret = "T_NE_INT+"; break;
                case LoadComponentTypeEnum.TORNADO_INTERNAL_PLANNORTHEAST_NEG: ret = "T_NE_INT-"; break;
                case LoadComponentTypeEnum.TORNADO_INTERNAL_PLANNORTHWEST_POS: ret = "T_NW_INT+"; break;
                case LoadComponentTypeEnum.TORNADO_INTERNAL_PLANNORTHWEST_NEG: ret = "T_NW_INT-"; break;
                case LoadComponentTypeEnum.TORNADO_INTERNAL_PLANSOUTHEAST_POS: ret = "T_SE_INT+"; break;
                case LoadComponentTypeEnum.TORNADO_INTERNAL_PLANSOUTHEAST_NEG: ret = "T_SE_INT-"; break;
                case LoadComponentTypeEnum.TORNADO_INTERNAL_PLANSOUTHWEST_POS: ret = "T_SW_INT+"; break;
                case LoadComponentTypeEnum.TORNADO_INTERNAL_PLANSOUTHWEST_NEG: ret = "T_SW_INT-"; break;

                case LoadComponentTypeEnum.TORNADO_ALTERNATIVE_PRIMARY_PLANNORTH_POS: ret = "T_N_AEX+"; break;
                case LoadComponentTypeEnum.TORNADO_ALTERNATIVE_PRIMARY_PLANNORTH_NEG: ret = "T_N_AEX-"; break;
                case LoadComponentTypeEnum.TORNADO_ALTERNATIVE_PRIMARY_PLANSOUTH_POS: ret = "T_S_AEX+"; break;
                case LoadComponentTypeEnum.TORNADO_ALTERNATIVE_PRIMARY_PLANSOUTH_NEG: ret = "T_S_AEX-"; break;
                case LoadComponentTypeEnum.TORNADO_ALTERNATIVE_PRIMARY_PLANEAST_POS: ret = "T_E_AEX+"; break;
                case LoadComponentTypeEnum.TORNADO_ALTERNATIVE_PRIMARY_PLANEAST_NEG: ret = "T_E_AEX-"; break;
                case LoadComponentTypeEnum.TORNADO_ALTERNATIVE_PRIMARY_PLANWEST_POS: ret = "T_W_AEX+"; break;
                case LoadComponentTypeEnum.TORNADO_ALTERNATIVE_PRIMARY_PLANWEST_NEG: ret = "T_W_AEX-"; break;
                case LoadComponentTypeEnum.TORNADO_ALTERNATIVE_PRIMARY_PLANNORTHEAST_POS: ret = "T_NE_AEX+"; break;
                case LoadComponentTypeEnum.TORNADO_ALTERNATIVE_PRIMARY_PLANNORTHEAST_NEG: ret = "T_NE_AEX-"; break;
                case LoadComponentTypeEnum.TORNADO_ALTERNATIVE_PRIMARY_PLANNORTHWEST_POS: ret = "T_NW_AEX+"; break;
                case LoadComponentTypeEnum.TORNADO_ALTERNATIVE_PRIMARY_PLANNORTHWEST_NEG: ret = "T_NW_AEX-"; break;
                case LoadComponentTypeEnum.TORNADO_ALTERNATIVE_PRIMARY_PLANSOUTHEAST_POS: ret = "T_SE_AEX+"; break;
                case LoadComponentTypeEnum.TORNADO_ALTERNATIVE_PRIMARY_PLANSOUTHEAST_NEG: ret = "T_SE_AEX-"; break;
                case LoadComponentTypeEnum.TORNADO_ALTERNATIVE_PRIMARY_PLANSOUTHWEST_POS: ret = "T_SW_AEX+"; break;
                case LoadComponentTypeEnum.TORNADO_ALTERNATIVE_PRIMARY_PLANSOUTHWEST_NEG: ret = "T_SW_AEX-"; break;
            }
            return ret;
        }
    }
}
