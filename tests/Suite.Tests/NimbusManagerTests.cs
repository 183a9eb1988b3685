using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Reflection;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// Part 047 (LormeNix.Integration.Nimbus.Manager.dll): the cloud manager, found in its
    /// assembly as the program finds entity managers and started on a job. The licence stand-in
    /// refuses the cloud integration.
    /// </summary>
    public class NimbusManagerTests
    {
        [Fact]
        public void TheUnlicensedCloudManagerOffersNoCommandsAndLetsTheJobClose()
        {
            Type type = ReflectionHelper.GetAllLikeNamedComponents("LormeNix.Integration.Nimbus.Manager.dll")
                .DiscoverAll(typeof(EntityManagerBase)).Single();
            IJobPortalEx portal = EngineeringProcessTests.Fake<IJobPortalEx>.Of(new Dictionary<string, object> { ["AddEntityChangedHandler"] = null });
            var manager = (EntityManagerBase)Activator.CreateInstance(type, portal);

            manager.AddCommands();

            Assert.Equal("LormeNix.Integration.Nimbus.Manager.NimbusManager", type.FullName);
            Assert.Empty(manager.AllValidCommands);
            Assert.False(manager.HasActiveCommand());
            Assert.True(manager.JobAllowedToClose());
            Assert.True(manager.OnCurrentViewChange(new ViewChangedEventArgs(new ViewDetails(), new ViewDetails())));
        }
    }
}
