using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using LormeNix.ConnectionDesign.API;
using LormeNix.ConnectionDesign.Data;
using LormeNix.ConnectionDesign.Engine;
using LormeNix.ConnectionDesign.Interfaces;
using LormeNix.ConnectionDesign.Objects;
using LormeNix.ConnectionDesign.XmlDatabase;
using LormeNix.ConnectorSelectionEngine.Factory;
using LormeNix.ConnectorSelectionEngine.Interfaces;
using LormeNix.Foundation.Units;
using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;
using Xunit;
using ConnectionType = LormeNix.ConnectionDesign.Objects.ConnectionType;
using DataAccessNA = LormeNix.ConnectionDesign.Data.NA.DataAccess;

namespace Suite.Tests
{
    public class ConnectionDesignTests
    {
        public ConnectionDesignTests()
        {
            // Hanger data is in inches and pounds.
            UnitsAPI.Instance.SetInternalUnits(InternalUnits.Imperial);
        }

        // A made-up one-hanger document: hanger LUS26 with fixing 10d, its member ranges and one overall
        // reaction of 600 connector load plus 400 bearing, at most 1000 down.
        internal static XmlDocument OneHangerDocument(out Guid hangerId)
        {
            XmlDocument doc = new XmlDocument();
            doc.AppendChild(doc.CreateElement("Database"));
            HangerDimension dimension = new HangerDimension { OverallWidth = 1.56f, OverallHeight = 3.125f, OverallDepth = 2f };
            HangerSupplier supplier = new HangerSupplier { Title = "ALMEDEX" };
            HangerFixingReaction reaction = new HangerFixingReaction { MemberIndex = -1, LoadDuration = 1f, MaxDownLoad = 1000f, MaxUplift = 500f, ConnectorLoad = 600f, BearingDown = 400f };
            HangerMember carried = new HangerMember { MinThickness = 1f, MaxThickness = 2f, MinDepth = 3f, MaxDepth = 12f, MinSlope = -45f, MaxSlope = 45f, MinSkew = 45f, MaxSkew = 135f };
            HangerMember carrier = new HangerMember { MinThickness = 1f, MaxThickness = 6f, MinDepth = 3f, MaxDepth = 24f, MinSlope = -45f, MaxSlope = 45f, MaxSkew = 180f };
            HangerGeneral hanger = new HangerGeneral { Title = "LUS26", SupplierId = supplier.Id, DimensionId = dimension.Id, ProductType = ConnectorProductFilterType.Hangers };
            HangerFixing fixing = new HangerFixing
            {
                HangerId = hanger.Id, Title = "10d",
                SupportedReactionIdList = new List<Guid> { reaction.Id }, SupportingReactionIdList = new List<Guid> { reaction.Id }
            };
            hanger.SupportedIdList = new List<Guid> { carried.Id };
            hanger.SupportingIdList = new List<Guid> { carrier.Id };
            hanger.FixingIdList = new List<Guid> { fixing.Id };
            HangerIdMaterialGuidMap hangerMap = new HangerIdMaterialGuidMap(HangerMaterialMap.MapID.Hangers);
            hangerMap.IdGuidPairList.Add(new IdGuidPair("LUS26", Guid.NewGuid()));
            foreach (XmlDatabaseObject record in new XmlDatabaseObject[] { dimension, supplier, reaction, carried, carrier, hanger, fixing, hangerMap })
            {
                // Database/<type's full name>/<record>, as XmlDatabaseCore reads it.
                XmlNode typeNode = doc.DocumentElement.SelectSingleNode(record.GetType().FullName)
                    ?? doc.DocumentElement.AppendChild(doc.CreateElement(record.GetType().FullName));
                StringWriter writer = new StringWriter();
                new XmlSerializer(record.GetType()).Serialize(writer, record);
                XmlDocument recordDoc = new XmlDocument();
                recordDoc.LoadXml(writer.ToString());
                typeNode.AppendChild(doc.ImportNode(recordDoc.DocumentElement, true));
            }
            hangerId = hanger.Id;
            return doc;
        }

