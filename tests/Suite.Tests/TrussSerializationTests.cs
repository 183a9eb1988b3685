using System;
using System.Collections.Generic;
using LormeNix.Serialization.Truss;
using LormeNix.Serialization.Truss.Versioning;
using Newtonsoft.Json;
using Xunit;

namespace Suite.Tests
{
    // Part 080 declares a top-level namespace Member.
    using Member = LormeNix.Serialization.Truss.Member;

    /// <summary>
    /// The suite saves these records as JSON (a version string, a marker, then the JSON of a
    /// TrussList); the records carry interface-typed members, so the type names go along.
    /// </summary>
    public class TrussSerializationTests
    {
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto };

        private static string Save(TrussList list) => JsonConvert.SerializeObject(list, Settings);

        private static TrussList Read(string saved) => JsonConvert.DeserializeObject<TrussList>(saved, Settings);

        private static Member NewMember(string label, MemberType type, params float[] xy)
        {
            var polygon = new List<Point2D>();
            for (int i = 0; i < xy.Length; i += 2)
                polygon.Add(new Point2D(xy[i], xy[i + 1]));
            return new Member { ID = Guid.NewGuid(), InternalLabel = label, MemberType = type, Plies = 1, Polygon = polygon, Points = polygon.Count };
        }

        [Fact]
        public void TrussWithMembersBearingsAndLoadsReadsBackEqual()
        {
            var topChord = NewMember("T1", MemberType.TOP_CHORD_MEMBER, 0, 0, 120, 40, 240, 0);
            var bottomChord = NewMember("B1", MemberType.BOTTOM_CHORD_MEMBER, 0, 0, 240, 0);
            var bearing = new Bearing
            {
                Point = new Point2D(0, 0), Location = BearingLocation.Left, Size = 3.5f, Joint = 1,
                SnapEdgeMbr = new WoodMember { HeelMember = true, Bolts = 2 }, LeftSideRefMbr = bottomChord,
                ConnectingEntityIDs = new List<Guid> { Guid.NewGuid() },
            };
            var load = new StructureLoad { IsConcentratedLoad = true, TotalLoad = 400f, LoadedChord = ChordTypes.TopChord, Location = new List<Point2D> { new Point2D(120, 40) } };
            var truss = new Truss
            {
                Description = "Common", MaxSpan = 240,
                Pieces = new TrussParts { Members = new List<Member> { topChord, bottomChord } },
                Bearings = new List<Bearing> { bearing, new Bearing { Point = new Point2D(240, 0), Location = BearingLocation.Right } },
                LoadCases = new List<LoadCase> { new LoadCase { LoadCaseName = "Dead + Snow", LCID = 1, DOLWoodDry = 1.15 } },
                StructureInformation = new StructureInformation { StructureUserAppliedLoads = new List<StructureLoad> { load } },
                Conditions = new List<KeyValuePair<DesignCondition, List<Guid>>> { new KeyValuePair<DesignCondition, List<Guid>>(new DesignCondition { TrussName = "A", Spacing = 24 }, new List<Guid> { Guid.NewGuid() }) },
            };

            string saved = Save(new TrussList(new List<Truss> { truss }, new List<object>()));
            TrussList read = Read(saved);

            Assert.Equal(saved, Save(read));
            Truss back = Assert.Single(read.Trusses);
            Assert.Equal(new[] { "T1", "B1" }, back.Pieces.Members.ConvertAll(m => m.InternalLabel));
            Assert.Equal(40f, back.Pieces.Members[0].Polygon[1].Y);
            // Interface-typed members come back as the kinds that were saved.
            var snapped = Assert.IsType<WoodMember>(back.Bearings[0].SnapEdgeMbr);
            Assert.Equal(2, snapped.Bolts);
            Assert.Equal(bottomChord.ID, Assert.IsType<Member>(back.Bearings[0].LeftSideRefMbr).ID);
            Assert.Equal(BearingLocation.Right, back.Bearings[1].Location);
            Assert.Equal(400f, back.StructureInformation.StructureUserAppliedLoads[0].TotalLoad);
            Assert.Equal("A", back.Conditions[0].Key.TrussName);
        }

        [Fact]
        public void LoadingStandardSettingsOfSavedTrussAreRead()
        {
            var truss = new Truss
            {
                Defaults = new TrussDefaults
                {
                    BuildingCodeSettings = new IBCBuildingCodeSettings
                    {
                        LoadingStandardSettings = new ASCELoadingStandardSettings
                        {
                            LoadingStandardType = LoadingStandardType.SNOW_ASCE_16, GroundSnowLoad = 30,
                            ExposureCategory = ExposureCategory.FlatOpenTerrain, WindVelocity = 115, IsTornadoLoadEnabled = false,
                        },
                    },
                },
            };

            var settings = Read(Save(new TrussList { Trusses = { truss } })).Trusses[0].Defaults.BuildingCodeSettings.LoadingStandardSettings;

            Assert.Equal(LoadingStandardType.SNOW_ASCE_16, settings.LoadingStandardType);
            Assert.Equal(30d, settings.GroundSnowLoad);
            Assert.Equal(ExposureCategory.FlatOpenTerrain, settings.ExposureCategory);
            Assert.Equal(115d, settings.WindVelocity);
            Assert.False(settings.IsTornadoLoadEnabled);
            // A setting never given stays unset rather than reading as zero.
            Assert.Null(settings.RainLoad);
            Assert.Null(settings.ThermalFactor);
        }

        [Fact]
        public void StoredVersionIsKeptAndOnlyKnownVersionsAreAccepted()
        {
            Assert.Equal("2620", new Truss().Version);
            TrussList current = Read(Save(new TrussList { Trusses = { new Truss() } }));
            Assert.Equal(TrussDataVersion.Current, VersionStrings.GetVersionFromString(current.Trusses[0].Version));

            // An older record keeps its own version when read, which lets it be detected.
            TrussList older = Read("{\"Version\":\"2510\",\"Trusses\":[{\"Version\":\"2510\",\"Description\":\"old\"}]}");
            Assert.Equal("2510", older.Version);
            Assert.Equal("old", older.Trusses[0].Description);
            var e = Assert.Throws<ArgumentException>(() => VersionStrings.GetVersionFromString(older.Trusses[0].Version));
            Assert.Equal("versionString", e.ParamName);
            // Matching is exact.
            Assert.Throws<ArgumentException>(() => VersionStrings.GetVersionFromString(" 2620"));
            Assert.Throws<ArgumentException>(() => VersionStrings.GetVersionFromString(null));
            Assert.Equal("version", Assert.Throws<ArgumentException>(() => VersionStrings.GetVersionString((TrussDataVersion)1)).ParamName);
        }
    }
}
