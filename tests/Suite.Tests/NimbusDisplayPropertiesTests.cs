using LormeNix.Integration.Nimbus.DisplayProperties;
using Xunit;

namespace Suite.Tests
{
    // The model cloud's program settings page (part 267).
    public class NimbusDisplayPropertiesTests
    {
        [Fact]
        public void The_settings_page_edits_its_own_copy_and_is_hidden_without_a_licence()
        {
            var stored = new NimbusIntegrationProperties { ServerUrl = "https://a.example", Username = "ann" };
            var page = new DisplayNimbusIntegrationProperties(stored);

            page.DisplayServerUrl = new LormeNix.DisplayProperties.DisplayString("https://b.example");

            Assert.Equal("https://a.example", stored.ServerUrl);
            var edited = (NimbusIntegrationProperties)page.GetBaseProperties();
            Assert.Equal("https://b.example", edited.ServerUrl);
            Assert.Equal("ann", edited.Username);
            Assert.Equal("Integration Settings", page.DisplayPropertyName);
            // The licensing stand-in refuses, so the page stays out of the preferences.
            Assert.False(page.Browsable);
        }
    }
}