        // One girder (of 2 plies unless given) carrying one joist with a downward load, as the connector selection builds it.
        internal static EngineeredConnection GirderAndJoist(float downwardLoad, int plies = 2)
        {
            IInputDesignProblem problem = ConnectionSelectionEngineFactory.NewInputDesignProblem(DesignMethodology.ASD, Region.UnitedStates, ConnectorType.Hanger);
            problem.SupportingMember = ConnectionSelectionEngineFactory.NewSupportingMember(SupportingMemberType.GirderOrBeam, SupportingMemberShape.Rectangular, SupportingMaterialType.SPF, 1.5f, 9.25f);
            problem.SupportingMember.Plies = plies;
            ISupportedMember joist = ConnectionSelectionEngineFactory.NewSupportedMember(SupportedMemberType.RafterOrJoist, SupportedMemberShape.Rectangular, SupportedMaterialType.SPF, 1.5f, 5.5f);
            joist.DownwardLoad = downwardLoad;
            joist.DownwardLdf = LoadDurationFactor._100;
            problem.SupportedMembers.Add(joist);
            return ConnectionDesignEngineerdConnectionHelper.GetEngineeredConnection(problem);
        }

        private static HangerDataManager OneHangerNorthAmericanData()
        {
            Guid hangerId;
            return new HangerDataManager(LormeNixRegion.NA, new XmlDatabaseCore(OneHangerDocument(out hangerId)));
        }

        [Fact]
        public void HangerDataReadsTheOneHangerDocumentAndSplitsAConnectorName()
        {
            Guid hangerId;
            HangerDataManager data = new HangerDataManager(new XmlDatabaseCore(OneHangerDocument(out hangerId)));
            string hangerName = null, fixingName = null;

            Assert.Equal(1.56f, data.GetHangerOverallWidth(hangerId));
            Assert.True(data.SplitConnectorName("LUS26 10d", ref hangerName, ref fixingName));
            Assert.Equal("LUS26", hangerName);
            Assert.Equal("10d", fixingName);
            Assert.False(data.SplitConnectorName("LUS26 16d", ref hangerName, ref fixingName));
            Assert.False(data.SplitConnectorName(string.Empty, ref hangerName, ref fixingName));
        }

        // A store over an empty document gets its root, so what is stored is found again.
        [Fact]
        public void AnEmptyDocumentFindsWhatIsStoredInIt()
        {
            XmlDatabaseCore database = new XmlDatabaseCore(new XmlDocument());
            database.UpdateObject(new HangerSupplier { Title = "ALMEDEX" }, false);

            Assert.Equal("ALMEDEX", database.Query<HangerSupplier>("Title='ALMEDEX'").Single().Title);
        }

        public class SerializerCacheProbe
        {
            public int Width { get; set; }
        }

