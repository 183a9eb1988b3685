using System.Collections;
using System.Collections.Generic;
using Daldaren.ServiceInterfaces.AutoDimension;
using LormeNix.Structure.Reporting.Panel.Elevation;
using LormeNix.Structure.Reporting.Panel.Utils;
using Xunit;

namespace Suite.Tests
{
    public partial class StructureReportingTests
    {
        [Fact]
        public void SheathingSheetCountAddsEveryMaterialsSheets()
        {
            // 70 of A gives 3 sheets of 32, 30 of B gives 1.
            string count = RdlDesignerUtils.CalcTotalSheathingCount(new ArrayList { "A", "B", "A" }, new ArrayList { 40f, 30f, 30f }, new ArrayList { 32f, 32f, 32f });
            Assert.Equal("4", count);
        }

        [Fact]
        public void ElevationSettingsAnswerSiteHardwareAndOpeningSizeDimensions()
        {
            var settings = new Dictionary<string, object> { ["Lifting Point\\Obstruction Dimensions"] = true, ["Opening Size Dimensions"] = true };
            var drawing = new ElevationViewDrawingSettings(false, false, false, false, false, false, settings, new Dictionary<string, bool>());

            Assert.True(drawing.IsDimensionShown(DimensionPurpose.SiteHardware));
            Assert.True(drawing.IsDimensionShown(DimensionPurpose.OpeningSize));
        }
    }
}
