using System;
using System.Linq;
using Daldaren.Geometry;
using Daldaren.LoadingStandards.ASCE;
using Daldaren.LoadingStandards.NBCC;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using LormeNix.DisplayProperties;
using LormeNix.Engineering.BuildingCode;
using LormeNix.Engineering.BuildingCode.ASCE;
using LormeNix.Engineering.BuildingCode.NBCC;
using LormeNix.Foundation.Units;
using LormeNix.LoadingDefinitions;
using Xunit;

namespace Suite.Tests
{
    // Part 208 (LoadingStandardASCE.dll): the ASCE loading standard, found by the loading standard
    // lookup, its load case filter and the snow, wind and tornado zones of EntityLoadingStandardASCE.dll.
    public sealed class LoadingStandardASCETests
    {
        public LoadingStandardASCETests()
        {
            UnitsAPI.Instance.SetInternalUnits(InternalUnits.Imperial);
        }

        private sealed class RoofPlane : IRoofEnvelopePolygon
        {
            public RoofPlane(Polygon3DImmutable polygon) { Polygon = polygon; }
            public Polygon3DImmutable Polygon { get; }
            public EntityCollection Supporters { get; } = new EntityCollection();
            public Daldaren.Entity.RoofLineType[] LineTypes { get; } = new Daldaren.Entity.RoofLineType[0];
            public System.Collections.Generic.List<IEnvelopeLoadObstruction> EnvelopeLoadObstructionCollection { get; } = new System.Collections.Generic.List<IEnvelopeLoadObstruction>();
        }

        private static float Feet(float ft) => UnitsFactory.DefaultInstance.DistanceToInternal(ft, Units.LengthUnits.Feet);

        private static float Psf(float p) => UnitsFactory.DefaultInstance.PressureToInternal(p, Units.PressureUnits.lb_ft2);

        private static ASCE722Properties Properties()
        {
            return new ASCE722Properties { ImportanceFactor = ImportanceFactor.General_Construction, EnclosureClassification = EnclosureClassification.Enclosed, IsWindLoadingEnabled = true };
        }

        // A 20 degree roof plane 10 ft from eave to ridge, rising to the north (it faces south).
        private static BuildingEnvelope Envelope()
        {
            float run = Feet(10), rise = (float)(run * Math.Tan(Math.PI / 9));
            var roof = Polygon3DImmutable.Create(new Point3D(0, 0, 0), new Point3D(2 * run, 0, 0), new Point3D(2 * run, run, rise), new Point3D(0, run, rise));
            return new BuildingEnvelope(new StructuralSize { EastWestLength = 2 * run, NorthSouthLength = 2 * run }, new IRoofEnvelopePolygon[] { new RoofPlane(roof) });
        }

        private static float Value(PressureZoneEntity zone, IPressureCaseType caseType, int index = 0)
        {
            return zone.PressureCases.Single(pc => pc.PressureCaseType.IsEqual(caseType)).GetPressureZoneDivisions().Single().GetPressures()[index].PressureValue;
        }

        [Fact]
        public void TheFactoryGivesAStandardForASCEPropertiesOnlyAndItsFilterFollowsSnowLoading()
        {
            ASCE722Properties properties = Properties();
            ILoadingStandard standard = new ASCELoadingStandardFactory().CreateLoadingStandard(properties);
            Assert.NotNull(standard);
            Assert.Equal(properties.Name, standard.DisplayName);
            Assert.Null(new ASCELoadingStandardFactory().CreateLoadingStandard(new NBCCPart9ResidentialLoadingStandard2015Properties()));
            Assert.Null(new ASCELoadingStandardFactory().CreateLoadingStandard(null));
            // The NBCC factory mirrors it, and the lookup finds the ASCE standard among the installed ones.
            Assert.Null(new NBCCLoadingStandardFactory().CreateLoadingStandard(properties));
            Assert.Equal(standard.GetType(), LoadingStandardLookup.CreateLoadingStandard(properties).GetType());

            properties.IsSnowLoadingEnabled = false;
            Assert.False(standard.LoadCaseAssembler.LoadCaseFilter.IsLoadCaseTypeSupported(LoadCaseType.GroundSnow));
            properties.IsSnowLoadingEnabled = true;
            Assert.True(standard.LoadCaseAssembler.LoadCaseFilter.IsLoadCaseTypeSupported(LoadCaseType.GroundSnow));
        }

