/*
 * Supplies the allowed minimum and maximum values for load and deflection settings under the NBCC
 * loading standards. GetNBCCRanges maps a loading standard type to one of several shared range
 * objects held in static fields, falling back to the base set for any type it does not list. The
 * base class gives every bound shown here, most written in pascals or inches and converted with
 * UnitsAPI.ConvertToInternal on every read. Each subclass overrides only the few minimums that
 * differ for its Part 9 residential, Part 4 farm or Part 4 commercial group, and the 2020
 * standards have their own residential and commercial subclasses.
 */
namespace LormeNix.Engineering.BuildingCode.NBCC
{
    using LormeNix.Engineering.BuildingCode;
    using LormeNix.Foundation.Units;

    /// <summary>
    /// Base range set, also returned by GetNBCCRanges for any loading standard it does not list.
    /// </summary>
    public class BuildingCodeSettingRangesNBCC : BuildingCodeSettingRanges
    {
        /// <summary>
        /// Each range set is created once, when the class is first used, and GetNBCCRanges hands
        /// out that same object on every call rather than a new one per caller.
        /// </summary>
        private static BuildingCodeSettingRangesNBCC defaultRanges = new BuildingCodeSettingRangesNBCC();
        private static BuildingCodeSettingRangesNBCC part9ResidentialRanges = new BuildingCodeSettingRangesNBCC_Part9Residential();
        private static BuildingCodeSettingRangesNBCC part4FarmRanges = new BuildingCodeSettingRangesNBCC_Part4Farm();
        private static BuildingCodeSettingRangesNBCC part4CommercialRanges = new BuildingCodeSettingRangesNBCC_Part4Commercial();

        /// <summary>
        /// The 2020 standards get their own residential and commercial sets, while NBCCFarm always
        /// maps to the single farm set.
        /// </summary>
        private static BuildingCodeSettingRangesNBCC part9ResidentialRangesNBCC2020 = new BuildingCodeSettingRangesNBCC2020_Part9Residential();
        private static BuildingCodeSettingRangesNBCC part4CommercialRangesNBCC2020 = new BuildingCodeSettingRangesNBCC2020_Part4Commercial();

        /// <summary>
        /// The 2005, 2010 and 2015 commercial standards share one set, and the residential ones
        /// share another. For example, NBCCCommercial2010 returns part4CommercialRanges, whose
        /// RoofTopChordDeadLoadMin is 5 Pa while FloorLiveLoadMin is inherited as 50 Pa.
        /// NBCCResidential2020 returns the 2020 residential set, with a 40 Pa floor live minimum.
        /// </summary>
        public static BuildingCodeSettingRangesNBCC GetNBCCRanges(LoadingStandardType loadingStandardType)
        {
            switch (loadingStandardType)
            {
                case LoadingStandardType.NBCCCommercial2005:
                case LoadingStandardType.NBCCCommercial2010:
                case LoadingStandardType.NBCCCommercial2015:
                    return part4CommercialRanges;
                case LoadingStandardType.NBCCFarm:
                    return part4FarmRanges;
                case LoadingStandardType.NBCCResidential2005:
                case LoadingStandardType.NBCCResidential2010:
                case LoadingStandardType.NBCCResidential2015:
                    return part9ResidentialRanges;

                case LoadingStandardType.NBCCCommercial2020:
                    return part4CommercialRangesNBCC2020;
                case LoadingStandardType.NBCCResidential2020:
                    return part9ResidentialRangesNBCC2020;
                // Any other value gets the base ranges instead of an error, so an unlisted
                // standard still receives usable bounds.
                default:
                    return defaultRanges;
            }
        }

        /// <summary>
        /// Bounds are written in pascals and converted to internal units on each read, so the
        /// internal unit system can change without editing these values; 1000 Pa is the upper bound
        /// for every load here.
        /// </summary>
        public override float FloorBottomChordDeadLoadMax
        {
            get
            {
                return UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(1000.0f, PressureMeasurementUnit.Pascal);
            }
        }

        public override float FloorBottomChordDeadLoadMin
        {
            get
            {
                return UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(5.0f, PressureMeasurementUnit.Pascal);
            }
        }

        public override float FloorLiveLoadMax
        {
            get
            {
                return UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(1000.0f, PressureMeasurementUnit.Pascal);
            }
        }

        public override float FloorLiveLoadMin
        {
            get
            {
                return UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(50.0f, PressureMeasurementUnit.Pascal);
            }
        }

        public override float FloorTopChordDeadLoadMax
        {
            get
            {
                return UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(1000.0f, PressureMeasurementUnit.Pascal);
            }
        }

        public override float FloorTopChordDeadLoadMin
        {
            get
            {
                return UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(10.0f, PressureMeasurementUnit.Pascal);
            }
        }

        public override float RoofBottomChordDeadLoadMax
        {
            get
            {
                return UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(1000.0f, PressureMeasurementUnit.Pascal);
            }
        }

