using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using Xunit;

namespace Suite.Tests
{
    // Issue 76: the administration entities (part 136) and their data access (part 083).
    public sealed class AdministrationDataTests
    {
        // Message ids ----------------------------------------------------------------------------

        [Fact]
        public void MessageIdsMapBetweenTheExchangeAndGraphForms()
        {
            Assert.Equal("AB_c-d", ExchangeWebServiceSettings.ToGraphMessageId("AB+c/d"));
            Assert.Equal("AB+c/d", ExchangeWebServiceSettings.ToExchangeMessageId("AB_c-d"));
            Assert.Null(ExchangeWebServiceSettings.ToGraphMessageId(null));
            Assert.Null(ExchangeWebServiceSettings.ToExchangeMessageId(null));
        }

        [Fact]
        public void AnExchangeServerThatCannotBeReachedFailsTheConnectionTest()
        {
            var settings = new ExchangeWebServiceSettings
            {
                ExchangeVersion = EmailServerType.Exchange2013,
                ServiceUrl = "https://127.0.0.1:1/EWS/Exchange.asmx",
                EmailAddress = "user@example.com",
            };
            var (canConnect, errorMessage) = settings.TestConnection().GetAwaiter().GetResult();
            Assert.False(canConnect);
            Assert.Contains("FindFolders", errorMessage);
        }
    }
}
