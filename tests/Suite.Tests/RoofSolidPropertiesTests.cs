using Daldaren.Materials;
using Daldaren.Shared.DisplayProperties;
using Xunit;

namespace Suite.Tests
{
    // Part 065 (PropertiesRoofSolid.dll): the rule its material helper rests on, a generic
    // fascia sized in its display properties, and the quick takeoff panels' input planes.
    public class RoofSolidPropertiesTests
    {
        // A quick takeoff panel for ceiling (roof) joists puts its own copy on the bottom (top)
        // plane and leaves the properties it was made from as they were.
        [Fact]
        public void QuickTakeOffPanelsSetTheirOwnPlaneAndNotTheSources()
        {
            var source = new QuickTakeOffProperties { PlaneInputType = Daldaren.ServiceInterfaces.PlaneType.Surface };
            Assert.Equal(Daldaren.ServiceInterfaces.PlaneType.Bottom, new DisplayQuickCeilingJoistTakeOffProperties(source).PlaneInputType);
            Assert.Equal(Daldaren.ServiceInterfaces.PlaneType.Top, new DisplayQuickRoofJoistTakeOffProperties(source).PlaneInputType);
            Assert.Equal(Daldaren.ServiceInterfaces.PlaneType.Surface, source.PlaneInputType);
        }

        [Fact]
        public void RoofMembersInTheirOwnCategoriesCarryNoMemberAnalysis()
        {
            RoofSolidProperties[] members = { new RoofFasciaProperties(), new RoofBeamProperties(), new RoofJoistProperties() };
            foreach (RoofSolidProperties member in members)
            {
                Assert.False(member.IsMemberAnalysisInfoApplicable);
                Assert.Null(member.AnalysisInfo);
            }
        }

        // The width of a generic fascia set twice, as its property grid sets it: each new
        // generic material keeps the depth and the weight of the one it replaces.
        [Fact]
        public void AGenericFasciasWidthSetTwiceKeepsItsDepthAndWeight()
        {
            var fascia = new RoofFasciaProperties
            {
                IsGenericMaterial = true, Material = DesignMaterialSelection.NewGenericInstance(MaterialApplicationCategory.Fascia, 1.5f, 7.25f, 12f, 1),
            };
            var display = new DisplayRoofFasciaProperties(fascia);

            display.Width = GenericEntityPropertiesHelper.GetGenericPropertyWidth(0.75f);
            display.Width = GenericEntityPropertiesHelper.GetGenericPropertyWidth(1f);

            var material = (IUserDefinedMaterial)display.ContainedProperties.Material.SelectedInstanceMaterial;
            Assert.Equal(new[] { 1f, 7.25f, 12f }, new[] { material.ActualWidth, material.ActualDepth, material.ProductWeight });
        }

        // A fascia's copy keeps the orientation and alignment it was given.
        [Fact]
        public void ACopiedFasciaKeepsItsOrientationAndAlignment()
        {
            var fascia = new RoofFasciaProperties
            {
                IsGenericMaterial = true, Material = DesignMaterialSelection.NewGenericInstance(MaterialApplicationCategory.Fascia, 1.5f, 7.25f, 12f, 1),
                Orientation = RoofBeamProperties.RoofBeamOrientation.Square, Alignment = RoofBeamProperties.RoofBeamAlignment.MatchSlope,
            };
            var copy = (RoofFasciaProperties)fascia.CreateCopy();
            Assert.Equal(RoofBeamProperties.RoofBeamOrientation.Square, copy.Orientation);
            Assert.Equal(RoofBeamProperties.RoofBeamAlignment.MatchSlope, copy.Alignment);
        }
    }
}
