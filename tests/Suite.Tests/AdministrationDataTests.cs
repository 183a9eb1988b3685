using System;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using System.Data.SqlTypes;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using Xunit;

namespace Suite.Tests
{
    // The administration entities (part 136) and their data access (part 083).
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

        // Triggers and company profiles ------------------------------------------------------------

        [Fact]
        public void AStoredNotifyUsersActionKeepsItsCustomerEmailFlagAndItsCopyKeepsItsConditions()
        {
            var action = new NotifyUsersAction(7, null, "Status = 1", BusinessObjectType.Structure, null, "Foreman", true);
            Assert.True(action.SendCustomerEmail);

            var copy = (NotifyUsersAction)action.Copy();
            Assert.Equal(BusinessObjectType.Structure, copy.ConditionsLevel);
            Assert.Equal("Status = 1", copy.Conditions);
            Assert.True(copy.SendCustomerEmail);
        }

        [Fact]
        public void ACopiedTriggerFiresWhenItsSourceDoes()
        {
            var trigger = new TriggerConfiguration(5, Guid.NewGuid(), "Recost on set", ActionType.Recost, null, SqlBinary.Null,
                                                   ExecuteTriggers.ExecuteOnSet | ExecuteTriggers.ExecuteOnChange)
            {
                ActionConfiguration = new RecostAction()
            };

            var copy = new TriggerConfiguration(trigger);
            Assert.Equal(ExecuteTriggers.ExecuteOnSet | ExecuteTriggers.ExecuteOnChange, copy.ExecuteTriggers);
            Assert.IsType<RecostAction>(copy.ActionConfiguration);

            // A trigger still being built has no action yet, and copies without one.
            Assert.Null(new TriggerConfiguration(new TriggerConfiguration()).ActionConfiguration);
        }

        [Fact]
        public void AddingTheDefaultNoteGivesTheNoteAdded()
        {
            var profile = new CompanyProfile(Guid.NewGuid());

            CompanyProfileNote note = profile.AddDefaultNote();
            Assert.NotNull(note);
            Assert.Same(note, profile.GetDefaultNote());
            Assert.Same(note, profile.AddDefaultNote());
        }

        // Labour cost calculations ---------------------------------------------------------------

        [Fact]
        public void ANewComponentOrDistributionIdDropsTheLoadedEntityAndIsKept()
        {
            var calculation = new LaborCostCalculation
            {
                ComponentData = new ComponentDetailMapping(),
                Distribution = new ComponentDetailMapping(),
            };
            var componentId = Guid.NewGuid();
            var distributionId = Guid.NewGuid();

            calculation.ComponentDataId = componentId;
            calculation.DistributionId = distributionId;

            Assert.Equal(componentId, calculation.ComponentDataId);
            Assert.Null(calculation.ComponentData);
            Assert.Equal(distributionId, calculation.DistributionId);
            Assert.Null(calculation.Distribution);
        }
    }
}
