using System;
using System.Linq;
using Daldaren.Engineering;
using Daldaren.Geometry;
using Daldaren.LoadingStandards.NBCC.Snow;
using Daldaren.LoadingStandards.NBCC.Snow.Balanced;
using Daldaren.LoadingStandards.NBCC.Snow.Unbalanced;
using Daldaren.LoadingStandards.UnfactoredSnow;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using LormeNix.DisplayProperties;
using LormeNix.Engineering.BuildingCode.NBCC;
using Xunit;

namespace Suite.Tests
{
    // Parts 311, 198, 203, 319 (PropertiesLoadingStandardNBCC.dll, EntityLoadingStandardNBCC.dll,
    // EntityUnfactoredSnowZone.dll, PropertiesUnfactoredSnowZone.dll): NBCC roof snow pressures and
    // zones, and the unfactored snow zones.
    public sealed partial class LoadingStandardsTests
    {
        public LoadingStandardsTests()
        {
            LormeNix.Foundation.Units.UnitsAPI.Instance.SetInternalUnits(LormeNix.Foundation.Units.InternalUnits.Imperial);
        }

        private sealed class RoofPlane : IRoofEnvelopePolygon
        {
            public RoofPlane(Polygon3DImmutable polygon) { Polygon = polygon; }
            public Polygon3DImmutable Polygon { get; }
            public EntityCollection Supporters { get; } = new EntityCollection();
            public Daldaren.Entity.RoofLineType[] LineTypes { get; } = new Daldaren.Entity.RoofLineType[0];
            public System.Collections.Generic.List<IEnvelopeLoadObstruction> EnvelopeLoadObstructionCollection { get; } = new System.Collections.Generic.List<IEnvelopeLoadObstruction>();
        }

        private static float Meters(float m) => UnitsFactory.DefaultInstance.DistanceToInternal(m, Units.LengthUnits.Meters);

        private static float Psf(float p) => UnitsFactory.DefaultInstance.PressureToInternal(p, Units.PressureUnits.lb_ft2);

        // A square plan of the given side; the structure's plan size is what Lc is computed from.
        private static T Sized<T>(T properties, float sideInMeters) where T : LoadingStandardPropertiesNBCC
        {
            properties.GetPressureModeConfiguration().StructureDimensions = new StructuralSize { EastWestLength = Meters(sideInMeters), NorthSouthLength = Meters(sideInMeters) };
            return properties;
        }

        // A roof plane rising to the north (its normal leans south) at the given pitch in degrees.
        private static Polygon3DImmutable Roof(double pitchDegrees)
        {
            float run = 100f, rise = (float)(run * Math.Tan(pitchDegrees * Math.PI / 180.0));
            return Polygon3DImmutable.Create(new Point3D(0, 0, 0), new Point3D(200, 0, 0), new Point3D(200, run, rise), new Point3D(0, run, rise));
        }

        [Fact]
        public void TheSnowLoadIsTheImportanceTimesTheRoofSnowAndRain()
        {
            var calculator = NBCCSnowPressureCalculator.Create(Sized(new NBCCPart9ResidentialLoadingStandard2015Properties(), 10));
            NBCCSnowPressureCoefficients c = calculator.CalculatePressureCoefficients(LoadingCaseType.Balanced, false, false, null);
            c.Is = 1; c.Ss = 2.0f; c.Cb = 0.8f; c.Cw = 1; c.Cs = 1; c.Ca = 1; c.Sr = 0.3f;

            Assert.Equal(1.9f, calculator.CalculateSnowPressure(c), 4);
            // Below 1 psf the load is raised to 1 psf; above, it stays.
            Assert.Equal(Psf(1), calculator.AdjustSnowPressure(Psf(0.5f)), 3);
            Assert.Equal(Psf(3), calculator.AdjustSnowPressure(Psf(3)), 3);
            Assert.Throws<ArgumentNullException>(() => NBCCSnowPressureCalculator.Create(null));
        }

