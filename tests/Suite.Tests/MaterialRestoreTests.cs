using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using LormeNix.Configuration;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Settings;
using LormeNix.Utilities;
using Xunit;

namespace Suite.Tests
{
    // Part 110 (LormeNix.Materials.EngMaterialsAPI): the material restore of saved designs and the
    // locked facade over the materials API (part 079) that it asks. The viewer flag and the cache
    // are process-wide, and the facade's start-up is once per process, so each case runs in a
    // domain of its own; the server is a closed loopback port named by the ini file.
    public sealed class MaterialRestoreTests
    {
        public sealed class RestoreProgram : MarshalByRefObject
        {
            public string[] Viewer()
            {
                ApplicationSettings.IsViewerApplication = true;
                Guid id = Guid.NewGuid();
                IMaterial restored = MaterialDeserializeUtils.GetSerializedMaterial(null, id, null);
                IMaterial again = MaterialDeserializeUtils.GetSerializedMaterial(null, id, null);
                var given = new NullMaterial();
                // Two null materials share one fixed id.
                var first = new NullMaterial();
                MaterialDeserializeUtils.AddTemporaryUserDefinedMaterial(first);
                MaterialDeserializeUtils.AddTemporaryUserDefinedMaterial(new NullMaterial());
                var cache = (Dictionary<Guid, IMaterial>)typeof(MaterialDeserializeUtils).GetField("_userDefinedMaterials", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                return new[] { restored.GetType().Name, ReferenceEquals(restored, again).ToString(),
                    ReferenceEquals(given, MaterialDeserializeUtils.GetSerializedMaterial(given, id, null)).ToString(),
                    cache.Count.ToString(), ReferenceEquals(first, cache[first.Id]).ToString() };
            }

            public string[] OffViewer(string ini)
            {
                ConfigLibrary.SetLormeNixINILoc(ini);
                ApplicationSettings.IsViewerApplication = false;
                try
                {
                    return new[] { MaterialDeserializeUtils.GetSerializedMaterial(null, Guid.NewGuid(), null).GetType().Name };
                }
                catch (TypeInitializationException error)
                {
                    string chain = error.TypeName;
                    for (Exception inner = error.InnerException; inner != null; inner = inner.InnerException)
                        chain += " < " + (inner is TypeInitializationException init ? init.TypeName : inner.GetType().Name);
                    return new[] { chain, error.ToString().Contains("DBVersionChecker.TestDbConnection").ToString() };
                }
            }
        }

        private static RestoreProgram InDomain(string name)
        {
            // Not unloaded: after an unload Mono aborts on the generic factory code the domains shared.
            AppDomain domain = AppDomain.CreateDomain(name, null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory });
            return (RestoreProgram)domain.CreateInstanceAndUnwrap(typeof(RestoreProgram).Assembly.FullName, typeof(RestoreProgram).FullName);
        }

        // Jobs ---------------------------------------------------------------------------------

        [Fact]
        public void TheViewerRestoresANewNullMaterialKeepsAGivenOneAndTheFirstTemporaryMaterial()
        {
            Assert.Equal(new[] { "NullMaterial", "False", "True", "1", "True" }, InDomain("restore-viewer").Viewer());
        }

        [Fact]
        public void OffTheViewerTheRestoreStopsAtTheMaterialsApiStartUpsDatabaseCheck()
        {
            string ini = Path.Combine(Path.GetTempPath(), "lnxrestore-" + Guid.NewGuid().ToString("N") + ".ini");
            File.WriteAllLines(ini, new[] { "[Configurations]", "Plant=Plant", "[Configuration]", "Current=Plant", "[Plant]", "DBDefault=Data Source=127.0.0.1,1;Initial Catalog=Main;Connect Timeout=3" });
            try
            {
                // The facade's first call builds its instance, which asks the materials API for the
                // root organization; that API's start-up tests the connection before anything else.
                Assert.Equal(new[] { "LormeNix.Materials.EngMaterialsAPI.EngMaterialApi < LormeNix.MaterialManagement.MaterialsAPI.MaterialApi < DatabaseVersionIncompatibleException < ServiceException < DatabaseNotFoundException < SqlException", "True" },
                    InDomain("restore-server").OffViewer(ini));
            }
            finally
            {
                File.Delete(ini);
            }
        }
    }
}
