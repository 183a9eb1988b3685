/*
 * Represents the 2009 International Building Code. It reports its code identity and description,
 * and allows only one loading standard, which InitializeDefaultValues selects. It keeps a
 * WallBracingChecks object that the copy constructor duplicates only from another 2009 code. Its
 * lateral-loading members read wind speed and exposure categories from the loading standard
 * properties when those are ASCEProperties. Brace line spacing is picked by seismic design
 * category. Every seismic and wind bracing factor method returns zeros with no failure.
 */
using LormeNix.Defaults;
using LormeNix.DisplayProperties;
using LormeNix.Engineering.BuildingCode.ASCE;
using LormeNix.Engineering.BuildingCode.Display;
using LormeNix.Engineering.BuildingCode.IBC;
using LormeNix.Foundation.Units;
using LormeNix.Infrastructure.Resources.Strings;
using System;
using System.Runtime.Serialization;

namespace LormeNix.Engineering.BuildingCode
{
	/// <summary>
	/// Building Code class for the International Building Code 2009.
	/// </summary>
	[Serializable]
    public class BuildingCodeIBC2009 : BuildingCodePropertiesIBC, IBuildingCodeWithLateralLoading
    {        
        /// <summary>
        /// Gets a value indicating the building code type.
        /// </summary>
        public override BuildingCodeType Code
        {
            get { return BuildingCodeType.IBC2009; }
        }

        /// <summary>
        /// Gets a value indicating the building code as a Building Code Enumeration.
        /// </summary>
        public override global::LormeNix.Defaults.BuildingCode BuildingCodeEng
        {
            get { return global::LormeNix.Defaults.BuildingCode.IBC2009; }
        }

        /// <summary>
        /// Field initializers run in every constructor, so each instance starts with its own
        /// default checks object unless a constructor body replaces it.
        /// </summary>
        WallBracingChecks wallChecks = new WallBracingChecks();
        /// <summary>
        /// Initializes a new instance of the <see cref="BuildingCodeIBC2009"/> class.
        /// </summary>
        public BuildingCodeIBC2009()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BuildingCodeIBC2009"/> class.
        /// </summary>
        /// <param name="source">The <c>BuildingCodeProperties</c> used to initialize this entitiy.</param>
        public BuildingCodeIBC2009(BuildingCodePropertiesIBC source)
            : base(source)
        {
            // Only a 2009 source carries wall checks to copy; any other IBC source leaves the
            // default checks from the field initializer.
            if (source is BuildingCodeIBC2009)
            {
                // Builds a new WallBracingChecks from the source's checks instead of assigning the
                // source's reference to this instance.
                wallChecks = new WallBracingChecks(((BuildingCodeIBC2009)source).wallChecks);
            }            

        }

