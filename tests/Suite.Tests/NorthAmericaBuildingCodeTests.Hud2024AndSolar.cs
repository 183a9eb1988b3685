using System;
using System.Collections.Generic;
using LormeNix.Defaults;
using LormeNix.Engineering.BuildingCode;
using LormeNix.Geometry;
using Xunit;

namespace Suite.Tests
{
    public sealed partial class NorthAmericaBuildingCodeTests
    {
        [Fact]
        public void FactoryCreatesTheHud2024CodeForHud2024()
        {
            IBuildingCode code = new NorthAmericaBuildingCodeFactory().Create(BuildingCodeType.HUD2024);

            Assert.IsType<BuildingCodeHUD2024>(code);
            Assert.Equal(BuildingCodeType.HUD2024, code.Code);
        }

        [Fact]
        public void SolarZonesFromTheRightCoverASingleChordTruss()
        {
            // A mono truss of one top chord, 240 in. long, rising 1 in 4 from left to right.
            var solar = new SolarLoadCondition();
            solar.TrussContext = new SolarLoadTrussContext
            {
                TrussSolarChordModel = new List<SolarLoadTrussContext.SolarChordModel>
                {
                    new SolarLoadTrussContext.SolarChordModel { startPoint = new Point2D(0f, 0f), endPoint = new Point2D(240f, 60f), chordAngle = Math.Atan(0.25) },
                },
                TrussSolarReadyMin = 0f,
                TrussSolarReadyMax = 240f,
                TrussMaxY = 60f,
            };

            solar.SetSolarInstallationType(SolarPanelInstallationMethod.Right_Side, true);

            Assert.Equal(1, solar.GeneratedZones);
            Assert.Equal(SolarInstallSide.From_Right, solar.SolarZones[0].InstallationSide);
            Assert.Equal(0.0, solar.SolarZones[0].StartDistance, 3);
            Assert.Equal(240.0, solar.SolarZones[0].EndDistance, 3);
        }
    }
}