        [Fact]
        public void TheFilterOffersWindTornadoAndSnowCasesOnlyAsThePropertiesAllow()
        {
            ASCE722Properties properties = Properties();
            ILoadCaseFilter filter = new ASCELoadingStandardFactory().CreateLoadingStandard(properties).LoadCaseAssembler.LoadCaseFilter;
            Assert.True(filter.IsLoadCaseTypeSupported(LoadCaseType.Wind_Primary_North));
            // Diagonal cases only with two directions; tornado cases only with tornado loading.
            Assert.False(filter.IsLoadCaseTypeSupported(LoadCaseType.Wind_Primary_NorthEast));
            properties.Directions = NumberOfWindDirections.Two;
            Assert.True(filter.IsLoadCaseTypeSupported(LoadCaseType.Wind_Primary_NorthEast));
            Assert.False(filter.IsLoadCaseTypeSupported(LoadCaseType.Tornado_Primary_North));
            properties.IsTornadoLoadingEnabled = true;
            Assert.True(filter.IsLoadCaseTypeSupported(LoadCaseType.Tornado_Primary_NorthEast));
            // Standard tornado cases always, seismic never; no wind cases with wind off.
            Assert.True(filter.IsLoadCaseTypeSupported(LoadCaseType.Tornado_SPGN_Vz));
            Assert.False(filter.IsLoadCaseTypeSupported(LoadCaseType.Seismic1));
            properties.IsWindLoadingEnabled = false;
            Assert.False(filter.IsLoadCaseTypeSupported(LoadCaseType.Wind_Primary_North));
            // The L snow case needs the ASCE snow design method.
            Assert.True(filter.IsLoadCaseTypeSupported(LoadCaseType.LSnow));
            properties.SnowDesignMethod = SnowDesignMethod.Unfactored;
            Assert.False(filter.IsLoadCaseTypeSupported(LoadCaseType.LSnow));
        }

        [Fact]
        public void TheSnowZonesCarryTheBalancedOverhangAndUnbalancedLoads()
        {
            ASCE722Properties properties = Properties();
            ILoadingStandard standard = new ASCELoadingStandardFactory().CreateLoadingStandard(properties);
            var zones = standard.CreateSnowZones(Envelope()).ToList();
            // Balanced, eave overhang, unbalanced.
            Assert.Equal(3, zones.Count);
            float ce = properties.GetExposureFactorValue((LormeNix.Engineering.BuildingCode.ASCE.ExposureCategory)(int)properties.ExposureCategoryEng, properties.RoofExposure);
            float pf = 0.7f * ce * properties.ThermalFactorValue * Psf(30);
            // At 20 degrees Cs is 1: ps = pf; the overhang carries 2 pf.
            Assert.Equal(pf, Value(zones[0], ASCEBalancedSnowPressureCaseType.GetInstance()), 3);
            Assert.Equal(2 * pf, Value(zones[1], ASCEBalancedSnowPressureCaseType.GetInstance()), 3);
            Assert.True(zones[1].PressureCases[0].PressureZoneType.IsOverhangPressureZoneType);
            // W 10 ft: nothing on the windward side (south wind), Is pg on the leeward one, ps along the wind.
            Assert.Equal(0f, Value(zones[2], ASCEUnbalancedSnowPressureCaseType.GetInstance(Direction.South)), 3);
            Assert.Equal(Psf(30), Value(zones[2], ASCEUnbalancedSnowPressureCaseType.GetInstance(Direction.North)), 3);
            Assert.Equal(pf, Value(zones[2], ASCEUnbalancedSnowPressureCaseType.GetInstance(Direction.East)), 3);

            // Unfactored: one zone carrying the ground snow load.
            properties.SnowDesignMethod = SnowDesignMethod.Unfactored;
            var unfactored = standard.CreateSnowZones(Envelope()).Single();
            Assert.Equal(Psf(30), unfactored.PressureCases.Single().GetPressureZoneDivisions().Single().GetPressures()[0].PressureValue, 3);
        }

        [Fact]
        public void TheWindZonesTakeTheVelocityPressureAndTornadoZonesComeWithTornadoLoading()
        {
            ASCE722Properties properties = Properties();
            ILoadingStandard standard = new ASCELoadingStandardFactory().CreateLoadingStandard(properties);
            var zones = standard.CreateWindZones(Envelope()).ToList();
            // Components and cladding, MWFRS, internal; a case for each cardinal direction.
            Assert.Equal(3, zones.Count);
            Assert.All(zones, zone => Assert.Equal(4, zone.PressureCases.Length));
            // q at 15 ft in exposure C, 90 mph, Kd 0.85; inside GCpi +-0.18, along the wind G Cp 0.85 x -0.9.
            double q = 0.00256 * 2.01 * Math.Pow(15.0 / 900.0, 2.0 / 9.5) * 0.85 * 90 * 90;
            var north = ASCEWindPressureCaseType.GetInstance(Direction.North);
            Assert.Equal(Psf((float)(q * 0.18)), Value(zones[2], north, 0), 3);
            Assert.Equal(Psf((float)(q * -0.18)), Value(zones[2], north, 1), 3);
            Assert.Equal(Psf((float)(q * 0.85 * -0.9)), Value(zones[1], ASCEWindPressureCaseType.GetInstance(Direction.East)), 3);

            properties.IsTornadoLoadingEnabled = true;
            properties.TornadoSpeed = UnitsAPI.ConvertToInternal(100f, SpeedMeasurementUnit.MilesPerHour);
            zones = standard.CreateWindZones(Envelope()).ToList();
            Assert.Equal(6, zones.Count);
            double qt = 0.00256 * 2.01 * Math.Pow(15.0 / 900.0, 2.0 / 9.5) * 100 * 100;
            Assert.Equal(Psf((float)(qt * 0.18)), Value(zones[5], north, 0), 3);
        }
    }
}
