using System;
using System.Linq;
using LormeNix.Common.SecurityLogic;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ProductInfo;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.Infrastructure.SecurityFramework.SecurityLogic;
using Xunit;

namespace Suite.Tests
{
    // Part 231 (LormeNix): permission enums, registrars and the security logic API. The API loads
    // its security checks from LormeNix.Infrastructure.SecurityFramework.ManagerBC, which answers
    // for the user logged on through the logon component (part 146).
    public sealed class SecurityLogicTests
    {
        [Fact]
        public void TheInfrastructureRegistrarKeysItsPermissionsByEnumName()
        {
            var registrar = new InfrastructureSecurityRegistrar();
            var permissions = registrar.CreatePermissions().ToDictionary(p => p.PermissionResourceKey);

            Assert.Equal(new[] { "InfrastructurePermission_SystemPermission", "InfrastructurePermission_DataTransfer", "InfrastructurePermission_UpdateNotification" }, permissions.Keys);
            var system = permissions["InfrastructurePermission_SystemPermission"];
            Assert.Equal(InfrastructureSecurityRegistrar.SystemPermissionId, system.PermissionID);
            Assert.Equal("InfrastructureFunctionalArea_MaintenanceMode", system.FunctionalAreaResourceKey);
            Assert.Equal(Privilege.Read | Privilege.Update | Privilege.Execute | Privilege.Delete, system.ValidPrivileges);
            Assert.False(system.ValidPrivileges.HasFlag(Privilege.Create));
            var transfer = permissions["InfrastructurePermission_DataTransfer"];
            Assert.Equal(InfrastructureSecurityRegistrar.DataTransferPermissionId, transfer.PermissionID);
            Assert.Equal("InfrastructureFunctionalArea_DataMover", transfer.FunctionalAreaResourceKey);
            Assert.Equal(Privilege.Execute, transfer.ValidPrivileges);

            // Every member of the enums it handles has its permission.
            var handled = registrar.HandledPermissionEnums.SelectMany(t => Enum.GetValues(t).Cast<Enum>()).Select(SecurityLogicAPI.GetResourceKey);
            Assert.Equal(permissions.Keys.OrderBy(k => k), handled.OrderBy(k => k));
            Assert.All(permissions.Values, p => Assert.False(string.IsNullOrEmpty(p.Description)));
        }

        [Fact]
        public void AnEntityWithoutAManagerMayBeRead()
        {
            Assert.True(SecurityLogicAPI.CanRead(new CopyCutData()));
        }

        [Fact]
        public void UpdateChecksNeedAnUpdateUrlBeforeTheSecurityChecks()
        {
            var product = (LormeNixProductInformation)LormeNixProductInformation.Instance;
            Assert.Equal(string.Empty, product.UpdateURL);
            Assert.False(SecurityLogicAPI.CanCheckForUpdates());
            try
            {
                // The registrar knows both permissions; no user is logged on, so neither grants
                // Execute.
                product.UpdateURL = "http://127.0.0.1:1/";
                Assert.False(SecurityLogicAPI.CanCheckForUpdates());
            }
            finally
            {
                product.UpdateURL = string.Empty;
            }
        }
    }
}
