using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using LormeNix.EntityTypes;
using LormeNix.Foundation.Units;
using LormeNix.Infrastructure.Entity;
using LormeNix.Parts;
using LormeNix.Settings;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Truss;
using LormeNix.TrussBase;
using LormeNix.TrussDesignEngine.TrussSerialization;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// Truss files (part 301): the design engine's reader-writer saves a truss list with the
    /// suite's binary formatter and reads it back; its binder reads types saved under old names.
    /// The trusses' materials come from the materials catalogue on the server, except in the
    /// viewer (this part's viewer engine), which the truss file tests run as.
    /// </summary>
    public class TrussReaderWriterTests
    {
        static TrussReaderWriterTests()
        {
            // A truss's defaults are made in internal units, which the suite sets at start, and
            // look up the organization's entity types, which the server would give (here: none).
            UnitsAPI.Instance.SetInternalUnits(InternalUnits.Imperial);
            EntityTypeManager.GetInstance(DataContextBuilder.DefaultContext).SetDefinedEntityTypeData(
                EntityTypeCollection.ToXML(new EntityTypeCollection(), false, true), EntityTypeGroupCollection.ToXML(new EntityTypeGroupCollection()), null, null);
        }

        internal static Truss NewTruss(string name)
        {
            var truss = new Truss { Name = name, ID = Guid.NewGuid() };
            truss.Pieces.Members.Add(new TrussMember { InternalLabel = "T1" });
            return truss;
        }

        private static void AsViewer(Action job)
        {
            ApplicationSettings.IsViewerApplication = true;
            try
            {
                job();
            }
            finally
            {
                ApplicationSettings.IsViewerApplication = false;
            }
        }

        [Fact]
        public void WrittenTrussListReadsBackWithTheSameTrusses() => AsViewer(() =>
        {
            var list = new MDSMTrussList { NewTruss("T01"), NewTruss("G02") };
            LormeNix.TrussDesignEngine.ITrussDesignEngineReaderWriter readerWriter = new TrussReaderWriter();
            using (var stream = new MemoryStream())
            {
                readerWriter.Write(list, stream, BinaryFormatterFactory.Instance.CreateFormatter());
                stream.Position = 0;
                ITrussList read = readerWriter.Read(stream, BinaryFormatterFactory.Instance.CreateFormatter());

                var trusses = Assert.IsType<MDSMTrussList>(read);
                Assert.Equal(new[] { "T01", "G02" }, trusses.Select((Truss t) => t.Name));
                Assert.Equal(list.Select((Truss t) => t.ID), trusses.Select((Truss t) => t.ID));
                Assert.Equal(new[] { "T1", "T1" }, trusses.Select((Truss t) => t.Pieces.Members[0].InternalLabel));
            }
        });

        [Fact]
        public void DefaultFormatterReadsEachTrussOfTheStreamAndNothingFromAnEmptyOne() => AsViewer(() =>
        {
            var readerWriter = new TrussReaderWriter();
            Assert.Empty(Assert.IsType<MDSMTrussList>(readerWriter.Read(new MemoryStream())));

            using (var stream = new MemoryStream())
            {
                // One saved truss after another, as the reader takes them when it makes its own formatter.
                var formatter = BinaryFormatterFactory.Instance.CreateFormatter();
                formatter.Serialize(stream, NewTruss("A"));
                formatter.Serialize(stream, NewTruss("B"));
                stream.Position = 0;

                Assert.Equal(new[] { "A", "B" }, readerWriter.Read(stream).Select(t => ((Truss)t).Name));
            }
        });

        /// <summary>Writes a type under the name and assembly an older release gave it.</summary>
        private sealed class OldNameBinder : SerializationBinder
        {
            public override void BindToName(Type serializedType, out string assemblyName, out string typeName)
            {
                assemblyName = null;
                typeName = null;
                if (serializedType == typeof(CustomDetailInformation))
                {
                    assemblyName = "LormeNix.Utilities.Trusses";
                    typeName = "LormeNix.Utilities.Trusses.CustomDetailInformation";
                }
            }

            public override Type BindToType(string assemblyName, string typeName) => null;
        }

        [Fact]
        public void BinderReadsMovedTypesAtTheirNewPlaceAndDeletedEnumerationsAsDeleted()
        {
            using (var stream = new MemoryStream())
            {
                new BinaryFormatter { Binder = new OldNameBinder() }.Serialize(stream, new CustomDetailInformation(null, "saved"));
                stream.Position = 0;
                var read = BinaryFormatterFactory.Instance.CreateFormatter(TrussSerializationBinder.Instance).Deserialize(stream);

                Assert.Equal("saved", Assert.IsType<CustomDetailInformation>(read).SavedInfo);
            }

            SerializationBinder binder = TrussSerializationBinder.Instance;
            Assert.Equal(typeof(DeletedEnum), binder.BindToType("LormeNix.ModeledTruss.Interface", "LormeNix.ModeledTruss.LouverBlockLocation"));
            // Each moved type is found in the assembly the binder names.
            Assert.Equal("LormeNix.Defaults.Objects", binder.BindToType("LormeNix.Defaults", "LormeNix.Defaults.DetailedHeelType").Assembly.GetName().Name);
            Assert.Equal("LormeNix.ConnectionDesign.Objects", binder.BindToType("x", "LormeNix.ConnectionDesign.Objects.ConnectedElementType").Assembly.GetName().Name);
            Assert.Equal("LormeNix.Bearings.Interfaces", binder.BindToType("x", "LormeNix.BuildingCode.NorthAmerica.BearingMaterialChoiceTypeEnum").Assembly.GetName().Name);
            Assert.Equal("LormeNix.Objects.Defaults", binder.BindToType("x", "LormeNix.Engineering.DisplayProperties.ConnectorOptionsCollection").Assembly.GetName().Name);
            // Other names are left to the formatter.
            Assert.Null(binder.BindToType("LormeNix.Objects.Truss", typeof(Truss).FullName));
        }
    }
}
