/*
 * Describes one drag load: its amount, restraint, load type, origin, live-load condition and two
 * flags, plus a list of Dist entries. The eight-argument constructor stores the list reference
 * itself, so later changes the caller makes to that list show through DistanceArray.
 */
using System.Collections.Generic;

namespace LormeNix.Serialization.Truss
{
    public sealed class DragLoadCondition
    {
        public double? DragLoad { get; set; }
        public LoadTypeEnum? LoadType { get; set; }
        /// <summary>
        /// A List despite its name. It is null after the parameterless constructor until something
        /// sets it.
        /// </summary>
        public List<Dist> DistanceArray { get; set; }
        public double? DragRestraint { get; set; }
        public LoadOriginEnum? LoadOriginEnum { get; set; }
        public LiveLoadCondEnum? LiveLoadCondition { get; set; }
        public bool? Advanced { get; set; }
        public bool? IsRestraintAppliedToTC { get; set; }

        public DragLoadCondition()
        {

        }
        public DragLoadCondition(double? dragLoad, LoadTypeEnum? loadType, List<Dist> distanceArray, double? dragRestraint, LoadOriginEnum? loadOriginEnum, LiveLoadCondEnum? liveLoadCondition, bool? advanced, bool? isRestraintAppliedToTC)
        {
            DragLoad = dragLoad;
            LoadType = loadType;
            DistanceArray = distanceArray;
            DragRestraint = dragRestraint;
            LoadOriginEnum = loadOriginEnum;
            LiveLoadCondition = liveLoadCondition;
            Advanced = advanced;
            IsRestraintAppliedToTC = isRestraintAppliedToTC;
        }
    }
}
