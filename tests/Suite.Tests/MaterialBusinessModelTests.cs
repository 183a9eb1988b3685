using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using LormeNix.EntityTypes;
using LormeNix.Infrastructure.Entity;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using Xunit;
using CategoryEntity = LormeNix.MaterialManagement.BusinessEntities.MaterialCategory;
using UnitCost = LormeNix.MaterialManagement.BusinessModel.Ex.MaterialCost;
using UserDefinedInsulation = LormeNix.MaterialManagement.BusinessEntities.UserDefinedInsulation;

namespace Suite.Tests
{
    // Part 105 (LormeNix.MaterialManagement.BusinessModel): the data model's caches over the
    // handles of part 162. The data model is one per process, registered once (the materials API,
    // part 159, registers it through the internal DataModel.Register): each test that registers
    // it runs in a domain of its own. No SQL Server here: the first read stops where
    // Connection.CreateSqlConn opens a connection to a closed loopback port.
    public sealed class MaterialBusinessModelTests
    {
        private const string Unreachable = "Data Source=127.0.0.1,1;Initial Catalog=Materials;Connect Timeout=3";

        // A program of its own: registering the data model binds it, and the common application
        // model it registers, to the process.
        public sealed class DataModelProgram : MarshalByRefObject
        {
            private static DataHandle UnreachableData()
            {
                // As the materials API builds it, over a connection string of its own.
                var source = new V4Handle("SQL Server", Unreachable, 30, DataContextBuilder.Create(Unreachable));
                return new DataHandle(source.Name, source.Initialize());
            }

            private static string Error(Action action)
            {
                try
                {
                    action();
                    return "none";
                }
                catch (Exception error)
                {
                    return error.GetType().Name + ": " + error.Message;
                }
            }

            public string[] IsNameUniqueOnceRegistered()
            {
                var result = new List<string> { Error(() => { var unused = DataModel.Instance; }) };
                DataModel.Register(UnreachableData());
                try
                {
                    DataModel.Instance.MaterialCache.IsNameUnique("2x4 SPF", new MaterialKey(Guid.NewGuid(), Guid.NewGuid()));
                    result.Add("read");
                }
                catch (SqlException error)
                {
                    result.Add(error.StackTrace.Contains("Connection.CreateSqlConn").ToString());
                    result.Add(error.StackTrace.Contains("MaterialCategoryCollection").ToString());
                }
                return result.ToArray();
            }

            public string[] Registration()
            {
                DataHandle data = UnreachableData();
                DataModel.Register(data);
                var result = new List<string>
                {
                    Error(() => DataModel.Register(data)),
                    Error(() => DataModel.Register(UnreachableData())),
                    (DataModel.Instance.DataHandle == data).ToString(),
                };
                // A commit refused (no organization selected) is a broken rule, not an exception.
                var rules = DataModel.Instance.Commit();
                result.Add(rules.Count + ": " + ((ArgumentException)rules[0].Exception).ParamName);
                return result.ToArray();
            }
        }

        private static DataModelProgram InDomainOfItsOwn(string name)
        {
            // Not unloaded: after an unload Mono aborts on the generic factory code the domains shared.
            AppDomain domain = AppDomain.CreateDomain(name, null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory });
            return (DataModelProgram)domain.CreateInstanceAndUnwrap(typeof(DataModelProgram).Assembly.FullName, typeof(DataModelProgram).FullName);
        }

        // Jobs ---------------------------------------------------------------------------------

        [Fact]
        public void AMaterialNameIsCheckedAgainstItsCategoryReadFromTheServerOnceTheModelIsRegistered()
        {
            string[] result = InDomainOfItsOwn("datamodel").IsNameUniqueOnceRegistered();
            Assert.Equal(new[] { "ApplicationException: DataModel has not been registered.", "True", "True" }, result);
        }

        // Rules and error paths ----------------------------------------------------------------

        [Fact]
        public void TheModelKeepsItsOneHandleAndReportsARefusedCommitAsABrokenRule()
        {
            string[] result = InDomainOfItsOwn("datamodel-registration").Registration();
            Assert.Equal(new[]
            {
                "none",
                "ApplicationException: An existing DataModel cannot be registered with a different data handle.",
                "True",
                "1: selectedOrgId",
            }, result);
        }

        [Fact]
        public void CostUnitsMapToTheirSharedHandlesAndAnUnknownOneToNone()
        {
            Assert.Same(UnitBaseHandle.AreaSmall, UnitCost.BasedUnits(CostingUnitBaseType.Area));
            Assert.Same(UnitBaseHandle.Actual_Volume, UnitCost.BasedUnits(CostingUnitBaseType.Actual_Volume));
            Assert.Same(UnitBaseHandle.None, UnitCost.BasedUnits(CostingUnitBaseType.Imperial));
        }

        [Fact]
        public void AnUpdatedInsulationKeepsItsNewCoverageInItsHandle()
        {
            UserDefinedInsulation insulation = new UserDefinedInsulation(Guid.NewGuid(), "R-13 batt", Guid.NewGuid());
            insulation.Coverage = 40f;
            UDMInsulationHandle handle = MaterialCache.UDMInsulation(insulation);
            insulation.Coverage = 32f;

            MaterialCache.UpdateUDMInsulation(insulation, handle);

            Assert.Equal(32f, handle.Coverage);
        }

        [Fact]
        public void AnUpdatedUserDefinedCategoryGivesItsNewValues()
        {
            var entity = new CategoryEntity(Guid.NewGuid(), "Blocking", "Old", "Note", true, false, false, ShapeEnum.Unknown, false, SqlBinary.Null);
            var model = new MaterialCategoryModel(entity, MaterialCategoryModel.CreateUserDefined(entity), null);

            model.Update(new CategoryEntity(entity.Id, "Bridging", "New", "Note 2", true, true, true, ShapeEnum.Unknown, false, SqlBinary.Null));

            Assert.Equal(new object[] { "Bridging", "New", "Note 2", true, true }, new object[] { model.Name, model.Description, model.Note, model.IsObsolete, model.IsStockLength });
        }

        [Fact]
        public void MemberDefaultsTakeTheirMaterialsFromTheMembersApplicationCategory()
        {
            Assert.Equal(ApplicationCategoryIds.Sheathing, MaterialDefaultsSchemeModel.GetApplicationCategoryID(EntityTypeMember.FILLER));
            Assert.Equal(ApplicationCategoryIds.MetalWeb, MaterialDefaultsSchemeModel.GetApplicationCategoryID(EntityTypeMember.MetalWeb));
            Assert.Equal(ApplicationCategoryIds.TrussBracing, MaterialDefaultsSchemeModel.GetApplicationCategoryID(EntityTypeMember.BRACINGLAT));
            Assert.Equal(ApplicationCategoryIds.TrussMembers, MaterialDefaultsSchemeModel.GetApplicationCategoryID(EntityTypeMember.TopChord));
        }
    }
}
