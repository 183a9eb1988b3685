using System;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Xunit;

namespace Suite.Tests
{
    // Part 316 (PropertiesStacking.dll): fork gaps and the bundle sheet's rules.
    public class StackingPropertiesTests
    {
        [Fact]
        public void ForkGapDefaultsInWallUnitsAndTheCopyMatches()
        {
            var forkGap = new ForkGapProperties();
            Assert.Equal(72f, UnitsFactory.DefaultInstance.InternalToDistance(forkGap.Width, Units.LengthUnits.Inches), 3);
            Assert.Equal(ForkGapSupport.Panels, forkGap.SupportType);
            Assert.True(forkGap.PanelsPlacedBetweenForks);
            Assert.Equal(48f, UnitsFactory.DefaultInstance.InternalToDistance(forkGap.MaxPanelWidth, Units.LengthUnits.Inches), 3);

            var copy = new ForkGapProperties(forkGap);
            Assert.Equal(forkGap.Width, copy.Width);
            Assert.Equal(forkGap.SupportType, copy.SupportType);
            Assert.Equal(forkGap.PanelsPlacedBetweenForks, copy.PanelsPlacedBetweenForks);
            Assert.Equal(forkGap.MaxPanelWidth, copy.MaxPanelWidth);
            Assert.Same(forkGap, forkGap.CreateCompositeDisplayProperty().GetBaseProperties());
        }

        [Fact]
        public void BundleSheetDropsADuplicateLabelAndRefusesLongDriverInstructions()
        {
            var bundle = new DisplayBundleProperties();
            bundle.BundleList = new System.Collections.Generic.List<string> { "B1" };
            bundle.DisplayBundleLabel = "B2";
            bundle.DisplayBundleLabel = "B1";
            Assert.Equal("B2", bundle.Label);

            bundle.DisplayDriverInstructions = "  gate code 4411  ";
            Assert.Equal("gate code 4411", bundle.ContainedProperties.DriverInstructions);
            Assert.ThrowsAny<Exception>(() => bundle.DisplayDriverInstructions = new string('x', 21));
            Assert.Equal("gate code 4411", bundle.ContainedProperties.DriverInstructions);
        }
    }
}
