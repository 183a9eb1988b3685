using System;
using System.Data.SqlClient;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessEntities.ProductServices;
using LormeNix.Administration.DataAccess;
using LormeNix.Administration.DataAccess.ProductServices;
using LormeNix.Administration.DataAccess.UserManagement;
using LormeNix.Foundation.Core.Exceptions.DatabaseExceptions;
using LormeNix.Foundation.Utilities.Factory;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using Xunit;

namespace Suite.Tests
{
    // The administration DACs (part 083). No SQL Server here: a database job runs up to
    // DatabaseFactoryWrapper.CreateDatabase, whose connection to a closed loopback port fails.
    public sealed class AdministrationDataAccessTests
    {
        private const string Unreachable = "Data Source=127.0.0.1,1;Initial Catalog=Management;Connect Timeout=3";

        // As the administration initializer joins its DACs.
        static AdministrationDataAccessTests()
        {
            DACFactory.Instance.AddFactories(new IFactory<IDataAccessController>[] { new AdministrationDACFactory() });
        }

        [Fact]
        public void AFacilityServiceSaveStopsWhereItsDatabaseIsOpened()
        {
            var dac = Assert.IsType<FacilityServiceDAC>(DACFactory.Instance.Create(nameof(FacilityService)));
            dac.DataContext = DataContextBuilder.Create(Unreachable);
            var facilityId = Guid.NewGuid();
            var service = new FacilityService(facilityId, Guid.NewGuid()) { IsAutoAdd = true, UnitCostFormulaId = Guid.NewGuid() };
            var timeStamp = service.TimeStamp;

            // Insert opens the database before it builds the command, its parameters and the
            // auto-add table; the open is the first server call.
            var error = Assert.Throws<DatabaseNotFoundException>(() => dac.Insert(service, typeof(Facility), facilityId));
            Assert.IsAssignableFrom<SqlException>(error.InnerException);
            Assert.Equal(timeStamp, service.TimeStamp);
        }

        [Fact]
        public void TheContactsAllItemsStatementIsBuiltWithAndWithoutItsCompanyFilter()
        {
            var dac = new ContactDAC();
            Assert.DoesNotContain("WHERE", dac.GetAllItemsStatement(null));
            Assert.EndsWith(" WHERE c.CompanyProfilesID = @ParentId", dac.GetAllItemsStatement(typeof(CompanyProfile)));
        }
    }
}
