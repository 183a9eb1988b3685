using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Information;
using LormeNix.JobManSettings;
using LormeNix.Modifications;
using LormeNix.Parts;
using Xunit;

namespace Suite.Tests
{
    // Part 167 (LormeNix.Objects.JobManSettings.dll): a facility's job settings and how they are saved and copied.
    public class JobManSettingsTests
    {
        [Fact]
        public void FloorDefinitionsAreSavedAndReadBack()
        {
            var floor = new FloorDefinitions { GapDistance = 1.5f, ContBC = true, TrimEndType = TrimEndType.SOLID_2X10, SettingName = "Shop" };
            floor.FloorAltWebLengths[2] = 30f;
            var read = (FloorDefinitions)SerializationHelper.ToObject(SerializationHelper.ToBytes(floor));
            Assert.Equal(new object[] { 1.5f, true, TrimEndType.SOLID_2X10, 30f, 6f, 16f },
                new object[] { read.GapDistance, read.ContBC, read.TrimEndType, read.FloorAltWebLengths[2],
                    read.LowerBottomChordHoldBack, read.ShortBottomChordLength });
        }

        [Fact]
        public void JigCopyTakesTheValuesButKeepsItsOwnSettingName()
        {
            var jig = new JigInfo { SettingName = "Mine" };
            jig.Copy(new JigInfo { SettingName = "Shop", StepHBy_Df = 4f, UnitType_Df = JigUnitType.CLICKS });
            Assert.Equal(new object[] { "Mine", 4f, JigUnitType.CLICKS }, new object[] { jig.SettingName, jig.StepHBy_Df, jig.UnitType_Df });
        }

        [Fact]
        public void AGeometryCloneKeepsTheWebbingProfiles()
        {
            var shop = new GeometrySettings();
            shop.StandardWebbingSettings.StandardProfiles[3, 4, 1] = "W-3";
            var clone = (GeometrySettings)shop.Clone();
            Assert.Equal("W-3", clone.StandardWebbingSettings.StandardProfiles[3, 4, 1]);
            Assert.NotSame(shop.StandardWebbingSettings, clone.StandardWebbingSettings);
        }

        [Fact]
        public void TheDefaultOversizedDepthIsFiveAndAHalfInEveryCulture()
        {
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                Assert.Equal(5.5, new PreferredPanelLengths().OversizedDepth);
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
