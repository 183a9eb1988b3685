using System;
using Daldaren.ServiceInterfaces;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// The portal add-in (part 285), loaded by name as the program (part 020) loads it.
    /// </summary>
    public sealed class PortalIntegrationTests
    {
        private static IPortalIntegrationAddIn Load()
        {
            Type type = Type.GetType("LormeNix.Portal.PortalIntegration,LormeNix.Portal.WebIntegration", false);
            Assert.NotNull(type);
            return Assert.IsAssignableFrom<IPortalIntegrationAddIn>(Activator.CreateInstance(type));
        }

        // A log-on that does not get through gives false, and the add-in stays logged out (here the
        // client finds no endpoint configuration, as the program's own has none to give).
        [Fact]
        public void LoginToAPortalThatDoesNotAnswerFailsAndStaysLoggedOut()
        {
            var portal = Load();
            Assert.False(portal.Login("http://127.0.0.1:1/", "user", "secret"));
            Assert.False(portal.HasLoggedIn);
            Assert.Equal(string.Empty, portal.CurrentPortalURL);
        }

        // A save that does not reach a portal reports false, so the caller is not told the job was
        // saved.
        [Fact]
        public void SaveToAPortalThatDoesNotAnswerReportsFalse()
        {
            var portal = Load();
            Assert.False(portal.Login("http://127.0.0.1:1/", "user", "secret"));
            Assert.False(portal.SaveDocumentData(1, "House.job", "first", new byte[] { 1, 2, 3 }));
        }
    }
}
