using System;
using System.Data.SqlClient;
using System.IO;
using LormeNix.Configuration;
using LormeNix.Infrastructure.BaseClasses;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.SecurityFramework.BC;
using LormeNix.Infrastructure.SecurityFramework.DAC;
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

        // A program of its own: the permission's id is read from the default database, whose
        // location (LormeNix.ini) and one-shot fail-over are process-wide.
        public sealed class PrivilegeProgram : MarshalByRefObject
        {
            public string[] Run(string ini)
            {
                ConfigLibrary.SetLormeNixINILoc(ini);
                // As the logon component's initializer (part 146) joins the security controllers.
                DACFactory.Instance.AddFactories(new SecurityDACFactory());
                BCFactory.Instance.AddFactories(new SecurityBCFactory());
                var result = new System.Collections.Generic.List<string>();
                foreach (var facilities in new[] { null, new[] { Guid.NewGuid(), Guid.NewGuid() } })
                {
                    try
                    {
                        SecurityHelper.GetCurrentUserPrivileges(MaterialPermission.MaterialCosting, facilities);
                    }
                    catch (ServiceException error)
                    {
                        result.Add(error.InnerException.GetType().Name + " < " + error.InnerException.InnerException.GetType().Name
                                   + " " + error.StackTrace.Contains("PermissionManagerBC.GetAllPermissionEntities"));
                    }
                }
                return result.ToArray();
            }
        }

        [Fact]
        public void PrivilegesAreAskedOfTheSecurityManagerThroughTheSecurityLogic()
        {
            // The security logic (part 231) loads the security manager by assembly name. No
            // registrar defines the materials permissions, so their ids are read from the server:
            // the check stops there, before any privilege is looked at.
            string ini = Path.Combine(Path.GetTempPath(), "lnxmat-" + Guid.NewGuid().ToString("N") + ".ini");
            File.WriteAllLines(ini, new[] { "[Configurations]", "Plant=Plant", "[Configuration]", "Current=Plant", "[Plant]", "DBDefault=" + Unreachable });
            // Not unloaded: after an unload Mono aborts on the generic factory code the domains shared.
            AppDomain domain = AppDomain.CreateDomain("privileges", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory });
            try
            {
                var program = (PrivilegeProgram)domain.CreateInstanceAndUnwrap(typeof(PrivilegeProgram).Assembly.FullName, typeof(PrivilegeProgram).FullName);
                Assert.Equal(new[] { "DatabaseNotFoundException < SqlException True", "DatabaseNotFoundException < SqlException True" }, program.Run(ini));
            }
            finally
            {
                File.Delete(ini);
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
