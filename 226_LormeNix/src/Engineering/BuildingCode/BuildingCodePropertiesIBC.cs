using System;
using System.Globalization;
using System.Runtime.Serialization;
using LormeNix.BuildingCode.NorthAmerica;
using LormeNix.BuildingCode.NorthAmerica.NAEngineeringInterfaces;
using LormeNix.Defaults;
using LormeNix.Engineering.BuildingCode.ASCE;
using LormeNix.Engineering.BuildingCode.EOR;
using LormeNix.Engineering.BuildingCode.IBC;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Utilities.Serialization;
using DesignStandard = LormeNix.EngineeringInterfaces.DesignStandard;
using LoadingStandardType = LormeNix.Engineering.BuildingCode.LoadingStandardType;

namespace LormeNix.Engineering.BuildingCode
{
    /// <summary>
    /// The base of the United States codes (IBC, IRC, their state editions and HUD), as
    /// BuildingCodePropertiesNBCC is of the Canadian ones: the wind, snow and rain values come from
    /// the ASCE loading standard the code holds, the seismic and engineer-of-record values are its
    /// own.
    /// </summary>
    [Serializable]
    public abstract class BuildingCodePropertiesIBC : BuildingCodePropertiesNA, IBuildingCodeIBC
    {
        private SeismicDesignCategory seismicDesignCategory = SeismicDesignCategory.A;
        private SoilClassification seismicSoil = SoilClassification.D;
        private DesignCode designCode = DesignCode.TPI2014;
        private DeflectionParameter[] floorDeflectionParameters;
        private DeflectionParameter[] roofDeflectionParameters;
        private ITopChordReacLimit topChordReacLimit;

        // Creep factors of the lumber (long-term deflection), for seasoned lumber in dry service
        // and for unseasoned lumber or wet service, with the range the user may set them in.
        private float seasonedLbrInDryServiceCreepFactor = 1.5f;
        private float unSeasonedLbrOrWetServiceCreepFactor = 2.0f;
        private float minSeasonedLumberCreepFactor = 1.0f;
        private float maxSeasonedLumberCreepFactor = 2.0f;
        private float minUnseasonedLumberCreepFactor = 1.0f;
        private float maxUnseasonedLumberCreepFactor = 3.0f;

        protected BuildingCodePropertiesIBC()
        {
            InitializeDefaultValues();
        }

        /// <summary>
        /// The base defaults, then the bearing stresses the North American codes start from (615 psi
        /// for most members, 1044 psi for plates and vertical members, 769 psi for masonry walls).
        /// </summary>
        public override void InitializeDefaultValues()
        {
            base.InitializeDefaultValues();
            bearingPlateStress = new BearingPlateStressProperties(
                UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(615, PressureMeasurementUnit.PoundPerSquareInch),
                UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(615, PressureMeasurementUnit.PoundPerSquareInch),
                UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(615, PressureMeasurementUnit.PoundPerSquareInch),
                UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(615, PressureMeasurementUnit.PoundPerSquareInch),
                UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(615, PressureMeasurementUnit.PoundPerSquareInch),
                UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(1044, PressureMeasurementUnit.PoundPerSquareInch),
                UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(769, PressureMeasurementUnit.PoundPerSquareInch),
                UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(1044, PressureMeasurementUnit.PoundPerSquareInch),
                BearingStressMaterialType.NoDesignSupporting, true, true);
        }

        protected BuildingCodePropertiesIBC(BuildingCodePropertiesIBC source)
            : base(source)
        {
            seismicDesignCategory = source.seismicDesignCategory;
            seismicSoil = source.seismicSoil;
            designCode = source.designCode;
            floorDeflectionParameters = CopyOf(source.floorDeflectionParameters);
            roofDeflectionParameters = CopyOf(source.roofDeflectionParameters);
            topChordReacLimit = source.topChordReacLimit;
            seasonedLbrInDryServiceCreepFactor = source.seasonedLbrInDryServiceCreepFactor;
            unSeasonedLbrOrWetServiceCreepFactor = source.unSeasonedLbrOrWetServiceCreepFactor;
            minSeasonedLumberCreepFactor = source.minSeasonedLumberCreepFactor;
            maxSeasonedLumberCreepFactor = source.maxSeasonedLumberCreepFactor;
            minUnseasonedLumberCreepFactor = source.minUnseasonedLumberCreepFactor;
            maxUnseasonedLumberCreepFactor = source.maxUnseasonedLumberCreepFactor;
            if (source.IsLoadingStandardInitialized)
            {
                LoadingStandardProperties = (LoadingStandardProperties)((ICloneable)source.LoadingStandardProperties).Clone();
            }
        }

