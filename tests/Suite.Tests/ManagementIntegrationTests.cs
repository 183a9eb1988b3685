using System;
using System.Linq;
using LormeNix.Management.Integration.CompanyImport;
using LormeNix.Management.ProductionIntegration;
using LormeNix.Management.ProductionIntegration.DTO;
using LormeNix.ManagementApp.Interfaces.CompanyImport;
using LormeNix.MessengerService.Client;
using LormeNix.MessengerService.DataTransferObjects;
using Xunit;

namespace Suite.Tests
{
    // Parts 153 (LormeNix.Management.Integration: the company import API) and 031 (the production
    // integration's messenger handlers), with the licensing stand-in refusing.
    public sealed class ManagementIntegrationTests
    {
        [Fact]
        public void CompanyImportData_TakesItsIdAndNameWithinTheFieldLimits()
        {
            var api = new ManagementCompanyImportAPI();

            ICompanyImportData company = api.CreateCompanyImportDataObject("C1", "Acme");
            Assert.Equal("C1", company.CompanyID);
            Assert.Equal("Acme", company.CompanyName);

            string tooLong = new string('C', api.GetCompanyImportFieldSizeLimits().CompanyCompanyIDMaxLength + 1);
            Assert.Equal("companyID", Assert.Throws<ArgumentOutOfRangeException>(() => api.CreateCompanyImportDataObject(tooLong, "Acme")).ParamName);
            Assert.Equal("companyName", Assert.Throws<ArgumentNullException>(() => api.CreateCompanyImportDataObject("C1", null)).ParamName);
        }

        [Fact]
        public void ProductionJobsQuery_WithNoReferenceAndNoSearchIsEmpty_AndOtherMessagesAreRefused()
        {
            var handler = new RetrieveAvailableProductionJobsHandler();

            var result = Assert.IsType<JobDataResult>(handler.Process(new AvailableProductionJobsQuery { JobReference = " " }));
            Assert.Null(result.JobData);
            Assert.Null(result.JobDataTable);

            var error = Assert.Throws<ClientException>(() => handler.Process(new OtherMessage()));
            Assert.Equal("Message must be of type 'AvailableProductionJobsQuery'.", error.Message);
        }

        private sealed class OtherMessage : Message
        {
        }
    }
}
