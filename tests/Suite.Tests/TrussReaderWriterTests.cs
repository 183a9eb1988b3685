using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using LormeNix.EntityTypes;
using LormeNix.FabricatedItems;
using LormeNix.Foundation.Units;
using LormeNix.Geometry;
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

        /// <summary>
        /// A king post truss of 20 ft span and 4/12 pitch in 2x4s, as the design engine leaves one:
        /// two top chords, the bottom chord and the post, each an existing member with its outline
        /// (inches, one long side first) and its lines (lower, upper and centre) solved from it.
        /// </summary>
        internal static Truss NewTruss(string name)
        {
            var truss = new Truss { Name = name, ID = Guid.NewGuid() };
            truss.Defaults.Basics.Span = 240;
            truss.Defaults.Basics.TopSlope = 4;
            truss.Pieces.Members.Add(Member("T1", MemberType.TOP_CHORD, 0, 0, 120, 40, 120, 43.7f, 0, 3.7f));
            truss.Pieces.Members.Add(Member("T2", MemberType.TOP_CHORD, 120, 40, 240, 0, 240, 3.7f, 120, 43.7f));
            truss.Pieces.Members.Add(Member("B1", MemberType.BOTTOM_CHORD, 0, 0, 240, 0, 240, 3.5f, 0, 3.5f));
            truss.Pieces.Members.Add(Member("W1", MemberType.WEB, 118.25f, 3.5f, 118.25f, 40, 121.75f, 40, 121.75f, 3.5f));
            return truss;
        }

        private static TrussMember Member(string label, MemberType type, params float[] xy)
        {
            var member = new TrussMember { InternalLabel = label, ExternalLabel = label, MemberType = type, Exist = true };
            for (int i = 0; i < xy.Length; i += 2)
                member.Polygon.Add(new Point2D(xy[i], xy[i + 1]));
            Point2D[] p = member.Polygon.ToArray();
            member.ln[LineLocn.Bottom] = new Line(p[0], p[1]);
            member.ln[LineLocn.Top] = new Line(p[3], p[2]);
            member.ln[LineLocn.Center] = new Line(new Point2D((p[0].X + p[3].X) / 2, (p[0].Y + p[3].Y) / 2), new Point2D((p[1].X + p[2].X) / 2, (p[1].Y + p[2].Y) / 2));
            return member;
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

        [Fact]
        public void ATrussCutShortInTheStreamFailsTheReadRatherThanBeingLeftOut() => AsViewer(() =>
        {
            using (var stream = new MemoryStream())
            {
                var formatter = BinaryFormatterFactory.Instance.CreateFormatter();
                formatter.Serialize(stream, NewTruss("A"));
                formatter.Serialize(stream, NewTruss("B"));
                // The file ends inside the second truss, as one whose copy broke off.
                stream.SetLength(stream.Length - 100);
                stream.Position = 0;

                Assert.ThrowsAny<SerializationException>(() => new TrussReaderWriter().Read(stream));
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