        [Fact]
        public void TheBasicRoofFactorFollowsThePartAndTheCharacteristicLength()
        {
            var part9 = NBCCSnowPressureCalculator.Create(Sized(new NBCCPart9ResidentialLoadingStandard2015Properties(), 100));
            Assert.Equal(0.55f, part9.CalculatePressureCoefficients(LoadingCaseType.Balanced, false, false, null).Cb, 4);

            // Part 4 before 2015: Lc = 2w - w²/L = 100 m, so Cb = 1 - 900/100² with Cw 1.
            var part4 = NBCCSnowPressureCalculator.Create(Sized(new NBCCPart4CommercialLoadingStandard2010Properties(), 100));
            NBCCSnowPressureCoefficients c = part4.CalculatePressureCoefficients(LoadingCaseType.Balanced, true, false, null);
            Assert.Equal(1f, c.Cw);
            Assert.Equal(100f, c.LcInMeters, 2);
            Assert.Equal(0.91f, c.Cb, 3);
            // Below 70 m the factor is 0.8; from 2015 the exponential form applies (Lc 170 m: 1 - 0.2/e).
            Assert.Equal(0.8f, NBCCSnowPressureCalculator.Create(Sized(new NBCCPart4CommercialLoadingStandard2010Properties(), 50)).CalculatePressureCoefficients(LoadingCaseType.Balanced, true, false, null).Cb, 4);
            Assert.Equal(1f - 0.2f / (float)Math.E, NBCCSnowPressureCalculator.Create(Sized(new NBCCPart4CommercialLoadingStandard2015Properties(), 170)).CalculatePressureCoefficients(LoadingCaseType.Balanced, true, true, null).Cb, 3);
        }

        [Fact]
        public void ThePart4SlopeAndAccumulationFactorsFollowThePitch()
        {
            var properties = Sized(new NBCCPart4CommercialLoadingStandard2010Properties(), 20);
            properties.RoofSurface = RoofSurfaceType.UnobstructedSlippery;
            var calculator = NBCCSnowPressureCalculator.Create(properties);

            // A slippery roof sheds from 15° to 60°: 30° keeps 30/45 of the load.
            Assert.Equal(30f / 45f, calculator.CalculatePressureCoefficients(LoadingCaseType.Balanced, true, false, Roof(30)).Cs, 3);
            // Unbalanced snow accumulates from 1 at 15° to 1.25 at 20°; balanced snow does not.
            Assert.Equal(1.15f, calculator.CalculatePressureCoefficients(LoadingCaseType.Unbalanced, true, false, Roof(18)).Ca, 3);
            Assert.Equal(1f, calculator.CalculatePressureCoefficients(LoadingCaseType.Balanced, true, false, Roof(18)).Ca);
            // Part 9 ignores the pitch.
            Assert.Equal(1f, calculator.CalculatePressureCoefficients(LoadingCaseType.Balanced, false, false, Roof(30)).Cs);
        }

        [Fact]
        public void OnlyTheLeewardZoneCarriesUnbalancedSnow()
        {
            var properties = Sized(new NBCCPart9ResidentialLoadingStandard2015Properties(), 10);
            properties.GroundSnowLoad = 40;
            var calculator = NBCCSnowPressureCalculator.Create(properties);
            Polygon3DImmutable roof = Roof(20);

            IPressure[] leeward = calculator.CalcUnbalancedRoofPressures(Direction.West, UnbalancedZoneTypeIndicator.RoofLeeward, roof);
            Assert.Single(leeward);
            Assert.Same(roof, leeward[0].PressureGeometry.Poly3D);
            Assert.Equal(LoadCaseComponent.LiveSnowWest, leeward[0].LoadCaseComponentType);
            Assert.Equal(PressureDirection.Downward, leeward[0].Direction);
            Assert.True(leeward[0].PressureValue >= Psf(1));

            Assert.Equal(0f, calculator.CalcUnbalancedRoofPressures(Direction.West, UnbalancedZoneTypeIndicator.RoofWindward, roof).Single().PressureValue);
            Assert.Equal(0f, calculator.CalcUnbalancedRoofPressures(Direction.West, UnbalancedZoneTypeIndicator.RoofParallel, roof).Single().PressureValue);
            // Only the four cardinal winds make unbalanced snow.
            Assert.ThrowsAny<Exception>(() => calculator.CalcUnbalancedRoofPressures(Direction.NorthEast, UnbalancedZoneTypeIndicator.RoofLeeward, roof));
        }

