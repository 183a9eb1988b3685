using System;
using System.Data.SqlClient;
using System.IO;
using LormeNix.Infrastructure.Entity;
using LormeNix.MaterialManagement.BusinessInterfaces.RoundingWastage;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelProvider;
using LormeNix.Materials.Security;
using Xunit;

namespace Suite.Tests
{
    // Parts 063 (LormeNix.Materials.Security) and 163 (LormeNix.Materials.ModelProvider). The
    // licensing stand-in refuses every check. No SQL Server here: the providers' reads stop where
    // Connection.CreateSqlConn opens a connection to a closed loopback port.
    public sealed class MaterialsProviderSecurityTests
    {
        private const string Unreachable = "Data Source=127.0.0.1,1;Initial Catalog=Materials;Connect Timeout=3";

        // Licence and privilege checks (063) ---------------------------------------------------

        [Fact]
        public void MaterialsUseIsRefusedWhenNoModuleIsLicensed()
        {
            var error = Assert.Throws<LicenseFailedException>(() => new LicenseHelper().CheckLicensing());
            Assert.Equal("Not licensed for materials usage", error.Message);
        }

        [Fact]
        public void ManufacturerFeaturesFollowTheCodeInTheId()
        {
            var helper = new LicenseHelper(null);
            // A random (version 4) id's third group starts with "4": no manufacturer code, every
            // feature.
            Assert.Equal(LicensedFeatures.All, helper.GetManufacturerFeatures(Guid.NewGuid()));
            // "102A" carries code 42: its modules 10420 and 10421 are refused, so no feature.
            Assert.Equal(LicensedFeatures.None, helper.GetManufacturerFeatures(new Guid("8d3c4f10-77aa-102A-9c1e-5b6a7d8e9f00")));
            // A legacy id maps to its fixed code (0), whose modules are refused as well.
            Assert.Equal(LicensedFeatures.None, helper.GetManufacturerFeatures(new Guid("A39FDE95-6E5C-48C2-9C72-7C92BAF226AA")));
        }

        [Fact]
        public void PrivilegesAreAskedOfTheSecurityManagerThroughTheSecurityLogic()
        {
            // The security logic (part 231) loads the security manager by assembly name, which no
            // part in the build holds yet, so the check stops there, before the server.
            foreach (var facilities in new[] { null, new[] { Guid.NewGuid(), Guid.NewGuid() } })
            {
                var error = Assert.Throws<FileNotFoundException>(() =>
                    SecurityHelper.GetCurrentUserPrivileges(MaterialPermission.MaterialCosting, facilities));
                Assert.Contains("LormeNix.Infrastructure.SecurityFramework.ManagerBC", error.Message);
            }
        }

        // Material providers (163) -------------------------------------------------------------

        [Fact]
        public void ManufacturersAreReadFromTheServerAndAProviderNeedsAContext()
        {
            IDataProvider provider = Factory.GetProvider(Unreachable, 30, DataContextBuilder.Create(Unreachable));
            var error = Assert.Throws<SqlException>(() => provider.GetManufacturers());
            Assert.Contains("Connection.CreateSqlConn", error.StackTrace);
            Assert.Contains("SqlManufacturer.SelectAll", error.StackTrace);

            var missing = Assert.Throws<ArgumentNullException>(() => Factory.GetProvider(Unreachable, 30, null));
            Assert.Equal("dataContext", missing.ParamName);
        }

        [Fact]
        public void AnUnchangedRecordIsNotWrittenAgain()
        {
            var connection = new Connection(Unreachable, 30);
            Guid id = Guid.NewGuid(), application = Guid.NewGuid(), subGroup = Guid.NewGuid(), category = Guid.NewGuid();
            LengthConsumptionRule Rule(float maxLength) => new LengthConsumptionRule(id, application, WastageTypeEnum.Percent, 5f,
                false, subGroup, 3, category, maxLength, StockTypeEnum.RoundUpStock, 12f, CostTypeEnum.UseForCosting);
            var rule = new LengthConsumptionRuleProvider(connection, Rule(240f));

            // No transaction is needed: the equal rule returns the same provider, without a server
            // call.
            Assert.Same(rule, rule.Update(null, Rule(240f)));
            // A changed rule is written in the transaction given.
            Assert.Throws<NullReferenceException>(() => rule.Update(null, Rule(288f)));

            var key = new MaterialKey(category, id);
            UDMSheet Sheet(string grade) => new UDMSheet(key, "OSB", "", new ApplicationGroup(category, new[] { application }),
                false, grade, 96f, 0, 0.4375f, 1.2f, 48f);
            var sheet = new UDMSheetProvider(connection, Sheet("A"));
            Assert.Same(sheet, sheet.Update(null, Sheet("A")));
            Assert.Throws<NullReferenceException>(() => sheet.Update(null, Sheet("B")));
        }
    }
}
