using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using LormeNix.EntityTypes;
using LormeNix.EntityTypes.Comparer;
using LormeNix.EntityTypes.Editors;
using LormeNix.EntityTypes.Utility;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Utilities.Factory;
using LormeNix.Geometry;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using Xunit;

namespace Suite.Tests
{
    // Entity types (parts 239, 240: LormeNix.EntityTypes) and their setup dialogs (part 242). The
    // manager keeps types, groups and editor settings as organization settings in SQL Server, which
    // this machine lacks: a job runs up to OrgSettingsManagerBC.Get or .Update, which fail on a
    // closed loopback port. Where a job needs the editor settings first, the test hands the manager
    // the stored settings text the server would return, as GetEditorSettings reads it.
    public sealed class EntityTypesTests
    {
        private const string Unreachable = "Data Source=127.0.0.1,1;Initial Catalog={0};Connect Timeout=3";

        // As the infrastructure initializer (part 261) joins the controllers.
        static EntityTypesTests()
        {
            BCFactory.Instance.AddFactories(new IFactory<IBusinessController>[] { new InfrastructureBCFactory() });
            ManagerBCFactory.Instance.AddFactories(new IFactory<IBusinessController>[] { new InfrastructureManagerBCFactory() });
            NonEntityBCCompositeFactory.Instance.AddFactories(new IFactory<IBusinessController>[] { new InfrastructureNonEntityBCFactory() });
            // Lengths in the editor settings are held in the internal units that start-up sets.
            UnitsAPI.ForceInitialization();
            UnitsAPI.Instance.SetInternalUnits(InternalUnits.Imperial);
        }

        // A manager is kept per data context: each test has a context of its own.
        private static IDataContext NewContext() => DataContextBuilder.Create(string.Format(Unreachable, "EntityTypes" + Guid.NewGuid().ToString("N")));

        private static void AssertStopsAt(string serverCall, string caller, Action job)
        {
            Exception error = Assert.ThrowsAny<Exception>(job);
            var chain = new List<Exception>();
            for (Exception e = error; e != null; e = e.InnerException)
                chain.Add(e);
            Assert.Contains(chain, e => e is SqlException);
            Assert.Contains("OrgSettingsManagerBC." + serverCall, error.StackTrace);
            Assert.Contains(caller, error.StackTrace);
        }

        private static EntityType NewType(string name, EntityTypeUsageCategory usage, params (EntityTypeProperty Property, PropertySetting Setting)[] settings)
        {
            var properties = new EntityTypePropertyUsageCollection();
            foreach (var s in settings)
                properties.SetEntityPropertyUsage(s.Property, s.Setting);
            return new EntityType(name, usage, usage == EntityTypeUsageCategory.Wall ? EntityTypeImageType.StandardWoodWall : EntityTypeImageType.StandardTruss, properties, new EntityTypeMemberOptionCollection());
        }

        private static string TypesXml(params EntityType[] types)
        {
            var collection = new EntityTypeCollection();
            foreach (EntityType type in types)
                collection.Add(type);
            return EntityTypeCollection.ToXML(collection, false, true);
        }

        private static readonly string NoGroupsXml = EntityTypeGroupCollection.ToXML(new EntityTypeGroupCollection());

        private static EntityTypeManager ManagerWith(IDataContext context, params EntityType[] types)
        {
            EntityTypeManager manager = EntityTypeManager.GetInstance(context);
            manager.SetDefinedEntityTypeData(TypesXml(types), NoGroupsXml, null, null);
            return manager;
        }

