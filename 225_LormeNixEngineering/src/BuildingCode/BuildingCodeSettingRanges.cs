/*
 * Supplies minimum and maximum bounds for building-code load and deflection settings as virtual
 * properties, so a derived class can override only the bounds it needs. Most pairs return 0 for
 * both ends. The nonzero values are the floor and roof mass dead load maxima, the FJ, FB, Header
 * and Roof live and total load pairs, the FB cantilever pairs, and
 * FBAllowableCantileverDeflectionMax, which alone goes through unit conversion.
 */
using LormeNix.Foundation.Units;

namespace LormeNix.Engineering.BuildingCode
{
    /// <summary>
    /// Not abstract, so an instance can be used directly and returns these base values unchanged.
    /// </summary>
    public class BuildingCodeSettingRanges
    {
        /// <summary>
        /// Every floor bound here returns 0 except FloorMassDeadLoadMax.
        /// </summary>
        public virtual float FloorTopChordDeadLoadMin
        {
            get { return 0f; }
        }

        public virtual float FloorTopChordDeadLoadMax
        {
            get { return 0f; }
        }

        public virtual float FloorLiveLoadMin
        {
            get { return 0f; }
        }

        public virtual float FloorLiveLoadMax
        {
            get { return 0f; }
        }

        public virtual float FloorLiveLoadConcentratedMin
        {
            get { return 0f; }
        }

        public virtual float FloorLiveLoadConcentratedMax
        {
            get { return 0f; }
        }

        public virtual float FloorBottomChordDeadLoadMin
        {
            get { return 0f; }
        }

        public virtual float FloorBottomChordDeadLoadMax
        {
            get { return 0f; }
        }

        public virtual float FloorMassDeadLoadMin
        {
            get { return 0f; }
        }

        /// <summary>
        /// Returned as a plain number with no unit conversion, unlike the deflection bound at the
        /// FB cantilever maximum.
        /// </summary>
        public virtual float FloorMassDeadLoadMax
        {
            get { return 1000f; }
        }

        /// <summary>
        /// Every roof top and bottom chord bound returns 0 for both ends.
        /// </summary>
        public virtual float RoofTopChordLiveLoadMin
        {
            get { return 0f; }
        }

        public virtual float RoofTopChordLiveLoadMax
        {
            get { return 0f; }
        }

        public virtual float RoofTopChordDeadLoadMin
        {
            get { return 0f; }
        }

        public virtual float RoofTopChordDeadLoadMax
        {
            get { return 0f; }
        }

        public virtual float RoofBottomChordLiveLoadMin
        {
            get { return 0f; }
        }

        public virtual float RoofBottomChordLiveLoadMax
        {
            get { return 0f; }
        }

        public virtual float RoofBottomChordDeadLoadMin
        {
            get { return 0f; }
        }

        public virtual float RoofBottomChordDeadLoadMax
        {
            get { return 0f; }
        }

        public virtual float RoofMassDeadLoadMin
        {
            get { return 0f; }
        }

        /// <summary>
        /// Matches FloorMassDeadLoadMax; these are the only two mass bounds, and both minima are 0.
        /// </summary>
        public virtual float RoofMassDeadLoadMax
        {
            get { return 1000f; }
        }

        /// <summary>
        /// Gable, attic and wall bounds all return 0 for both ends.
        /// </summary>
        public virtual float GableTopChordDeadLoadMin
        {
            get { return 0f; }
        }

        public virtual float GableTopChordDeadLoadMax
        {
            get { return 0f; }
        }

        public virtual float GableBottomChordDeadLoadMin
        {
            get { return 0f; }
        }

        public virtual float GableBottomChordDeadLoadMax
        {
            get { return 0f; }
        }

        public virtual float AtticFloorLiveLoadMin
        {
            get { return 0f; }
        }

        public virtual float AtticFloorLiveLoadMax
        {
            get { return 0f; }
        }

        public virtual float AtticFloorLiveLoadConcentratedMin
        {
            get { return 0f; }
        }

        public virtual float AtticFloorLiveLoadConcentratedMax
        {
            get { return 0f; }
        }

        public virtual float AtticFloorDeadLoadMin
        {
            get { return 0f; }
        }

        public virtual float AtticFloorDeadLoadMax
        {
            get { return 0f; }
        }

        public virtual float AtticCeilingDeadLoadMin
        {
            get { return 0f; }
        }

        public virtual float AtticCeilingDeadLoadMax
        {
            get { return 0f; }
        }

        public virtual float AtticWallDeadLoadMin
        {
            get { return 0f; }
        }

        public virtual float AtticWallDeadLoadMax
        {
            get { return 0f; }
        }

        public virtual float WallDeadLoadMin
        {
            get { return 0f; }
        }

        public virtual float WallDeadLoadMax
        {
            get { return 0f; }
        }