        /// <summary>
        /// Zero needs no unit conversion, so it is returned directly; subclasses raise this
        /// minimum, for example to 7 Pa for the earlier residential set and 7.3 Pa for the 2020
        /// sets.
        /// </summary>
        public override float RoofBottomChordDeadLoadMin
        {
            get
            {
                return 0.0f;
            }
        }

        public override float RoofBottomChordLiveLoadMin
        {
            get
            {
                return 0.0f;
            }
        }

        public override float RoofBottomChordLiveLoadMax
        {
            get
            {
                return UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(1000.0f, PressureMeasurementUnit.Pascal);
            }
        }

        public override float RoofTopChordDeadLoadMax
        {
            get
            {
                return UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(1000.0f, PressureMeasurementUnit.Pascal);
            }
        }

        public override float RoofTopChordDeadLoadMin
        {
            get
            {
                return UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(3.0f, PressureMeasurementUnit.Pascal);
            }
        }

        /// <summary>
        /// Declared virtual here rather than override, so it is read through an NBCC ranges
        /// reference; the 2020 sets raise it from 10 Pa to 10.4 Pa.
        /// </summary>
        public virtual float RoofTopChordDeadLoadMinFlatSlope
        {
            get
            {
                return UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(10.0f, PressureMeasurementUnit.Pascal);
            }
        }

        public override float RoofTopChordLiveLoadMax
        {
            get
            {
                return float.MaxValue;
            }
        }

        public override float RoofTopChordLiveLoadMin
        {
            get
            {
                return float.MaxValue;
            }
        }

        public virtual float MinNonFlatRoofSlope
        {
            get
            {
                return UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(2.0f, PressureMeasurementUnit.Pascal);
            }
        }

        /// <summary>
        /// Attic floor minimums are 10 Pa for both live and dead load, and the attic ceiling
        /// dead-load minimum is 5 Pa.
        /// </summary>
        public override float AtticFloorLiveLoadMin
        {
            get
            {
                return UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(10.0f, PressureMeasurementUnit.Pascal);
            }
        }

        public override float AtticFloorLiveLoadMax
        {
            get
            {
                return UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(1000.0f, PressureMeasurementUnit.Pascal);
            }
        }

        public override float AtticFloorDeadLoadMin
        {
            get
            {
                return UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(10.0f, PressureMeasurementUnit.Pascal);
            }
        }

        public override float AtticFloorDeadLoadMax
        {
            get
            {
                return UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(1000.0f, PressureMeasurementUnit.Pascal);
            }
        }

        public override float AtticCeilingDeadLoadMin
        {
            get
            {
                return UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(5.0f, PressureMeasurementUnit.Pascal);
            }
        }

        public override float AtticCeilingDeadLoadMax
        {
            get
            {
                return UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(1000.0f, PressureMeasurementUnit.Pascal);
            }
        }

        /// <summary>
        /// This class sets only a maximum for attic wall dead load, with no matching minimum among
        /// its members.
        /// </summary>
        public override float AtticWallDeadLoadMax
        {
            get
            {
                return UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(1000.0f, PressureMeasurementUnit.Pascal);
            }
        }

        /// <summary>
        /// Deflection limits are lengths, given in inches and converted with the length unit type
        /// rather than the pressure one.
        /// </summary>
        public override float FJLiveLoadLimitMax
        {
            get
            {
                return UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(5.0f, LengthMeasurementUnit.Inch);
            }
        }

        /// <summary>
        /// FJ and FB share the same limits: 5 in for live and total load, and a much tighter 0.375
        /// in for cantilever deflection.
        /// </summary>
        public override float FJAllowableCantileverDeflectionMax
        {
            get
            {
                return UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(0.375f, LengthMeasurementUnit.Inch);
            }
        }

        public override float FJTotalLoadLimitMax
        {
            get
            {
                return UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(5.0f, LengthMeasurementUnit.Inch);
            }
        }

        public override float FBLiveLoadLimitMax
        {
            get
            {
                return UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(5.0f, LengthMeasurementUnit.Inch);
            }
        }

        public override float FBAllowableCantileverDeflectionMax
        {
            get
            {
                return UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(0.375f, LengthMeasurementUnit.Inch);
            }
        }

        public override float FBTotalLoadLimitMax
        {
            get
            {
                return UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(5.0f, LengthMeasurementUnit.Inch);
            }
        }

        /// <summary>
        /// Header and roof limits use the same 5 in cap as the FJ and FB live and total limits.
        /// </summary>
        public override float HeaderLiveLoadLimitMax
        {
            get
            {
                return UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(5.0f, LengthMeasurementUnit.Inch);
            }
        }

        public override float HeaderTotalLoadLimitMax
        {
            get
            {
                return UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(5.0f, LengthMeasurementUnit.Inch);
            }
        }

        public override float RoofLiveLoadLimitMax
        {
            get
            {
                return UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(5.0f, LengthMeasurementUnit.Inch);
            }
        }

