using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Daldaren.Materials;
using Daldaren.Shared.DisplayProperties;
using Xunit;

namespace Suite.Tests
{
    // Part 314 (PropertiesPost.dll): the order adjustable columns are offered and chosen in.
    public class PostPropertiesTests
    {
        // The suite's own inventory column (internal to Utilities.dll), with the keys the order reads.
        private static IInventoryCapAndPost Column(string name, float tube, float collar, float resistance, float height)
        {
            var type = typeof(IInventoryCapAndPost).Assembly.GetType("Daldaren.Materials.InventoryCapAndPost", true);
            var column = (IInventoryCapAndPost)FormatterServices.GetUninitializedObject(type);
            column.Series = name;
            column.TubeDim3 = tube;
            column.CollarDim1 = collar;
            column.LSDColumnFactoredResistance = resistance;
            column.AssemblyMaxHeight = height;
            return column;
        }

        [Fact]
        public void ColumnsSortByTubeCollarThenStrongerFirstThenHeight()
        {
            var columns = new List<IInventoryCapAndPost>
            {
                Column("wide tube", 5, 6, 200, 90),
                Column("weak", 4, 6, 90, 90),
                Column("wide collar", 4, 7, 200, 90),
                Column("strong tall", 4, 6, 120, 100),
                Column("strong short", 4, 6, 120, 80),
            };

            columns.Sort(new ColumnMaterialComparer());

            Assert.Equal(new[] { "strong short", "strong tall", "weak", "wide collar", "wide tube" },
                columns.Select(column => column.Series).ToArray());
        }
    }
}
