using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using LormeNix.Loading;
using Xunit;

namespace Suite.Tests
{
    // Part 278 (LormeNix.Objects.Loading.dll): the girder load's type, stored by its class-style name.
    public class LoadingTests
    {
        [Fact]
        public void GirderTypeNameMapsToTypeAndBack()
        {
            Assert.Equal(GirderLoad.GirderType.PrimeHip, GirderLoad.MapGirderTypeStringToEnum("CPrimeHip"));
            var load = new GirderLoad { TypeOfGirder = GirderLoad.GirderType.PrimeHip };
            Assert.Equal("CPrimeHip", load.Name);
        }

        [Fact]
        public void UnknownGirderNameLoadsAsStandardGirder()
        {
            Assert.Equal(GirderLoad.GirderType.StdGirder, GirderLoad.MapGirderTypeStringToEnum("CPrimeHipp"));
        }

        [Fact]
        public void SavedGirderLoadKeepsItsType()
        {
            var load = new GirderLoad { TypeOfGirder = GirderLoad.GirderType.CaliforniaSub };
            var formatter = new BinaryFormatter();
            using (var stream = new MemoryStream())
            {
                formatter.Serialize(stream, load);
                stream.Position = 0;
                var read = (GirderLoad)formatter.Deserialize(stream);
                Assert.Equal(GirderLoad.GirderType.CaliforniaSub, read.TypeOfGirder);
            }
        }
    }
}