        // Two threads ask for one type's serializer at once: the one that waited on the cache's
        // lock while the other cached it gets the cached serializer.
        [Fact]
        public void ASerializerAskedForWhileAnotherThreadCachesItIsGivenToBoth()
        {
            object cacheLock = typeof(XmlSerializerCache).GetField("_xmlSerializerLock", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
            XmlSerializer waited = null;
            var waiter = new System.Threading.Thread(() => waited = XmlSerializerCache.GetXmlSerializer(typeof(SerializerCacheProbe)));
            lock (cacheLock)
            {
                waiter.Start();
                while (waiter.ThreadState != System.Threading.ThreadState.WaitSleepJoin)
                    System.Threading.Thread.Sleep(10);
                Assert.NotNull(XmlSerializerCache.GetXmlSerializer(typeof(SerializerCacheProbe)));
            }
            waiter.Join();

            Assert.NotNull(waited);
        }

        [Fact]
        public void AConditionExpressionKeepsItsLastOneLetterConditionAndListsAnUnknownOne()
        {
            Guid top = Guid.NewGuid(), web = Guid.NewGuid();
            Hashtable lookup = new Hashtable { { "top", top }, { "w", web } };
            List<string> unknown = new List<string>();

            HangerConditionExpression both = new HangerConditionExpression("top+w", lookup, unknown);
            Assert.Equal(new List<Guid> { top, web }, both.ConditionIdList);
            Assert.Equal(new List<ConditionToken> { ConditionToken.Condition, ConditionToken.LeftParenthesis, ConditionToken.Condition }, both.ConditionTokenList);

            HangerConditionExpression none = new HangerConditionExpression("x+", lookup, unknown);
            Assert.Empty(none.ConditionTokenList);
            Assert.Equal(new List<string> { "x" }, unknown);
        }

        [Fact]
        public void CollectionComparerTellsListsOfNamesApartByTheirText()
        {
            Assert.True(CollectionComparer.ListEquals(new List<string> { "LUS26", "10d" }, new List<string> { "LUS26", "10d" }));
            Assert.False(CollectionComparer.ListEquals(new List<string> { "LUS26" }, new List<string> { "LUS28" }));
        }

        [Fact]
        public void NorthAmericanRegionDataNamesItsCountriesFilesAndReactionFilter()
        {
            DataAccessNA access = new DataAccessNA();

            Assert.Equal("USA", access.GetCountrySuffix(MANAGED_CTRY_CODE.MANAGED_CTRY_CODE_USA));
            Assert.Equal("CANADA", access.GetCountrySuffix(MANAGED_CTRY_CODE.MANAGED_CTRY_CODE_CANADA));
            Assert.Equal("HangerDataUSA.Mfr.xml", access.GetResourceName(MANAGED_CTRY_CODE.MANAGED_CTRY_CODE_USA, "Mfr"));
            Assert.Equal(ReactionFilter.rfInputUpliftAndDownload, access.GetReactionFilter());
            Assert.False(access.IsCountryAvailable(MANAGED_CTRY_CODE.UnitedKingdom));
            Assert.False(access.IsCountryAvailable(MANAGED_CTRY_CODE.Mexico));
            // The hanger data finds the region's assembly by its file name and knows its countries.
            Assert.Equal(LormeNixRegion.NA, HangerDataCache.GetRegion(MANAGED_CTRY_CODE.MANAGED_CTRY_CODE_CANADA));
            Assert.Equal("LormeNix.ConnectionDesign.Data.NA", HangerDataCache.GetXmlDataAssembly(LormeNixRegion.NA).GetName().Name);
        }

        [Fact]
        public void DesignHangerPassesWithinTheCapacityAndReportsTheFailureAboveIt()
        {
            HangerDataManager data = OneHangerNorthAmericanData();
            HangerDesignOptions options = new HangerDesignOptions { ReportFailures = true };
            HangerDesignRecord passed = new HangerDesignRecord();
            HangerDesignRecord failed = new HangerDesignRecord();

            Assert.True(ConnectionDesignAPI.Instance.DesignHanger(data, "LUS26", GirderAndJoist(800f), options, passed));
            Assert.True(passed.AnyFixingPassedDesign);
            Assert.Equal("LUS26", passed.HangerName);

            Assert.False(ConnectionDesignAPI.Instance.DesignHanger(data, "LUS26", GirderAndJoist(1200f), options, failed));
            Assert.False(failed.AnyFixingPassedDesign);
            Assert.Contains(HangerDesignStatus.FailDownLoad, failed.FixingList.Cast<FixingDesignRecord>().Single().FailureLog.DesignFailures);
        }

        [Fact]
        public void DesignHangerWithNoRecordDesignsNothing()
        {
            Assert.False(ConnectionDesignAPI.Instance.DesignHanger(OneHangerNorthAmericanData(), "LUS26", GirderAndJoist(800f), new HangerDesignOptions(), (HangerDesignRecord)null));
        }

        [Fact]
        public void StandardConnectionMatchIsLoggedAndTheCriticalFailureIsTheWorstConstructs()
        {
            EngineeredConnection connection = GirderAndJoist(800f);
            // The joist is 5.5 deep.
            StandardConnection fitting = new StandardConnection { ConnectionType = ConnectionType.Butt, UseSupportedHeight = true, SupportedHeightMin = 5f, SupportedHeightMax = 6f };
            StandardConnection other = new StandardConnection { ConnectionType = ConnectionType.Cross, UseSupportedHeight = true, SupportedHeightMin = 7f, SupportedHeightMax = 9f };
            StandardConnectionLog fittingLog = new StandardConnectionLog();
            StandardConnectionLog otherLog = new StandardConnectionLog();

            Assert.True(ConnectionDesignAPI.Instance.DoesConnectionMatchStandardConnection(connection, fitting, fittingLog));
            Assert.Empty(fittingLog.StandardConnectionFailures);
            Assert.False(ConnectionDesignAPI.Instance.DoesConnectionMatchStandardConnection(connection, other, otherLog));
            Assert.Equal(new[] { StandardConnectionCheckStatus.ConnectionTypeMismatch, StandardConnectionCheckStatus.SupportedHorizontalElementHeightMismatch },
                otherLog.StandardConnectionFailures.ToArray());
            Assert.Equal(other.ID, otherLog.StandardConnectionID);

            Assert.Equal(FailureType.PassedEngineeringTest, new EngineeredConnection().GetCriticalFailureCategory());
            connection.SupportedConstructs[0].FailureType = FailureType.Category3;
            Assert.Equal(FailureType.Category3, connection.GetCriticalFailureCategory());
        }

        [Fact]
        public void ConnectorSelectionAlwaysAssignsItsSolutionsAndRefusesAnUndefinedType()
        {
            IConnectorSelectionEngine engine = ConnectionSelectionEngineFactory.NewInstance();
            IInputDesignProblem problem = ConnectionSelectionEngineFactory.NewInputDesignProblem(DesignMethodology.ASD, Region.UnitedStates, ConnectorType.Hanger);
            problem.SupportingMember = ConnectionSelectionEngineFactory.NewSupportingMember(SupportingMemberType.GirderOrBeam, SupportingMemberShape.Rectangular, SupportingMaterialType.SPF, 1.5f, 9.25f);
            ISupportedMember joist = ConnectionSelectionEngineFactory.NewSupportedMember(SupportedMemberType.RafterOrJoist, SupportedMemberShape.Rectangular, SupportedMaterialType.SPF, 1.5f, 5.5f);
            joist.DownwardLoad = 800f;
            joist.DownwardLdf = LoadDurationFactor._100;
            problem.SupportedMembers.Add(joist);
            IList<IOutputSolution> solutions;

            // The shipped US data (one ALMEDEX hanger) holds one solution.
            Assert.True(engine.Select(problem, out solutions));
            Assert.Single(solutions);

            problem.Type = ConnectorType.Undefined;
            solutions = null;
            Assert.Throws<ArgumentException>(() => engine.Select(problem, out solutions));
            Assert.NotNull(solutions);
            Assert.Empty(solutions);
        }

        [Fact]
        public void HangerEditorOpensListingTheConnectionsRecords()
        {
            HangerDataManager data = OneHangerNorthAmericanData();
            EngineeredConnection connection = GirderAndJoist(800f);
            HangerDesignOptions options = new HangerDesignOptions();
            HangerDesignRecord record = new HangerDesignRecord();
            ConnectionDesignAPI.Instance.DesignHanger(data, "LUS26", connection, options, record);

            using (HangerEditor editor = new HangerEditor(connection, data, new List<string> { "LUS26" }, options, record))
            {
                editor.Show();
                Application.DoEvents();
                ListView list = Controls(editor).OfType<HangerListView>().Single();
                ListViewItem item = list.Items.Cast<ListViewItem>().Single();
                Assert.Equal("LUS26", item.Text);
                Assert.Equal("10d", item.SubItems[1].Text);
                editor.Close();
            }
        }

        [Fact]
        public void InInchesAndPoundsTheTpiRuleLeavesAGirderChordAtLeast800Pounds()
        {
            // The chord's web takes nothing, so the rule's floor decides the download.
            EngineeredConstruct girder = GirderAndJoist(800f).SupportingConstructs[0];
            girder.Fv = 0f;
            girder.ConstructType = ConstructType.Chord;
            FixingAttributeData fixing = new FixingAttributeData { EffectiveHeight = girder.ElementDepth / 2 };
            float download = 5000f, uplift = 5000f;

            Assert.True(TpiCalculator.ModifyGirderCountryReactions(girder, fixing, new HangerDesignOptions(), 1f, 1, ref download, ref uplift));
            Assert.Equal(800f, download);
        }

        [Fact]
        public void AfterADeleteTheNextConnectionResetsToItsOwnHanger()
        {
            List<EditedConnectionInfo> connections = new List<EditedConnectionInfo>
            {
                new EditedConnectionInfo(null, null, "LUS26"),
                new EditedConnectionInfo(null, null, "LUS28"),
            };
            List<HangerDesignRecord> records = new List<HangerDesignRecord>
            {
                new HangerDesignRecord { HangerName = "LUS26" },
                new HangerDesignRecord { HangerName = "LUS28" },
            };
            HangerEditorData data = new HangerEditorData(connections, records);

            data.UpdateConnectionAfterDelete(0);
            data.GetConnectionInfo(0).SelectedHanger = "HU28";
            data.ResetConnection(0);

            Assert.Equal("LUS28", data.GetConnectionInfo(0).SelectedHanger);
            Assert.Equal("LUS28", data.Results[0].HangerName);
        }

        [Fact]
        public void CancellingTheProductUsageScreenPutsBackAnEntityTypeCleared()
        {
            ProductTypeUsage usage = new ProductTypeUsage(Guid.NewGuid(), 1);
            usage.HangerEntityTypeUsageCollection.Add(new EntityTypeUsage(Guid.NewGuid()));
            ProductTypeUsageCollection usages = new ProductTypeUsageCollection { usage };
            // The option screens keep a clone and copy it back when the dialog is cancelled.
            ProductTypeUsageCollection saved = (ProductTypeUsageCollection)usages.Clone();

            usages[0].HangerEntityTypeUsageCollection[0].IsSelected = false;
            usages.Copy(saved);

            Assert.True(usages[0].HangerEntityTypeUsageCollection[0].IsSelected);
        }

        [Fact]
        public void AHangerTallerThanTheGirderTakesTheTimberGroupOfTheMemberOnIt()
        {
            // A 9 deep girder with a 3 deep member on it; an 11 high hanger reaches into that member.
            ConstructElementCollection elements = new ConstructElementCollection { Element(ElementType.BottomChord, 0f, 9f), Element(ElementType.Ledger, 9f, 12f) };

            Assert.Equal(2, elements.GetElementsConsideredForTimberGroup(5f, 11f).Count);
        }

        [Fact]
        public void ContinuousDepthLeavesOutTheInvalidTypesOfEachCall()
        {
            ConstructElementCollection elements = new ConstructElementCollection { Element(ElementType.BottomChord, 0f, 9f), Element(ElementType.etScissor, 9f, 12f) };

            Assert.Equal(12f, elements.ContinuousDepthAtX(5f, null, 0.01f), 3);
            Assert.Equal(9f, elements.ContinuousDepthAtX(5f, new[] { ElementType.etScissor }, 0.01f), 3);
        }

        // A rectangular element of the given type, 10 long, from bottom to top.
        private static ConstructElement Element(ElementType type, float bottom, float top)
        {
            Ring ring = new Ring();
            RingUtils.AddVertices(ring, new Point3D(0f, bottom, 0f), new Point3D(10f, bottom, 0f), new Point3D(10f, top, 0f), new Point3D(0f, top, 0f));
            return new ConstructElement { Type = type, Depth = top - bottom, Ring = ring };
        }

        private static IEnumerable<Control> Controls(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandChild in Controls(child))
                    yield return grandChild;
            }
        }
    }
}
