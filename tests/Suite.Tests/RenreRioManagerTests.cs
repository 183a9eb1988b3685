using System.IO;
using System.Linq;
using Daldaren.Interfaces;
using Daldaren.ServiceManager;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// Part 323's RenreRioManager: the mirrors (output plug-ins) that part 020's Output
    /// menu lists, found in the plug-in assemblies of the suite's folder.
    /// </summary>
    public class RenreRioManagerTests
    {
        [Fact]
        public void MirrorListFindsThePlugInMirrorsInTheProgramFolder()
        {
            string bin = Path.GetDirectoryName(typeof(RenreRioManagerTests).Assembly.Location);
            var manager = new RenreRioManager(bin);

            IRenreRio shopNet = manager.MirrorList.Single(mirror => mirror.GetType().FullName == "LormeNix.PlugIn.ShopNetEhxGenerator.ShopNetGenerator");
            Assert.Equal("LormeNix.PlugIn.ShopNetEhxGenerator", shopNet.GetType().Assembly.GetName().Name);
            var bvx = (IRenreRioEx)manager.MirrorList.Single(mirror => mirror.GetType().FullName == "LormeNix.PlugIn.BVXExporter.BvxExporter");

            // The BVX entry answers the Output menu's button and is placed in it; the material export
            // base it derives from is abstract and not listed.
            Assert.NotEqual(RenreRioType.None, bvx.SupportedTriggerTypes & RenreRioType.ActiveButtonCommand);
            Assert.Equal(RenreRioPlacement.DynamicMenu, bvx.GetLocation);
            Assert.DoesNotContain(manager.MirrorList, mirror => mirror.GetType().IsAbstract);
            Assert.All(manager.MirrorList, mirror => Assert.True(RenreRioManager.IsMirrorAssembly(mirror.GetType().Assembly.Location)));
        }
    }
}
