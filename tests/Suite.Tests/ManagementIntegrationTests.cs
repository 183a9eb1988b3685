using System;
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

        private sealed class OtherMessage : Message
        {
        }
    }
}
