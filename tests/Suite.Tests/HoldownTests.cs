using System;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// Part 197 (the wall holdown, built into EntityWoodWall.dll with part 204; issue 67): a copy, as
    /// the modify commands make it, gets its own properties, and a source without labels gives none.
    /// </summary>
    public class HoldownTests
    {
        [Fact]
        public void ACopiedHoldownHasItsOwnPropertiesAndNoLabelsWhereTheSourceHadNone()
        {
            Type type = typeof(Daldaren.Entity.IWoodWall).Assembly.GetType("Daldaren.Entity.Holdown", true);
            var source = (IHoldownEntity)Activator.CreateInstance(type, new FPoint(1f, 2f), new FPoint(5f, 2f));
            HoldownProperties sourceProperties = (HoldownProperties)type.GetProperty("Properties").GetValue(source);
            sourceProperties.VerticalOffset = 3f;

            var copy = (IHoldownEntity)source.Copy();
            HoldownProperties copyProperties = (HoldownProperties)type.GetProperty("Properties").GetValue(copy);
            copyProperties.VerticalOffset = 7f;

            Assert.NotSame(sourceProperties, copyProperties);
            Assert.Equal(3f, sourceProperties.VerticalOffset);
            Assert.Null(copy.Label);
            Assert.Null(type.GetProperty("ElevationLabel").GetValue(copy));
        }
    }
}
