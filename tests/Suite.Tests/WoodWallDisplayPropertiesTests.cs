using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DisplayProperties.StudAlignment;
using Xunit;

namespace Suite.Tests
{
    // Part 320 (PropertiesWoodWall.dll): the wood wall's label settings, saved with a job and read
    // back, and the aligned walls' properties.
    public sealed class WoodWallDisplayPropertiesTests
    {
        [Fact]
        public void SheetZoneLabelSettingsAreNumberedInSequenceAndKeepTheirSideThroughSaving()
        {
            var settings = new SheetZoneLabelSettings();
            Assert.Equal("SZ" + InternalLabelingConstants.IncrementalSequence, settings.Template);
            Assert.Equal(LabelSymbol.DIAMOND, settings.Symbol);
            Assert.True(settings.MustUseIncrementalSequence);
            // Only solid sheathing numbers its labels in one sequence; strip bracing does not.
            Assert.False(new StripBracingLabelSettings().MustUseIncrementalSequence);

            settings.LabelWallSide = ComponentLabelWallSide.Outside;
            var stream = new MemoryStream();
            new BinaryFormatter().Serialize(stream, settings);
            stream.Position = 0;
            var read = (SheetZoneLabelSettings)new BinaryFormatter().Deserialize(stream);

            Assert.Equal(ComponentLabelWallSide.Outside, read.LabelWallSide);
            Assert.Equal(settings.Template, read.Template);
            Assert.Equal(settings.LabelOffsetDist, read.LabelOffsetDist);
        }

        [Fact]
        public void TheSheetZoneLabelGridEditsACopyOfTheSettings()
        {
            var settings = new SheetZoneLabelSettings();
            var display = new DisplaySheetZoneLabelSettings(settings);

            ((SheetZoneLabelSettings)display.GetBaseProperties()).SuppressLabels = true;

            Assert.False(settings.SuppressLabels);
            Assert.Equal(LabelSettingCategory.Wall, display.LabelCategory);
        }

        [Fact]
        public void WoodWallLabelSettingsEqualTheirCopyUntilTheFramingArrowDiffers()
        {
            var settings = new WoodWallLabelSettings { DoFramingDirectionArrow = true };
            var copy = new WoodWallLabelSettings(settings);
            Assert.True(copy.Equals(settings));

            copy.DoFramingDirectionArrow = false;
            Assert.False(copy.Equals(settings));
        }

        [Fact]
        public void AnAlignedWallsCopyKeepsItsLevel()
        {
            var properties = new AlignedWallProperties();
            Assert.Equal("1st Floor", properties.Level);
            new DisplayAlignedWallProperties(properties).Level = "2nd Floor";

            var copy = (AlignedWallProperties)properties.CreateCopy();

            Assert.Equal("2nd Floor", copy.Level);
        }
    }
}
