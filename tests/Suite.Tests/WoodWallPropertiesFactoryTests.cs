using System.Runtime.Serialization;
using Daldaren.DisplayProperties;
using Daldaren.Materials;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DisplayProperties.Wall.Blocking;
using Xunit;

namespace Suite.Tests
{
    // Part 320 (PropertiesWoodWall.dll): the wood wall settings factory, as the wall input settings
    // find it, making a load-bearing and a non-load-bearing wall from an imported wall's settings.
    public sealed class WoodWallPropertiesFactoryTests
    {
        // The material database is not here; a selection stands for itself.
        private static NonDesignMaterialSelection Material()
        {
            return (NonDesignMaterialSelection)FormatterServices.GetUninitializedObject(typeof(NonDesignMaterialSelection));
        }

        [Fact]
        public void AnImportedWallGivesALoadBearingAndANonLoadBearingCopyOfTheWallSettings()
        {
            NonDesignMaterialSelection stud = Material(), header = Material(), tall = Material();
            var source = new WoodWallProperties { Name = "Ext", StartEndGap = 0.5f };
            source.CommonStudProps = CommonStudProperties.New(source.CommonStudProps, CommonStudProperties.Property.StudLayout, CommonStudProperties.StudLayout.Staggered92Mils);
            source.SeamBlockingProps = SeamBlockingProperties.NewInstance(Material(), true);
            source.BlockingProps = AutomaticBlockingProperties.NewInstance(AutomaticBlockingRowPlacement.SpaceFromTop, 10f, 24f, new AccessoryBlockingProperties(), null);
            var ocm = new PropertiesWall { StudHeight = 96f, LoadBearingSpacing = 16f, NonLoadBearingSpacing = 24f, StudMaterial = stud, HeaderMaterial = header };
            IWallPropertiesFactory factory = new WoodWallPropertiesFactory();

            CommonWallProperties[] made = factory.CreateFromOCM(source, ocm);

            Assert.Equal(2, made.Length);
            var bearing = (WoodWallProperties)made[0];
            var nonBearing = (WoodWallProperties)made[1];
            Assert.Equal("Ext - Load Bearing", bearing.Name);
            Assert.Equal("Ext - Non Load Bearing", nonBearing.Name);
            Assert.True(bearing.LoadBearing);
            Assert.False(nonBearing.LoadBearing);
            Assert.Equal(16f, bearing.CommonStudProps.StudSpacing);
            Assert.Equal(24f, nonBearing.CommonStudProps.StudSpacing);
            foreach (var wall in new[] { bearing, nonBearing })
            {
                Assert.Equal(96f, wall.TopHeight);
                Assert.Equal(0.5f, wall.StartEndGap);
                // The spacing and the tall studs' material are chained on the copied layout.
                Assert.Equal(CommonStudProperties.StudLayout.Staggered92Mils, wall.CommonStudProps.Layout);
                Assert.Same(stud, wall.CommonStudProps.MatTallStuds);
                // Every member is framed with the stud material but the four header pickers.
                Assert.Same(stud, wall.MaterialProperties.StudMaterialPicker);
                Assert.Same(stud, wall.MaterialProperties.VeryTopPlateMaterialPicker);
                Assert.Same(header, wall.MaterialProperties.HeaderBackerMaterialPicker);
                Assert.Same(header, wall.MaterialProperties.HeaderCapMaterialPicker);
                Assert.Same(header, wall.MaterialProperties.HeaderCrippleMaterialPicker);
                Assert.Same(header, wall.MaterialProperties.HeaderSillMaterialPicker);
                Assert.Same(stud, wall.AutoStudProps.MatUnderUDL);
                Assert.Same(stud, wall.OuterStudProps.EndStudMaterialSelector);
                Assert.Same(stud, wall.OuterStudProps.RippedStudMaterialSelector);
                // Seam blocking keeps its ply-is-zero flag, the rows their placement.
                Assert.Same(stud, wall.SeamBlockingProps.BlockingMaterialSelector);
                Assert.True(wall.SeamBlockingProps.SelectedPlyIsZero);
                Assert.Same(stud, wall.BlockingProps.RowProps.BlockingMaterialSelector);
                Assert.Equal(AutomaticBlockingRowPlacement.SpaceFromTop, wall.BlockingProps.AutomaticRowPlacement);
                Assert.Equal(24f, wall.BlockingProps.RowSpacing);
            }
            // The caller's settings are left as they were, their layer list the caller's own; each
            // copy has opening settings of its own.
            Assert.NotSame(source.MaterialLayersPropertiesList, bearing.MaterialLayersPropertiesList);
            Assert.NotSame(bearing.WoodWallOpeningProperties, nonBearing.WoodWallOpeningProperties);
            Assert.Equal("Ext", source.Name);
            Assert.Equal(0f, source.CommonStudProps.StudSpacing);
            Assert.Null(source.MaterialProperties.StudMaterialPicker);
        }

        [Fact]
        public void SettingsOfAnotherKindOfWallAreReplacedByANewWoodWallsSettings()
        {
            IWallPropertiesFactory factory = new WoodWallPropertiesFactory();
            var other = new OtherWallProperties { Name = "Other", TopHeight = 120f };

            var made = factory.CreateFromOCM(other, new PropertiesWall { StudHeight = 96f });
            var copy = factory.NewInstanceProperties(other);
            var display = factory.NewInstanceDisplayProperties(other);

            Assert.Equal(" - Load Bearing", made[0].Name);
            Assert.IsType<WoodWallProperties>(copy);
            Assert.Equal(0f, copy.TopHeight);
            Assert.IsType<WoodWallProperties>(display.GetBaseProperties());
            // A wood wall's settings are copied; a display is built around them.
            var wood = new WoodWallProperties { Name = "Int", TopHeight = 108f };
            Assert.Equal(108f, factory.NewInstanceProperties(wood).TopHeight);
            Assert.Same(wood, factory.NewInstanceDisplayProperties(wood).BaseProperties);
        }

        private sealed class OtherWallProperties : CommonWallProperties
        {
            public override void InitializeDefaultValues()
            {
            }

            public override float Thickness => 0f;
        }
    }
}
