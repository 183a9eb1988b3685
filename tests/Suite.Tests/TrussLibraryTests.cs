using System;
using System.IO;
using System.Linq;
using System.Security;
using LormeNix.Configuration;
using LormeNix.Foundation.Utilities.Factory;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Libraries.BusinessManagers;
using Xunit;

namespace Suite.Tests
{
    // The truss library (parts 034 and 095, LormeNix.Libraries.BusinessLogic.dll).
    public sealed class TrussLibraryTests
    {
        [Fact]
        public void AStoredLabelSplitsIntoTheLabelAndItsId()
        {
            TrussLibraryManagerBC.GetLabelParts("T1δδabc", out string label, out string id);
            Assert.Equal("T1", label);
            Assert.Equal("abc", id);
        }

        [Fact]
        public void NoTrussIsAddedWithoutOne()
        {
            var error = Assert.Throws<ArgumentNullException>(() => TrussLibraryManagerBC.AddTrussToLibrary(null, Guid.NewGuid(), false, "Roof"));
            Assert.Equal("trussToAdd", error.ParamName);
        }

        [Fact]
        public void TheLicensingStandInRefusesTheTrussLibraries()
        {
            Assert.Equal("Not licensed for Truss Libraries", Assert.Throws<SecurityException>(() => LicenseHelper.CheckLicensing()).Message);
        }

        // A program of its own: the library reads the default database, whose failover state is
        // kept for the whole process.
        public sealed class LibraryProgram : MarshalByRefObject
        {
            public string[] GetAllTrusses(string ini)
            {
                ConfigLibrary.SetLormeNixINILoc(ini);
                // The library's initializer registers this factory; run whole, it stops earlier,
                // at the infrastructure's database version check.
                NonEntityBCCompositeFactory.Instance.AddFactories(new IFactory<IBusinessController>[] { new TrussLibraryNonEntityBCFactory() });
                try
                {
                    TrussLibraryManagerBC.GetAllTrusses(Guid.NewGuid()).ToList();
                    return new[] { "no error" };
                }
                catch (Exception error)
                {
                    string chain = error.GetType().Name;
                    for (Exception inner = error.InnerException; inner != null; inner = inner.InnerException)
                        chain += " < " + inner.GetType().Name;
                    string trace = error.ToString();
                    return new[] { chain, (trace.Contains("TrussLibraryFieldManagerBC.GetAllByContextType") && trace.Contains("LormeNixTransactionScope")).ToString() };
                }
            }
        }

        [Fact]
        public void AllTrussesOfABlockAreAskedOfTheServerFieldsFirst()
        {
            string ini = Path.Combine(Path.GetTempPath(), "lnxlib-" + Guid.NewGuid().ToString("N") + ".ini");
            File.WriteAllLines(ini, new[] { "[Configurations]", "Plant=Plant", "[Configuration]", "Current=Plant", "[Plant]", "DBDefault=Data Source=127.0.0.1,1;Initial Catalog=Main;Connect Timeout=3" });
            // Not unloaded: after an unload Mono aborts on the generic factory code the domains shared.
            AppDomain domain = AppDomain.CreateDomain("library", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory });
            try
            {
                var program = (LibraryProgram)domain.CreateInstanceAndUnwrap(typeof(LibraryProgram).Assembly.FullName, typeof(LibraryProgram).FullName);
                // The fields come first; the transaction they are read in opens the default
                // database, the first server call, which fails before the fields' procedure is sent.
                Assert.Equal(new[] { "ServiceException < DatabaseNotFoundException < SqlException", "True" }, program.GetAllTrusses(ini));
            }
            finally
            {
                File.Delete(ini);
            }
        }
    }
}
