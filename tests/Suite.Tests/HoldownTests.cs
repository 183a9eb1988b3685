using System;
using System.Runtime.Serialization;
using Daldaren.Entity;
using Daldaren.Materials;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// Part 197 (the wall holdown, built into EntityWoodWall.dll with part 204): a copy, as
    /// the modify commands make it, gets its own properties, and a source without labels gives none.
    /// A new holdown's settings read the material database, which is not here: the source holdown is
    /// put together from its parts.
    /// </summary>
    public class HoldownTests
    {
        [Fact]
        public void ACopiedHoldownHasItsOwnPropertiesAndNoLabelsWhereTheSourceHadNone()
        {
            Type type = typeof(IWoodWall).Assembly.GetType("Daldaren.Entity.Holdown", true);
            var sourceProperties = (HoldownProperties)FormatterServices.GetUninitializedObject(typeof(HoldownProperties));
            sourceProperties.HoldownMaterialList = CommonWallPropertiesTests.MaterialOf(MaterialType.DimensionLumber, 1.5f, 3.5f);
            sourceProperties.VerticalOffset = 3f;
            sourceProperties.Attached = true;
            var source = (IHoldownEntity)FormatterServices.GetUninitializedObject(type);
            CommonWallPropertiesTests.Set(source, "_properties", sourceProperties);

            var copy = (IHoldownEntity)source.Copy();
            var copyProperties = (HoldownProperties)type.GetProperty("Properties").GetValue(copy);
            copyProperties.VerticalOffset = 7f;

            Assert.NotSame(sourceProperties, copyProperties);
            Assert.NotSame(sourceProperties.HoldownMaterialList, copyProperties.HoldownMaterialList);
            Assert.True(copyProperties.Attached);
            Assert.Equal(3f, sourceProperties.VerticalOffset);
            Assert.Null(copy.Label);
            Assert.Null(type.GetProperty("ElevationLabel").GetValue(copy));
        }
    }
}