        public override void InitializeDefaultValues()
        {
            // Base defaults are applied first so that the loading standard set below is not
            // overwritten by them.
            base.InitializeDefaultValues();
            // Index 0 is ASCE705, the only entry in the allowed list, so this lookup cannot go out
            // of range.
            LoadingStandardType = AllowedLoadingStandardTypes[0];
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BuildingCodeIBC2009"/> class.
        /// </summary>
        /// <param name="info">Serialization info</param>
        /// <param name="context">Streaming context</param>
        protected BuildingCodeIBC2009(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Gets a description of the building code.
        /// </summary>
        public override string Description
        {
            get { return Strings.Text(BuildingCodeStrings.Description_Building_Code_IBC2009); }
        }

        /// <summary>
        /// Gets the loading standards that are allowed with this building code.
        /// </summary>
        public override LoadingStandardType[] AllowedLoadingStandardTypes
        {
            // A new array is built on each read, so a caller that edits the returned array does
            // not change what later reads return.
            get { return new[] { LoadingStandardType.ASCE705 }; }
        }

        /// <summary>
        /// The setter stores the given reference as is, null included, with no copy or check.
        /// </summary>
        public override WallBracingChecks WallChecks
        {
            get 
            {
                return wallChecks; 
            }
            set
            {
                wallChecks = value;
            }
        }

        public virtual bool ValidSettingsForStructureChecks
        {
            get
            {
                return true;
            }            
        }

        public bool IgnoreSeismicChecks
        {
            get
            {                
                return false;
            }
        }

        public float AllowedSpacingBetweenLines
        {
            get
            {
                // Categories A to C allow 35 feet and D to F allow 25 feet, each converted to
                // internal length units; for example, category E yields the internal value for 25
                // feet.
                switch (SeismicCategory)
                {
                    case SeismicDesignCategory.A:
                    case SeismicDesignCategory.B:
                    case SeismicDesignCategory.C:
                        return (UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(35f, LengthMeasurementUnit.Foot));

                    case SeismicDesignCategory.D:
                    case SeismicDesignCategory.E:
                    case SeismicDesignCategory.F:
                        return (UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(25f, LengthMeasurementUnit.Foot));

                    default:
                        // Any other category value gives a spacing of zero.
                        return 0.0f;
                }
            }

        }

        public bool ShouldCheckForBracingVariations
        {
            get
            {
                return false;
            }
        }

        public bool CheckAmountOfBracingProvidedAlongBraceLine
        {
            get
            {
                return false;                
            }
        }

        public float WindSpeed
        {            
            get 
            {
                float windSpeed = 0;

                // The "is" test is false for null or for non-ASCE properties, so in those cases
                // the wind speed stays 0.
                if (LoadingStandardProperties is ASCEProperties)
                {
                    windSpeed = (LoadingStandardProperties as ASCEProperties).WindSpeed;
                }

                return windSpeed; 
            }
        }

        /// <summary>
        /// The bracing method is ignored; callers always get zero bracing, a zero factor and no
        /// failure.
        /// </summary>
        public void RequiredSeismicBracingFactorsRoofOnly(string bracingMethod, out float defaultBracing, out float defaultFactor, out bool failedCheck)
        {
            defaultBracing = 0;
            defaultFactor = 0;
            failedCheck = false;
        }

        /// <summary>
        /// Same zero result as the roof-only case, for a roof and one floor.
        /// </summary>
        public void RequiredSeismicBracingFactorsRoofAndFloor(string bracingMethod, out float defaultBracing, out float defaultFactor, out bool failedCheck)
        {
            defaultBracing = 0;
            defaultFactor = 0;
            failedCheck = false;
        }

        /// <summary>
        /// Same zero result again, for a roof and two floors.
        /// </summary>
        public void RequiredSeismicBracingFactorsRoofAndTwoFloor(string bracingMethod, out float defaultBracing, out float defaultFactor, out bool failedCheck)
        {
            defaultBracing = 0;
            defaultFactor = 0;
            failedCheck = false;
        }

        public DirectionalEnums ExposureCategories
        {
            get
            {
                // Stays null unless the loading standard properties are ASCEProperties, so callers
                // must handle a null result.
                DirectionalEnums exposureCategories = null;

                if (LoadingStandardProperties is ASCEProperties)
                {
                    exposureCategories = (LoadingStandardProperties as ASCEProperties).ExposureCategories;
                }

                return exposureCategories;
            }
        }

        public float StoneMasonryVeneerModifier(out bool failed, bool roofOnly, bool roofAndFloor, bool roofAndTwoFloor)
        {
            // The three story flags are ignored; the check never fails.
            failed = false;

            // A modifier of 1.0 leaves any value it multiplies unchanged.
            return 1.0f;
        }

        /// <summary>
        /// Gets the dead load associated to the worst plane.
        /// </summary>
        public float WorstPlaneDeadLoad
        {
            get
            {
                // Uses the heavier of the two chord dead loads; for example, a top chord of 10 and
                // a bottom chord of 15 gives 15.
                return Math.Max(RoofTopChordDeadLoad, RoofBottomChordDeadLoad);
            }
        }

        /// <summary>
        /// Like the seismic methods, the wind methods ignore the bracing method and report zero
        /// bracing, a zero factor and no failure.
        /// </summary>
        public void RequiredWindBracingFactorsRoofOnly(string bracingMethod, out float defaultBracing, out float defaultFactor, out bool failedCheck)
        {
            failedCheck = false;
            defaultBracing = 0;
            defaultFactor = 0;            
        }

        /// <summary>
        /// Same zero result as the roof-only wind case, for a roof and one floor.
        /// </summary>
        public void RequiredWindBracingFactorsRoofAndFloor(string bracingMethod, out float defaultBracing, out float defaultFactor, out bool failedCheck)
        {
            failedCheck = false;
            defaultBracing = 0;
            defaultFactor = 0;            
        }

        /// <summary>
        /// Same zero result again, for a roof and two floors.
        /// </summary>
        public void RequiredWindBracingFactorsRoofAndTwoFloor(string bracingMethod, out float defaultBracing, out float defaultFactor, out bool failedCheck)
        {
            failedCheck = false;
            defaultBracing = 0;
            defaultFactor = 0;
        }
    }
}
