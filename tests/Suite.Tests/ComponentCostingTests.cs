using System;
using System.IO;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using LormeNix.ComponentCosting.Interfaces;
using LormeNix.Configuration;
using LormeNix.Integration.FramingModel;
using LormeNix.TrussBase;
using Xunit;

namespace Suite.Tests
{
    // Part 139 (LormeNix.ComponentCosting): truss and wall costing over the materials API (part 159),
    // whose start-up is once per process; so it runs in a domain of its own, pointed by the ini file
    // at a closed loopback port.
    public sealed class ComponentCostingTests
    {
        // The truss is handed in by the host's model; the costing reads nothing of it before the
        // cost category, so every member answers its default.
        sealed class Truss : RealProxy
        {
            public Truss() : base(typeof(ITruss)) { }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                Type type = ((System.Reflection.MethodInfo)call.MethodBase).ReturnType;
                object value = type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null;
                return new ReturnMessage(value, null, 0, call.LogicalCallContext, call);
            }
        }

        public sealed class CostingProgram : MarshalByRefObject
        {
            public string[] Run(string ini)
            {
                ConfigLibrary.SetLormeNixINILoc(ini);
                // The suite finds the costing as a plug-in in its program folder.
                IComponentMaterialCostingAPI costing = ComponentMaterialCostingAPIFactory.CreateComponentMaterialCostingAPI();
                var result = new[] { costing.GetType().FullName,
                    costing.GetMaterialCost((ITruss)null, Guid.NewGuid(), DateTime.Now).ToString(),
                    costing.GetMaterialCost((IWoodWall)null, Guid.NewGuid(), DateTime.Now).ToString(), "" };
                try
                {
                    result[3] = costing.GetMaterialCost((ITruss)new Truss().GetTransparentProxy(), Guid.NewGuid(), DateTime.Now, Guid.NewGuid()).ToString();
                }
                catch (TypeInitializationException error)
                {
                    result[3] = error.TypeName + " < " + error.GetBaseException().GetType().Name;
                }
                return result;
            }
        }

        [Fact]
        public void ATrussIsCostedUpToTheMaterialsStartUpWhichStopsAtTheDatabase()
        {
            string ini = Path.Combine(Path.GetTempPath(), "lnxcosting-" + Guid.NewGuid().ToString("N") + ".ini");
            File.WriteAllLines(ini, new[] { "[Configurations]", "Plant=Plant", "[Configuration]", "Current=Plant", "[Plant]", "DBDefault=Data Source=127.0.0.1,1;Initial Catalog=Main;Connect Timeout=3" });
            try
            {
                // Not unloaded: after an unload Mono aborts on the generic factory code the domains shared.
                AppDomain domain = AppDomain.CreateDomain("component-costing", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory });
                var program = (CostingProgram)domain.CreateInstanceAndUnwrap(typeof(CostingProgram).Assembly.FullName, typeof(CostingProgram).FullName);
                // No truss or wall costs nothing; a truss first asks MaterialApi.Instance for the
                // cost category, and the API's start-up stops at the server.
                Assert.Equal(new[] { "LormeNix.ComponentCosting.Implementation.ComponentMaterialCostingAPI", "0", "0",
                    "LormeNix.Materials.API.MaterialApi < SqlException" }, program.Run(ini));
            }
            finally
            {
                File.Delete(ini);
            }
        }
    }
}
