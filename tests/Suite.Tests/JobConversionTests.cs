using System.Linq;
using LormeNix.ManagementApp.Interfaces.Production;
using LormeNix.ModelApp.Interfaces;
using LormeNix.ProductionIntegration.JobConversionAPI;
using LormeNix.ProductionShared.DataTransferObjects;
using Xunit;

namespace Suite.Tests
{
    // Part 287 (LormeNix.ProductionIntegration.JobConversionAPI.dll): production groups turned into the
    // groups sent to production, with what the model adds.
    public class JobConversionTests
    {
        // The structure integration plug-in (part 185) that reads the model stops at the database at
        // its start-up (StructureIntegrationTests), so this conversion runs without it.
        internal sealed class JobConversionWithoutModelApp : JobConversionAPI
        {
            protected override IModelApp CreateModelApp() => null;
        }

        [Fact]
        public void TwoGroupsWithoutModelFileGiveTwoGroupsWithoutModelItems()
        {
            var wall = new ItemData { Id = 7, Name = "W1", FloorLevel = "Level 1", ItemType = ItemType.WallPanel };
            var groups = new[]
            {
                new GroupData { Id = 11, Reference = "G1", JobNumber = "J-100", ParentName = "House", CustomerName = "Smith", Packs = new[] { new PackData { Items = new[] { wall } } } },
                new GroupData { Id = 12, Reference = "G2", JobNumber = "J-100", ParentName = "House", Packs = new PackData[0] }
            };

            var result = new JobConversionWithoutModelApp().EnhanceProductionMetaDataWithModelInfo(groups, "/nowhere/House.mmdl", SenderApplication.ManagementApp).ToList();

            Assert.Equal(new long[] { 11, 12 }, result.Select(g => g.GroupId));
            Assert.Equal(new[] { "G1", "G2" }, result.Select(g => g.GroupReference));
            Assert.Equal("House", result[0].JobName);
            Assert.Equal("Smith", result[0].CustomerName);
            Assert.All(result, g => Assert.Equal(SenderApplication.ManagementApp, g.Application));
            // No model: no bundle, and the wall panel that no model wall matches is left out.
            Assert.All(result, g => Assert.Null(g.BundleRows));
            Assert.All(result, g => Assert.Empty(g.Items));
        }
    }
}