        protected BuildingCodePropertiesIBC(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.SetFields(this, info, context);
        }

        private static DeflectionParameter[] CopyOf(DeflectionParameter[] source)
        {
            if (source == null)
            {
                return null;
            }
            DeflectionParameter[] copy = new DeflectionParameter[source.Length];
            for (int i = 0; i < source.Length; i++)
            {
                copy[i] = (DeflectionParameter)source[i].Clone();
            }
            return copy;
        }

        private static DeflectionParameter[] NewDeflectionParameters(int count)
        {
            DeflectionParameter[] parameters = new DeflectionParameter[count];
            for (int i = 0; i < count; i++)
            {
                parameters[i] = new DeflectionParameter();
                parameters[i].Initialize();
            }
            return parameters;
        }

        public SeismicDesignCategory SeismicDesignCategory
        {
            get { return seismicDesignCategory; }
            set { seismicDesignCategory = value; }
        }

        public SeismicDesignCategory SeismicCategory
        {
            get { return seismicDesignCategory; }
            set { seismicDesignCategory = value; }
        }

        public SoilClassification SeismicSoil
        {
            get { return seismicSoil; }
            set { seismicSoil = value; }
        }

        public override DesignCode DesignCode => designCode;

        public void SetDesignCode(DesignCode value)
        {
            designCode = value;
        }

        /// <summary>
        /// IBC settings (as opposed to the IRC ones, which check wall bracing).
        /// </summary>
        internal virtual bool IsIBCSettings => true;

        /// <summary>
        /// The wall bracing checks; only the 2009 and later codes hold them.
        /// </summary>
        public virtual WallBracingChecks WallChecks
        {
            get { return null; }
            set { }
        }

        public float SeasonedLbrInDryServiceCreepFactor
        {
            get { return seasonedLbrInDryServiceCreepFactor; }
            set { seasonedLbrInDryServiceCreepFactor = value; }
        }

        public float UnSeasonedLbrOrWetServiceCreepFactor
        {
            get { return unSeasonedLbrOrWetServiceCreepFactor; }
            set { unSeasonedLbrOrWetServiceCreepFactor = value; }
        }

        public float MinSeasonedLumberCreepFactor
        {
            get { return minSeasonedLumberCreepFactor; }
            set { minSeasonedLumberCreepFactor = value; }
        }

        public float MaxSeasonedLumberCreepFactor
        {
            get { return maxSeasonedLumberCreepFactor; }
            set { maxSeasonedLumberCreepFactor = value; }
        }

        public float MinUnseasonedLumberCreepFactor
        {
            get { return minUnseasonedLumberCreepFactor; }
            set { minUnseasonedLumberCreepFactor = value; }
        }

        public float MaxUnseasonedLumberCreepFactor
        {
            get { return maxUnseasonedLumberCreepFactor; }
            set { maxUnseasonedLumberCreepFactor = value; }
        }

        public override BuildingCodeSettingRanges InputRanges => BuildingCodeSettingRangesIBC.DefaultIBC();

        public override DesignStandard DesignStandard => DesignStandard.UnitedStates;

        public override DeflectionParameter[] FloorDeflectionParameters
        {
            get { return floorDeflectionParameters ?? (floorDeflectionParameters = NewDeflectionParameters(3)); }
            set { floorDeflectionParameters = value; }
        }

        public override DeflectionParameter[] RoofDeflectionParameters
        {
            get { return roofDeflectionParameters ?? (roofDeflectionParameters = NewDeflectionParameters((int)RoofLoadSet.LrlRtlLive4 + 1)); }
            set { roofDeflectionParameters = value; }
        }

        /// <summary>
        /// The top chord bearing limits of the code's ASCE edition unless one was set.
        /// </summary>
        public override ITopChordReacLimit TopChordReacLimit
        {
            get { return topChordReacLimit ?? LormeNix.BuildingCode.NorthAmerica.TopChordReacLimit.GetDefaultTopChordReactionLimits(Code); }
            set { topChordReacLimit = value; }
        }

