using System.Collections.Generic;
using System.IO;
using LormeNix.Portability.ModelFile;
using LormeNix.Portability.ModelFile.PrimitiveStream;
using Xunit;

namespace Suite.Tests
{
    public class ModelFileTests
    {
        // One object with one quad polygon, written through the writer's hooks.
        class QuadWriter : PrimitiveStreamWriter<object>
        {
            public QuadWriter(Stream stream) : base(stream) { }
            protected override void GeneratePrimitiveContainers() { }
            protected override void ProcessPrimitives3D()
            {
                BeginObjectWrite3D(new ObjectGroupInfo { LevelIndex = 0, ObjectTypeIndex = 1, ObjectName = "Wall A" }, 0, 1);
            }
            protected override void UpdateObjectSolidMesh(PrimitiveDataMesh mesh, PrimitiveDataMeshFaces faces, ObjectGroupInfo info) { }
            protected override void UpdateObjectPolygonMesh(PrimitiveDataMesh mesh, ObjectGroupInfo info)
            {
                mesh.RawColor = unchecked((int)0xFF336699);
                mesh.RawVertices.Add(new VectorData3(0, 0, 0));
                mesh.RawVertices.Add(new VectorData3(4, 0, 0));
                mesh.RawVertices.Add(new VectorData3(4, 0, 3));
                mesh.RawVertices.Add(new VectorData3(0, 0, 3));
            }
        }

        class CollectingReader : PrimitiveStreamReader<object>
        {
            public readonly List<string> Polygons = new List<string>();
            public CollectingReader(Stream stream) : base(stream) { }
            protected override void OnSolidMeshAcquired(PrimitiveDataMesh mesh, PrimitiveDataMeshFaces faces, int level, int type, int id, string name) { }
            protected override void OnPolygonMeshAcquired(PrimitiveDataMesh mesh, int level, int type, int id, string name)
            {
                Polygons.Add($"{name} L{level} T{type} #{mesh.RawColor:X8} v{mesh.RawVertices.Count} i{string.Join(",", mesh.RawIndices)} x{mesh.RawVertices[2].X} z{mesh.RawVertices[2].Z}");
            }
        }

        static PrimitiveData<object> SampleData()
        {
            var data = new PrimitiveData<object>(new PrimitiveDataHeader { Units = UnitSystem.MM });
            data.Levels.Add(new PrimitiveDataLevelInfo(0, "Ground", 2.5f));
            data.ObjectTypes.Add(new PrimitiveDataObjectTypeInfo(0, "Truss"));
            data.ObjectTypes.Add(new PrimitiveDataObjectTypeInfo(1, "Wall"));
            data.Bookmarks.Add(new PrimitiveDataBookmark { Name = "Front", ViewType = BookmarkViewType.Elevation, ZoomScale = 1.5f, LookAt = new VectorData3(1, 2, 3) });
            return data;
        }

        [Fact]
        public void ModelFile_WithHeaderAndPrimitives_ReadsBack()
        {
            var model = new ModelContainer("House");
            model.FileHeader.AppRegion = AppRegion.CA;
            model.FileHeader.AppVersion = new AppVersion(8, 1, 0);
            new QuadWriter(model.CreateSectionStream(ModelSectionType.SimplePrimitives)).Write(SampleData());
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".3d");
            try
            {
                Assert.True(model.Save(path));
                ModelContainer read = ModelContainer.FromFile(path);

                Assert.Equal("ALMEDEX3, CA, 8.1.0", read.FileHeader.ToString());
                Assert.True(read.FileHeader.IsValid());
                var reader = new CollectingReader(read.GetSectionStream(ModelSectionType.SimplePrimitives));
                PrimitiveData<object> data = reader.Read();
                Assert.Equal(UnitSystem.MM, data.Header.Units);
                Assert.Equal("0] \"Ground\" - 2.5", data.Levels[0].ToString());
                Assert.Equal(new[] { "Truss", "Wall" }, new[] { data.ObjectTypes[0].Name, data.ObjectTypes[1].Name });
                Assert.Equal(new[] { "Wall A L0 T1 #FF336699 v4 i0,1,2,0,2,3 x4 z3" }, reader.Polygons);
                Assert.Equal("Front", data.Bookmarks[0].Name);
                Assert.Equal(BookmarkViewType.Elevation, data.Bookmarks[0].ViewType);
                Assert.Equal(3f, data.Bookmarks[0].LookAt.Z);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void Deserialize_PortableAccess_KeepsPortableAndPrefixedSections()
        {
            var model = new ModelContainer();
            var custom = new ModelSectionType("custom");
            model.CreateSectionStream(custom).WriteByte(1);
            model.CreateSectionStream(ModelSectionType.SimplePrimitives); // left empty: not written
            var images = new ModelSectionType("images+front");
            model.SetSectionStream(images, new MemoryStream(new byte[] { 7, 8, 9 }));
            var stream = new MemoryStream();
            Assert.True(ModelSerializer.Serialize(model, stream));

            stream.Position = 0;
            ModelContainer portable = ModelSerializer.Deserialize(stream);
            stream.Position = 0;
            ModelContainer full = ModelSerializer.Deserialize(stream, ModelAccessType.Full);

            Assert.Equal(new[] { "images+front" }, Names(portable));
            Assert.Equal(new byte[] { 7, 8, 9 }, ((MemoryStream)portable.GetSectionStream(images)).ToArray());
            Assert.Equal(new[] { "custom", "images+front" }, Names(full));
        }

        static string[] Names(ModelContainer model)
        {
            var names = new List<string>();
            foreach (var section in model.ModelSections) names.Add(section.SectionName);
            names.Sort();
            return names.ToArray();
        }

        [Fact]
        public void Deserialize_NotAZip_ReturnsNull()
        {
            var stream = new MemoryStream(new byte[64]);
            Assert.Null(ModelSerializer.Deserialize(stream));
        }

        [Theory]
        [InlineData(7, 3, 0, true)]
        [InlineData(8, 0, 0, true)]
        [InlineData(7, 2, 9, false)]
        public void HeaderIsValid_NeedsVersionOfAtLeast730(byte major, byte minor, byte release, bool expected)
        {
            var header = new ModelHeader { AppVersion = new AppVersion(major, minor, release) };
            Assert.Equal(expected, header.IsValid());
        }

        [Fact]
        public void HeaderIsValid_UnknownRegion_IsFalse()
        {
            var header = new ModelHeader { AppRegion = AppRegion.Unknown };
            Assert.False(header.IsValid());
        }

        [Fact]
        public void Write_WithoutLevels_Throws()
        {
            var data = new PrimitiveData<object>();
            data.ObjectTypes.Add(new PrimitiveDataObjectTypeInfo(0, "Wall"));
            Assert.Throws<InvalidDataException>(() => new QuadWriter(new MemoryStream()).Write(data));
        }
    }
}
