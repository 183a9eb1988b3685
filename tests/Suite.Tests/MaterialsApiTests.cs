using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using LormeNix.Configuration;
using LormeNix.Materials.API;
using Xunit;

namespace Suite.Tests
{
    // Part 159 (LormeNix.Materials.API): the materials API over the data handle of part 162. Its
    // start-up (the static constructor's SystemInitializer, then the data handle) is once per
    // process, so it runs in a domain of its own, pointed by the ini file at a closed loopback port.
    public sealed class MaterialsApiTests
    {
        public sealed class MaterialsProgram : MarshalByRefObject
        {
            private static string Chain(Exception error)
            {
                string chain = error.GetType().Name;
                for (Exception inner = error.InnerException; inner != null; inner = inner.InnerException)
                    chain += " < " + inner.GetType().Name;
                return chain;
            }

            public string[] Run(string ini)
            {
                ConfigLibrary.SetLormeNixINILoc(ini);
                var result = new List<string>();
                try
                {
                    MaterialApi.Initialize();
                    result.Add("started");
                }
                catch (TypeInitializationException error)
                {
                    result.Add(Chain(error));
                    result.Add(error.ToString().Contains("DBVersionChecker.TestDbConnection").ToString());
                    result.Add((error.GetBaseException() is SqlException).ToString());
                }
                // The rounding is handed out only by the instance the start-up builds, so with no
                // server MaterialApi.RoundingWastage stops at the same check (the API's type stays
                // uninitialized) and CalculateWastageLength is not reached.
                try
                {
                    var rounding = MaterialApi.RoundingWastage;
                    result.Add("rounding");
                }
                catch (TypeInitializationException error)
                {
                    result.Add(Chain(error));
                }
                return result.ToArray();
            }
        }

        // Jobs ---------------------------------------------------------------------------------

        [Fact]
        public void TheRoundingIsReachedThroughTheStartUpWhichStopsAtTheDatabaseCheck()
        {
            string ini = Path.Combine(Path.GetTempPath(), "lnxmaterials-" + Guid.NewGuid().ToString("N") + ".ini");
            File.WriteAllLines(ini, new[] { "[Configurations]", "Plant=Plant", "[Configuration]", "Current=Plant", "[Plant]", "DBDefault=Data Source=127.0.0.1,1;Initial Catalog=Main;Connect Timeout=3" });
            try
            {
                // Not unloaded: after an unload Mono aborts on the generic factory code the domains shared.
                AppDomain domain = AppDomain.CreateDomain("materials-api", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory });
                var program = (MaterialsProgram)domain.CreateInstanceAndUnwrap(typeof(MaterialsProgram).Assembly.FullName, typeof(MaterialsProgram).FullName);
                const string check = "DatabaseVersionIncompatibleException < ServiceException < DatabaseNotFoundException < SqlException";
                // The static constructor's SystemInitializer tests the connection first (the
                // infrastructure's DBVersionChecker.TestDbConnection), before SysInfoManagerBC.GetSysInfo.
                Assert.Equal(new[] { "TypeInitializationException < " + check, "True", "True", "TypeInitializationException < " + check }, program.Run(ini));
            }
            finally
            {
                File.Delete(ini);
            }
        }
    }
}