        /// <summary>
        /// Builds the ASCE standard of the given type, keeping the one held when it is of that type.
        /// </summary>
        protected override void UpdateLoadingStandard(LoadingStandardType loadingStandard)
        {
            if (IsLoadingStandardInitialized && LoadingStandardProperties.LoadingStandard == loadingStandard)
            {
                return;
            }
            switch (loadingStandard)
            {
                case LoadingStandardType.ASCE702:
                    LoadingStandardProperties = new ASCE702Properties();
                    break;
                case LoadingStandardType.ASCE705:
                    LoadingStandardProperties = new ASCE705Properties();
                    break;
                case LoadingStandardType.ASCE710:
                    LoadingStandardProperties = new ASCE710Properties();
                    break;
                case LoadingStandardType.ASCE716:
                    LoadingStandardProperties = new ASCE716Properties();
                    break;
                case LoadingStandardType.ASCE722:
                    LoadingStandardProperties = new ASCE722Properties();
                    break;
                case LoadingStandardType.HUD:
                    LoadingStandardProperties = new HUDLoadingStandardProperties();
                    break;
                default:
                    throw new System.ComponentModel.InvalidEnumArgumentException(nameof(loadingStandard), (int)loadingStandard, typeof(LoadingStandardType));
            }
        }

        #region IBuildingCodeIBC

        string IBuildingCodeIBC.HeightOfGround => ASCEProperties?.GroundHeight.ToString(CultureInfo.InvariantCulture) ?? string.Empty;

        string IBuildingCodeIBC.ImportanceFactor => ASCEProperties?.ImportanceFactor.ToString() ?? string.Empty;

        string IBuildingCodeIBC.WindSpeed => ASCEProperties?.WindSpeed.ToString(CultureInfo.InvariantCulture) ?? string.Empty;

        string IBuildingCodeIBC.ExposureCategory => ASCEProperties?.ExposureCategoryEng.ToString() ?? string.Empty;

        string IBuildingCodeIBC.EnclosureClassification => ASCEProperties?.EnclosureClassification.ToString() ?? string.Empty;

        string IBuildingCodeIBC.LoadingStandard => LoadingStandardProperties.LoadingStandard.ToString();

        string IBuildingCodeIBC.WindDesignMethod => ASCEProperties?.Method.ToString() ?? string.Empty;

        string IBuildingCodeIBC.WindDesignExposureCategory => ASCEProperties?.ExposureCategories?.ToString() ?? string.Empty;

        string IBuildingCodeIBC.OccupancyRiskCategory => OccupancyCategory.ToString();

        bool IBuildingCodeIBC.ConsiderTornadoLoad => (LoadingStandardProperties as ASCE722Properties)?.IsTornadoLoadingEnabled ?? false;

        string IBuildingCodeIBC.TornadoWindSpeed => (LoadingStandardProperties as ASCE722Properties)?.TornadoSpeed.ToString(CultureInfo.InvariantCulture) ?? string.Empty;

        #endregion

        #region IBearingStressProvider

        public bool BearingStressUseMaterial => BearingPlateStress.BearingPlateUseMaterial;
        public BearingStressMaterialType BearingStressUseMaterialEnum => BearingPlateStress.BearingPlateUseMaterialEnum;
        public float BearingStressBeamSCL => BearingPlateStress.BearingPlateBeamSCL;
        public float BearingStressBeamDimension => BearingPlateStress.BearingPlateBeamDimension;
        public float BearingStressBeamUDM => BearingPlateStress.BearingPlateBeamUDM;
        public float BearingStressOther => BearingPlateStress.BearingPlateOther;
        public float BearingStressPlate => BearingPlateStress.BearingPlatePlate;
        public float BearingStressSolidWallPocket => BearingPlateStress.BearingPlateSolidWallPocket;
        public float BearingStressVerticalMember => BearingPlateStress.BearingPlateVerticalMember;
        public bool ConsiderBeamSecondaryLoadingJoist => BearingPlateStress.ConsiderBeamSecondaryLoadingJoist;
        public bool ConsiderBeamSecondaryLoadingTruss => BearingPlateStress.ConsiderBeamSecondaryLoadingTruss;

        #endregion

        #region ILoadDurationFactorProvider

        public float LoadDurationFactorDead => (float)LoadingOptions.DeadOnlyDOL.WoodDry;
        public float LoadDurationFactorLive => (float)LoadingOptions.FloorDOL.WoodDry;
        public float LoadDurationFactorRoofLive => (float)LoadingOptions.ConstrDOL.WoodDry;
        public float LoadDurationFactorSnow => (float)LoadingOptions.SnowDOL.WoodDry;
        public float LoadDurationFactorWind => (float)LoadingOptions.WindDOL.WoodDry;
        public float LoadDurationFactorSeismic => (float)LoadingOptions.SeismicDOL.WoodDry;

        #endregion
    }
}