        [Fact]
        public void TheUnbalancedZonesTakeTheWindSideOfEachRoofPlane()
        {
            var properties = Sized(new NBCCPart9ResidentialLoadingStandard2015Properties(), 10);
            properties.GroundSnowLoad = 40;
            var envelope = new BuildingEnvelope(properties.GetPressureModeConfiguration().StructureDimensions, new IRoofEnvelopePolygon[] { new RoofPlane(Roof(30)) });

            SnowZoneEntity zone = new NBCCUnbalancedSnowZoneFactory(properties).CreateZones(envelope).Single();
            Assert.Equal(4, zone.PressureCases.Length);
            Func<Direction, float> load = wind => zone.PressureCases.Single(pc => pc.PressureCaseType.IsEqual(NBCCUnbalancedSnowPressureCaseType.GetInstance(wind)))
                .GetPressureZoneDivisions().Single().GetPressures().Single().PressureValue;

            // The plane rises to the north: a south wind falls on it (windward), a north wind
            // leaves it in the lee, and east and west winds run along it.
            Assert.True(load(Direction.North) > 0);
            Assert.Equal(0f, load(Direction.South));
            Assert.Equal(0f, load(Direction.East));
            Assert.Equal(0f, load(Direction.West));
        }

        [Fact]
        public void TheSnowModeChoosesTheZonesCaseAndDisplay()
        {
            var properties = Sized(new NBCCPart9ResidentialLoadingStandard2015Properties(), 10);
            var envelope = new BuildingEnvelope(properties.GetPressureModeConfiguration().StructureDimensions, new IRoofEnvelopePolygon[] { new RoofPlane(Roof(20)) });
            SnowZoneEntity zone = new NBCCBalancedSnowZoneFactory(properties).CreateZones(envelope).Single();

            // The grid's snow mode installs the NBCC mode; balanced is the zone's case.
            var mode = new DisplayNBCCSnowModeProperties(properties);
            Assert.False(mode.IsUnbalancedSnowLoadClassification);
            var display = Assert.IsType<DisplayNBCCSnowZoneProperties>(zone.GetDisplayProperties());
            Assert.False(display.IsZeroLoad);
            Assert.Equal(((IBalancedSnowZone)zone).UniformSnowLoadPressure, zone.PressureCases.Single().GetPressureZoneDivisions().Single().GetPressures().Single().PressureValue, 3);

            // Switched to unbalanced, the balanced zone has no case of that kind.
            mode.SnowLoadingCase = new EnumPicker(LoadingCaseType.Unbalanced, new Enum[] { LoadingCaseType.Balanced, LoadingCaseType.Unbalanced });
            Assert.True(mode.IsUnbalancedSnowLoadClassification);
            Assert.Null(zone.GetDisplayProperties());
            Assert.Throws<ArgumentException>(() => NBCCUnbalancedSnowPressureCaseType.GetInstance(Direction.SouthWest));
        }

        [Fact]
        public void AnUnfactoredSnowZoneCarriesItsPressureDownOverTheWholePlane()
        {
            Polygon3DImmutable roof = Roof(20);
            var envelope = new BuildingEnvelope(new StructuralSize(), new IRoofEnvelopePolygon[] { new RoofPlane(roof) });
            SnowZoneEntity zone = new UnfactoredSnowZoneFactory(30).CreateZones(envelope).Single();

            IPressureZoneDivision division = zone.PressureCases.Single().GetPressureZoneDivisions().Single();
            Assert.Same(roof, division.Polygon);
            IPressure pressure = division.GetPressures().Single();
            Assert.Equal(PressureDirection.PRESSURE_DIRECTION_DOWN, pressure.Direction);
            Assert.Equal(30f, pressure.PressureValue);
            Assert.Equal(1f, pressure.CalcEffectiveAreaScalingFactor(500f));
            Assert.Equal(roof.Area, ((LormeNix.DisplayProperties.UnitDisplayTypes.Area)((DisplayUnfactoredSnowZoneProperties)zone.GetDisplayProperties()).ZoneArea).Value, 1);

            // A plane without a polygon is refused.
            Assert.Throws<ArgumentNullException>(() => new UnfactoredSnowZoneFactory(30).CreateZones(new BuildingEnvelope(new StructuralSize(), new IRoofEnvelopePolygon[] { new RoofPlane(null) })).ToList());
        }
    }
}
