using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Daldaren.Geometry;
using Daldaren.Shared.DisplayProperties;
using Xunit;

namespace Suite.Tests
{
    // Part 321 (PropertiesWorkline.dll): a work line's height.
    public class WorklinePropertiesTests
    {
        [Fact]
        public void ElevationIsTheMeanOfBothEndsAndSettingItMovesBoth()
        {
            var line = new WorklineProperties { StartPointZ = 2f, EndPointZ = 4f };
            Assert.Equal(3f, line.Elevation);
            line.Elevation = 5f;
            Assert.Equal(new[] { 5f, 5f }, new[] { line.StartPoint.Z, line.EndPoint.Z });
        }

        [Fact]
        public void CopyOfNullIsALevelLineAtZero()
        {
            var line = new WorklineProperties(null);
            Assert.Equal(new Point3D(0f, 0f, 0f), line.StartPoint);
            Assert.Equal(new Point3D(0f, 0f, 0f), line.EndPoint);
            Assert.True(line.SameElevation);
        }

        [Fact]
        public void OldStreamWithOneElevationPutsBothEndsThere()
        {
            var stream = new MemoryStream();
            new BinaryFormatter().Serialize(stream, new OldWorkline());
            stream.Position = 0;
            var line = (WorklineProperties)new BinaryFormatter().Deserialize(stream);
            Assert.Equal(new[] { 7f, 7f }, new[] { line.StartPoint.Z, line.EndPoint.Z });
            Assert.True(line.SameElevation);
        }

        // A work line as it was written before version 1: a single height.
        [Serializable]
        private class OldWorkline : ISerializable
        {
            public void GetObjectData(SerializationInfo info, StreamingContext context)
            {
                info.SetType(typeof(WorklineProperties));
                info.AddValue("elevation", 7f);
            }
        }
    }
}