        public override float RoofTotalLoadLimitMax
        {
            get
            {
                return UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(5.0f, LengthMeasurementUnit.Inch);
            }
        }
    }

    /// <summary>
    /// The 2020 residential set keeps the earlier residential floor live minimum of 40 Pa. It
    /// raises the roof minimums to 7.3 Pa bottom chord and 5.2 Pa top chord, up from 7 Pa and 3 Pa.
    /// </summary>
    public class BuildingCodeSettingRangesNBCC2020_Part9Residential : BuildingCodeSettingRangesNBCC
    {
        public override float FloorLiveLoadMin
        {
            get
            {
                return UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(40.0f, PressureMeasurementUnit.Pascal);
            }
        }

        public override float RoofBottomChordDeadLoadMin
        {
            get
            {
                return UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(7.3f, PressureMeasurementUnit.Pascal);
            }
        }

        public override float RoofTopChordDeadLoadMin
        {
            get
            {
                return UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(5.2f, PressureMeasurementUnit.Pascal);
            }
        }

        /// <summary>
        /// Overrides the virtual flat-slope minimum introduced by the base NBCC class; the earlier
        /// residential set does not override it and so keeps 10 Pa.
        /// </summary>
        public override float RoofTopChordDeadLoadMinFlatSlope
        {
            get
            {
                return UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(10.4f, PressureMeasurementUnit.Pascal);
            }
        }
    }

    /// <summary>
    /// The 2020 commercial set has the same roof minimums as the 2020 residential set, while
    /// FloorLiveLoadMin stays at the base 50 Pa. It does not override RoofTopChordLiveLoadMin,
    /// unlike the earlier commercial set.
    /// </summary>
    public class BuildingCodeSettingRangesNBCC2020_Part4Commercial : BuildingCodeSettingRangesNBCC
    {
        public override float RoofBottomChordDeadLoadMin
        {
            get
            {
                return UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(7.3f, PressureMeasurementUnit.Pascal);
            }
        }

        public override float RoofTopChordDeadLoadMin
        {
            get
            {
                return UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(5.2f, PressureMeasurementUnit.Pascal);
            }
        }

        public override float RoofTopChordDeadLoadMinFlatSlope
        {
            get
            {
                return UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(10.4f, PressureMeasurementUnit.Pascal);
            }
        }
    }

    /// <summary>
    /// Used for the 2005, 2010 and 2015 residential standards; it lowers the floor live minimum
    /// from 50 to 40 Pa. It restates the top-chord minimum at the base value of 3 Pa.
    /// </summary>
    public class BuildingCodeSettingRangesNBCC_Part9Residential : BuildingCodeSettingRangesNBCC
    {
        public override float FloorLiveLoadMin
        {
            get
            {
                return UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(40.0f, PressureMeasurementUnit.Pascal);
            }
        }

        public override float RoofBottomChordDeadLoadMin
        {
            get
            {
                return UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(7.0f, PressureMeasurementUnit.Pascal);
            }
        }

        public override float RoofTopChordDeadLoadMin
        {
            get
            {
                return UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(3.0f, PressureMeasurementUnit.Pascal);
            }
        }
    }

    /// <summary>
    /// Used for NBCCFarm; it has 4 Pa roof minimums and the lowest floor live minimum of any set:
    /// 21 Pa, against 40 Pa for residential and 50 Pa in the base.
    /// </summary>
    public class BuildingCodeSettingRangesNBCC_Part4Farm : BuildingCodeSettingRangesNBCC
    {
        public override float RoofBottomChordDeadLoadMin
        {
            get
            {
                return UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(4.0f, PressureMeasurementUnit.Pascal);
            }
        }

        public override float RoofTopChordDeadLoadMin
        {
            get
            {
                return UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(4.0f, PressureMeasurementUnit.Pascal);
            }
        }

        public override float FloorLiveLoadMin
        {
            get
            {
                return UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(21.0f, PressureMeasurementUnit.Pascal);
            }
        }
    }

    /// <summary>
    /// Used for the 2005, 2010 and 2015 commercial standards; it sets 5 Pa roof dead-load minimums
    /// and replaces the base top-chord live minimum.
    /// </summary>
    public class BuildingCodeSettingRangesNBCC_Part4Commercial : BuildingCodeSettingRangesNBCC
    {
        public override float RoofBottomChordDeadLoadMin
        {
            get
            {
                return UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(5.0f, PressureMeasurementUnit.Pascal);
            }
        }

        public override float RoofTopChordDeadLoadMin
        {
            get
            {
                return UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(5.0f, PressureMeasurementUnit.Pascal);
            }
        }

        /// <summary>
        /// The top-chord live minimum of 50 Pa exists only in this commercial set; every other set
        /// inherits the base value.
        /// </summary>
        public override float RoofTopChordLiveLoadMin
        {
            get
            {
                return UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(50.0f, PressureMeasurementUnit.Pascal);
            }
        }
    }
}