        /// <summary>
        /// FJ live and total pairs both span 240 to 1200, the same range used by FB, Header and
        /// Roof live.
        /// </summary>
        public virtual float FJLiveLoadMin
        {
            get { return 240f; }
        }

        public virtual float FJLiveLoadMax
        {
            get { return 1200f; }
        }

        public virtual float FJTotalLoadMin
        {
            get { return 240f; }
        }

        public virtual float FJTotalLoadMax
        {
            get { return 1200f; }
        }

        /// <summary>
        /// Every FJ limit bound and both FJ cantilever deflection bounds return 0.
        /// </summary>
        public virtual float FJLiveLoadLimitMin
        {
            get { return 0f; }
        }

        public virtual float FJLiveLoadLimitMax
        {
            get { return 0f; }
        }

        public virtual float FJTotalLoadLimitMin
        {
            get { return 0f; }
        }

        public virtual float FJTotalLoadLimitMax
        {
            get { return 0f; }
        }

        public virtual float FJAllowableCantileverDeflectionMin
        {
            get { return 0f; }
        }

        public virtual float FJAllowableCantileverDeflectionMax
        {
            get { return 0f; }
        }

        /// <summary>
        /// The FB live and total pairs match FJ at 240 to 1200.
        /// </summary>
        public virtual float FBLiveLoadMin
        {
            get { return 240f; }
        }

        public virtual float FBLiveLoadMax
        {
            get { return 1200f; }
        }

        public virtual float FBTotalLoadMin
        {
            get { return 240f; }
        }

        public virtual float FBTotalLoadMax
        {
            get { return 1200f; }
        }

        /// <summary>
        /// Each FB cantilever bound is half the matching main FB bound: 120 against 240 and 600
        /// against 1200.
        /// </summary>
        public virtual float FBCantileverLiveLoadMin
        {
            get { return 120f; }
        }

        public virtual float FBCantileverLiveLoadMax
        {
            get { return 600f; }
        }

        public virtual float FBCantileverTotalLoadMin
        {
            get { return 120f; }
        }

        public virtual float FBCantileverTotalLoadMax
        {
            get { return 600f; }
        }

        /// <summary>
        /// Every FB limit bound returns 0, as does the FB cantilever deflection minimum.
        /// </summary>
        public virtual float FBLiveLoadLimitMin
        {
            get { return 0f; }
        }

        public virtual float FBLiveLoadLimitMax
        {
            get { return 0f; }
        }

        public virtual float FBTotalLoadLimitMin
        {
            get { return 0f; }
        }

        public virtual float FBTotalLoadLimitMax
        {
            get { return 0f; }
        }

        public virtual float FBAllowableCantileverDeflectionMin
        {
            get { return 0f; }
        }

        public virtual float FBAllowableCantileverDeflectionMax
        {
            // Converts 0.375 inch to the internal length unit on every read rather than caching
            // it, so the returned number depends on UnitsAPI's internal unit.
            get { return UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(0.375f, LengthMeasurementUnit.Inch); }
        }

        /// <summary>
        /// Header pairs repeat the FJ range of 240 to 1200, and the header limit bounds return 0.
        /// </summary>
        public virtual float HeaderLiveLoadMin
        {
            get { return 240f; }
        }

        public virtual float HeaderLiveLoadMax
        {
            get { return 1200f; }
        }

        public virtual float HeaderTotalLoadMin
        {
            get { return 240f; }
        }

        public virtual float HeaderTotalLoadMax
        {
            get { return 1200f; }
        }

        public virtual float HeaderLiveLoadLimitMin
        {
            get { return 0f; }
        }

        public virtual float HeaderLiveLoadLimitMax
        {
            get { return 0f; }
        }

        public virtual float HeaderTotalLoadLimitMin
        {
            get { return 0f; }
        }

        public virtual float HeaderTotalLoadLimitMax
        {
            get { return 0f; }
        }

        public virtual float RoofLiveLoadMin
        {
            get { return 240f; }
        }

        public virtual float RoofLiveLoadMax
        {
            get { return 1200f; }
        }

        public virtual float RoofTotalLoadMin
        {
            // The only pair whose minimum (180) differs from the matching live load minimum (240);
            // the maximum stays 1200.
            get { return 180f; }
        }

        public virtual float RoofTotalLoadMax
        {
            get { return 1200f; }
        }

        /// <summary>
        /// The roof limit bounds return 0 at both ends, as all limit pairs in this class do.
        /// </summary>
        public virtual float RoofLiveLoadLimitMin
        {
            get { return 0f; }
        }

        public virtual float RoofLiveLoadLimitMax
        {
            get { return 0f; }
        }

        public virtual float RoofTotalLoadLimitMin
        {
            get { return 0f; }
        }

        public virtual float RoofTotalLoadLimitMax
        {
            get { return 0f; }
        }
    }
}
