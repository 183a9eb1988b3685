using System;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.UserDefinedFields;
using LormeNix.Management.Integration.JobCreation.DataVerificationServices;
using LormeNix.Management.ProductionIntegration;
using LormeNix.Management.ProductionIntegration.DTO;
using LormeNix.MessengerService.Client;
using LormeNix.MessengerService.DataTransferObjects;
using Xunit;

namespace Suite.Tests
{
    // Part 031 (the production integration's messenger handlers), with the licensing stand-in
    // refusing. Part 153's APIs start with the suite's initializers, which stop at the database
    // check (ScheduleEventTests runs one through ScheduleEvent.exe).
    public sealed class ManagementIntegrationTests
    {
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

        // Part 153's job creation checks each custom-field value before it is stored.
        [Fact]
        public void ACustomFieldValueIsCheckedByItsIsoDateInAnyCulture_AndABlankRangeIsUnset()
        {
            var helper = new UserDefinedValueVerificationHelper();
            var date = new UserDefinedField { DataType = DataType.Date };
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("th-TH");
            try
            {
                Assert.True(helper.VerifyUserDefinedValue(date, "2024-03-05"));
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }

            var number = new UserDefinedField { DataType = DataType.Decimal, MinRange = "", MaxRange = "" };
            Assert.True(helper.VerifyUserDefinedValue(number, ""));
            number.MinRange = "1";
            Assert.False(helper.VerifyUserDefinedValue(number, ""));
        }

        private sealed class OtherMessage : Message
        {
        }
    }
}
