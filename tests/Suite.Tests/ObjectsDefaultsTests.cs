using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using LormeNix.Defaults;
using Xunit;

namespace Suite.Tests
{
    // Part 276 (LormeNix.Objects.Defaults.dll): the cross-stream collection through which the truss
    // files (parts 072, 168, 274) write shared references as indices and resolve them on reading.
    public sealed class ObjectsDefaultsTests
    {
        [Fact]
        public void CrossStreamReferencesKeepTheirIndicesThroughTheStream()
        {
            var data = new CrossStreamSerializationCollection();
            Assert.Equal(0, data.Add("left bearing"));
            Assert.Equal(1, data.Add("joint 3"));
            // An equal object is kept once: its reference is the first one's index.
            Assert.Equal(0, data.Add(new string("left bearing".ToCharArray())));

            CrossStreamSerializationCollection read;
            var formatter = new BinaryFormatter();
            using (var stream = new MemoryStream())
            {
                formatter.Serialize(stream, data);
                stream.Position = 0;
                read = (CrossStreamSerializationCollection)formatter.Deserialize(stream);
            }

            Assert.Equal(2, read.Count);
            Assert.Equal("left bearing", read.GetAt(0));
            Assert.Equal("joint 3", read.GetAt(1));
            // An index the stream does not hold resolves to nothing.
            Assert.Null(read.GetAt(2));
            Assert.Null(read.GetAt(-1));
        }
    }
}