        // The editor settings as stored: the four name limits (the reader fills in the others).
        private static void HandStoredEditorSettings(EntityTypeManager manager)
        {
            const string stored = "<Settings><EntityTypeNameLengthLimit>100</EntityTypeNameLengthLimit><GroupNameLengthLimit>100</GroupNameLengthLimit>"
                + "<SubGroupNameLengthLimit>100</SubGroupNameLengthLimit><MemberTypeNameLengthLimit>100</MemberTypeNameLengthLimit></Settings>";
            typeof(EntityTypeManager).GetField("_entityTypeEditorSettings", BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(manager, EntityTypeEditorSettings.FromXML(stored));
        }

        private static IWallTypeData Wall(bool isWall, WallConstructionType construction)
        {
            var data = (IWallTypeData)EntityTypeManager.CreateDataObjectFromInterfaceName("IWallTypeData");
            data.Usage = EntityTypeUsageCategory.Wall;
            data.BasicWallTypeData = (IWallTypeBasicData)EntityTypeManager.CreateDataObjectFromInterfaceName("IWallTypeBasicData");
            data.BasicWallTypeData.IsWall = isWall;
            data.BasicWallTypeData.Construction = construction;
            return data;
        }

        private static ITrussChordData Chord(float x1, float y1, float x2, float y2)
        {
            var chord = (ITrussChordData)EntityTypeManager.CreateDataObjectFromInterfaceName("ITrussChordData");
            chord.StartPoint = new Point2D(x1, y1);
            chord.EndPoint = new Point2D(x2, y2);
            return chord;
        }

        private static ITrussTypeData Truss(ITrussChordData[] top, ITrussChordData[] bottom)
        {
            var data = (ITrussTypeData)EntityTypeManager.CreateDataObjectFromInterfaceName("ITrussTypeData");
            data.Usage = EntityTypeUsageCategory.Roof;
            data.TopChordData = top?.ToList();
            data.BottomChordData = bottom?.ToList();
            return data;
        }

        // Classify ----------------------------------------------------------------------------------

        [Fact]
        public void ClassifyingWalksTheComparersFoundBesideTheSuiteUpToTheEditorSettings()
        {
            // The comparers and the dialogs are found by file name among the suite's assemblies.
            Assert.Contains(EntityTypeHelper.EntityTypePropertyComparers, c => c is WoodWallComparer);
            Assert.Contains(EntityTypeHelper.EntityTypePropertyComparers, c => c is ScissorProfileComparer);
            Assert.Contains(EntityTypeHelper.EntityTypeSupportPropertyComparers, c => c.PropertyType == EntityTypeProperty.SupportedByWall);
            Assert.IsType<EntityTypeTypesSetupDialog>(EntityTypeHelper.EntityTypeTypeEditors.Single());

            EntityTypeManager manager = ManagerWith(NewContext(),
                NewType("Timber Walls", EntityTypeUsageCategory.Wall, (EntityTypeProperty.WallIsWood, PropertySetting.Include)));
            AssertStopsAt("Get", "GetEditorSettings", () => manager.GetEntityTypeID(Wall(true, WallConstructionType.WoodWall)));
        }

        [Fact]
        public void TheWoodWallComparerTellsWoodWallsFromOtherDataAndCannotJudgeTrusses()
        {
            var comparer = new WoodWallComparer();
            var settings = new EntityTypeEditorSettings();
            Assert.Equal(ComparerResult.Equal, comparer.Compare(Wall(true, WallConstructionType.WoodWall), settings));
            Assert.Equal(ComparerResult.NotEqual, comparer.Compare(Wall(true, WallConstructionType.SolidWall), settings));
            Assert.Equal(ComparerResult.NotEqual, comparer.Compare(Wall(false, WallConstructionType.WoodWall), settings));
            Assert.Equal(ComparerResult.Unknown, comparer.Compare(Truss(new[] { Chord(0, 0, 10, 5) }, new[] { Chord(0, 0, 10, 0) }), settings));
            Assert.Equal(ComparerResult.Unknown, comparer.Compare(EntityTypeManager.CreateDataObjectFromInterfaceName("IWallTypeData") as IEntityTypeData, settings));
        }

        [Fact]
        public void AScissorProfileHasBothChordsRisingAndFallingTheTopSteeper()
        {
            var comparer = new ScissorProfileComparer();
            var settings = new EntityTypeEditorSettings();
            ITrussChordData[] top = { Chord(0, 0, 10, 5), Chord(10, 5, 20, 0) };
            Assert.Equal(ComparerResult.Equal, comparer.Compare(Truss(top, new[] { Chord(0, 0, 10, 2), Chord(10, 2, 20, 0) }), settings));
            // The bottom steeper than the top, a flat bottom, or three bottom segments are no scissor.
            Assert.Equal(ComparerResult.NotEqual, comparer.Compare(Truss(top, new[] { Chord(0, 0, 10, 8), Chord(10, 8, 20, 0) }), settings));
            Assert.Equal(ComparerResult.NotEqual, comparer.Compare(Truss(top, new[] { Chord(0, 0, 10, 0), Chord(10, 0, 20, 0) }), settings));
            Assert.Equal(ComparerResult.NotEqual, comparer.Compare(Truss(top, new[] { Chord(0, 0, 5, 1), Chord(5, 1, 15, 1), Chord(15, 1, 20, 0) }), settings));
            Assert.Equal(ComparerResult.Unknown, comparer.Compare(Truss(top, null), settings));
            Assert.Equal(ComparerResult.Unknown, comparer.Compare(Wall(true, WallConstructionType.WoodWall), settings));
        }

        [Fact]
        public void WithTheStoredEditorSettingsEachDataIsClassifiedAmongTheTypesOfItsUsage()
        {
            EntityType timber = NewType("Timber Walls", EntityTypeUsageCategory.Wall, (EntityTypeProperty.WallIsWood, PropertySetting.Include));
            EntityType solid = NewType("Solid Walls", EntityTypeUsageCategory.Wall, (EntityTypeProperty.WallIsWood, PropertySetting.Exclude));
            EntityType common = NewType("Common", EntityTypeUsageCategory.Roof, (EntityTypeProperty.ScissorProfile, PropertySetting.Exclude));
            EntityType scissors = NewType("Scissors", EntityTypeUsageCategory.Roof, (EntityTypeProperty.ScissorProfile, PropertySetting.Include));
            EntityTypeManager manager = ManagerWith(NewContext(), timber, solid, common, scissors);
            HandStoredEditorSettings(manager);

            Assert.Equal(timber.ID, manager.GetEntityTypeID(Wall(true, WallConstructionType.WoodWall)));
            Assert.Equal(solid.ID, manager.GetEntityTypeID(Wall(true, WallConstructionType.SolidWall)));
            // A wall comparer does not judge roof data: only the roof types are candidates.
            ITrussChordData[] top = { Chord(0, 0, 10, 5), Chord(10, 5, 20, 0) };
            Assert.Equal(scissors.ID, manager.GetEntityTypeID(Truss(top, new[] { Chord(0, 0, 10, 2), Chord(10, 2, 20, 0) })));
            Assert.Equal(common.ID, manager.GetEntityTypeID(Truss(top, new[] { Chord(0, 0, 20, 0) })));
            // Data the comparer cannot judge leaves no type that includes or excludes the property.
            Assert.Equal(Guid.Empty, manager.GetEntityTypeID(Truss(top, null)));
        }

        // Stored types -------------------------------------------------------------------------------

        [Fact]
        public void StoredTypesComeBackAsTheyWereSetAndANewContextReadsThemFromTheServer()
        {
            string types = TypesXml(NewType("Timber Walls", EntityTypeUsageCategory.Wall, (EntityTypeProperty.WallIsWood, PropertySetting.Include)),
                                    NewType("Scissors", EntityTypeUsageCategory.Roof, (EntityTypeProperty.ScissorProfile, PropertySetting.Include)));
            EntityTypeManager manager = EntityTypeManager.GetInstance(NewContext());
            manager.SetDefinedEntityTypeData(types, NoGroupsXml, null, null);

            manager.GetDefinedEntityTypeData(out string typesBack, out string groupsBack, out string obsoleteBack, out string idMapBack);
            Assert.Equal(types, typesBack);
            Assert.Equal(NoGroupsXml, groupsBack);
            Assert.Equal(new[] { "Scissors" }, manager.GetDefinedEntityTypeNames(EntityTypeUsageCategory.Roof));

            AssertStopsAt("Get", "GetDefinedEntityTypes", () => EntityTypeManager.GetInstance(NewContext()).GetDefinedEntityTypes());
        }

        [Fact]
        public void AStoredLegacyJoistPropertyReadsAsSingleMemberAndAnExtraElementIsRefused()
        {
            EntityTypePropertyUsage joist = EntityTypePropertyUsage.FromXML("<Property><Type>IsJoist</Type><Setting>Exclude</Setting></Property>");
            Assert.Equal(EntityTypeProperty.IsSingleMember, joist.PropertyType);
            Assert.Equal(PropertySetting.Exclude, joist.PropertySetting);

            // An outlooker becomes an underpurlin whose stored setting is ignored.
            EntityTypePropertyUsage outlooker = EntityTypePropertyUsage.FromXML("<Property><Type>IsOutlooker</Type><Setting>Include</Setting></Property>");
            Assert.Equal(EntityTypeProperty.IsUnderpurlin, outlooker.PropertyType);
            Assert.Equal(PropertySetting.Ignore, outlooker.PropertySetting);

            Assert.Throws<XmlException>(() => EntityTypePropertyUsage.FromXML("<Property><Type>IsSingleMember</Type><Setting>Include</Setting><Extra /></Property>"));
            Assert.Throws<XmlException>(() => EntityTypePropertyUsageCollection.FromXML("<Properties Count=\"2\"><Property><Type>IsSingleMember</Type><Setting>Include</Setting></Property></Properties>"));
        }

        // Names --------------------------------------------------------------------------------------

        [Fact]
        public void ATypeNameOverTheLimitOrAlreadyUsedIsRefused()
        {
            IDataContext context = NewContext();
            EntityTypeManager manager = ManagerWith(context, NewType("Common", EntityTypeUsageCategory.Roof), NewType("Girder", EntityTypeUsageCategory.Roof));

            // Without the stored editor settings the model stops at the server.
            AssertStopsAt("Get", "GetEditorSettings", () => new EntityTypeTypesSetupModel(context));

            HandStoredEditorSettings(manager);
            var model = new EntityTypeTypesSetupModel(context);
            model.CurrentUsage = Enumerable.Range(0, model.NumberOfUsages).Single(i => model.GetUsageCategoryName(i) == EntityTypeManager.GetUsageCategoryName(EntityTypeUsageCategory.Roof));
            model.CurrentEntityType = 0;

            Assert.True(model.IsTypeNameValid(new string('a', 100)));
            Assert.False(model.IsTypeNameValid(new string('a', 101)));
            Assert.Contains("100", model.InvalidTypeNameReason);
            Assert.False(model.IsTypeNameValid(" Girder "));
            Assert.True(model.IsTypeNameValid("Common"));
            Assert.False(model.IsTypeNameValid(" "));
        }

        // Dialogs ------------------------------------------------------------------------------------

        // The types and groups dialogs show a name and pictures for every usage category they list,
        // the Management categories (which the admin screens name) among them.
        [Fact]
        public void EveryUsageCategoryTheDialogsListHasItsNameAndPictures()
        {
            IDataContext context = NewContext();
            HandStoredEditorSettings(ManagerWith(context));
            var types = new EntityTypeTypesSetupModel(context);
            var groups = new EntityTypeGroupsSetupModel(types, context);

            var names = new List<string>();
            for (int i = 0; i < types.NumberOfUsages; i++)
            {
                names.Add(types.GetUsageCategoryName(i));
                Assert.NotNull(types.GetUsageCategoryImage(i));
            }
            for (int i = 0; i < groups.NumberOfUsages; i++)
            {
                Assert.NotNull(groups.GetUsageCategoryImage(i));
                Assert.NotNull(groups.GetSubGroupUsageCategoryImage(i));
            }

            Assert.Contains(EntityTypeManager.GetUsageCategoryName(EntityTypeUsageCategory.ProductLine), names);
            Assert.Equal(names.Count, names.Distinct().Count());
        }

        [Fact]
        public void TheTypesDialogListsTheDefinedTypesAndItsOKStopsAtTheServer()
        {
            IDataContext context = NewContext();
            EntityTypeManager manager = ManagerWith(context, NewType("Common", EntityTypeUsageCategory.Roof, (EntityTypeProperty.ScissorProfile, PropertySetting.Exclude)),
                                                              NewType("Scissors", EntityTypeUsageCategory.Roof, (EntityTypeProperty.ScissorProfile, PropertySetting.Include)));
            HandStoredEditorSettings(manager);

            var listed = new List<string>();
            Exception saveError = null;
            using (var types = new EntityTypeTypesSetupDialog())
            using (var members = new EntityTypeMembersSetupDialog())
            using (var groups = new EntityTypeGroupsSetupDialog())
            using (var settings = new EditorSettingsSetupDialog())
            {
                types.Shown += (s, e) =>
                {
                    var grid = (DataGridView)types.Controls.Find("entityTypesGridControl", true).Single();
                    for (int row = 0; row < grid.RowCount; row++)
                        listed.Add((string)grid.Rows[row].Cells[0].Value);
                    // A changed property makes the types dirty; OK then saves them.
                    var scissor = (CheckBox)types.Controls.Find(AttributeHelper.GetPropertyDisplayName(EntityTypeProperty.ScissorProfile) + "CheckBox", true).Single();
                    scissor.CheckState = CheckState.Checked;
                    try
                    {
                        ((Button)types.Controls.Find("OKButton", true).Single()).PerformClick();
                    }
                    catch (Exception error)
                    {
                        saveError = error;
                    }
                    types.Finish();
                };
                Assert.True(manager.EditDefinedEntityTypes(types, members, groups, settings));
            }

            Assert.Equal(new[] { "Common", "Scissors" }, listed);
            Assert.NotNull(saveError);
            Assert.Contains("OrgSettingsManagerBC.Update", saveError.StackTrace);
            Assert.Contains("SaveEntityTypes", saveError.StackTrace);
        }

        // Each comparer judges every chord it is given, and data it lacks leaves it Unknown.
        [Fact]
        public void TheChordComparersJudgeEveryChordAndDataTheyLackIsUnknown()
        {
            var settings = new EntityTypeEditorSettings();
            ITrussChordData[] flatThenSloped = { Chord(0, 0, 10, 0), Chord(10, 0, 20, 5) };
            Assert.Equal(ComparerResult.NotEqual, new FlatTCProfileComparer().Compare(Truss(flatThenSloped, flatThenSloped), settings));
            Assert.Equal(ComparerResult.NotEqual, new FlatBCProfileComparer().Compare(Truss(flatThenSloped, flatThenSloped), settings));
            // Three rising chords, each flatter than the one before, are a curved top chord.
            ITrussChordData[] rising = { Chord(0, 0, 10, 10), Chord(10, 10, 20, 15), Chord(20, 15, 30, 17) };
            Assert.Equal(ComparerResult.Equal, new CurvedTCProfileComparer().Compare(Truss(rising, null), settings));
            // Three top segments with a middle that is not flat are no scissor.
            ITrussChordData[] top = { Chord(0, 0, 5, 5), Chord(5, 5, 10, 7), Chord(10, 7, 20, 0) };
            Assert.Equal(ComparerResult.NotEqual, new ScissorProfileComparer().Compare(Truss(top, new[] { Chord(0, 0, 10, 2), Chord(10, 2, 20, 0) }), settings));
            ITrussTypeData noBottomPlanes = Truss(top, top);
            noBottomPlanes.TopChordPlaneData = new List<IPlaneData>();
            Assert.Equal(ComparerResult.Unknown, new PartOfPiggybackSetComparer().Compare(noBottomPlanes, settings));
        }

        // Setup models ---------------------------------------------------------------------------------

        [Fact]
        public void DeletingTheDefaultTypeMakesAnotherTypeTheDefault()
        {
            IDataContext context = NewContext();
            EntityType common = NewType("Common", EntityTypeUsageCategory.Roof);
            common.IsDefaultEntity = true;
            HandStoredEditorSettings(ManagerWith(context, common, NewType("Girder", EntityTypeUsageCategory.Roof)));
            var model = new EntityTypeTypesSetupModel(context);
            model.CurrentUsage = Enumerable.Range(0, model.NumberOfUsages).Single(i => model.GetUsageCategoryName(i) == EntityTypeManager.GetUsageCategoryName(EntityTypeUsageCategory.Roof));

            model.DeleteEntityType(0);
            model.CurrentEntityType = 0;
            Assert.True(model.IsCurrentTypeTheDefaultType());
        }

        [Fact]
        public void SelectedTypesMovedUpInAGroupAreTheOnesSelected()
        {
            IDataContext context = NewContext();
            HandStoredEditorSettings(ManagerWith(context, NewType("A", EntityTypeUsageCategory.Roof), NewType("B", EntityTypeUsageCategory.Roof),
                NewType("C", EntityTypeUsageCategory.Roof), NewType("D", EntityTypeUsageCategory.Roof)));
            var groups = new EntityTypeGroupsSetupModel(new EntityTypeTypesSetupModel(context), context);
            int group = groups.CreateNewGroup(-1);
            List<string> before = groups.GetSubGroupTypesNames(group, -1);
            int n = before.Count;

            groups.MoveEntityTypes(group, -1, -1, 0, new List<int> { n - 2, n - 1 });
            Assert.Equal(before.Skip(n - 2).Concat(before.Take(n - 2)), groups.GetSubGroupTypesNames(group, -1));
        }
    }
}
