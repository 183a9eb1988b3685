using System;
using System.IO;
using System.Windows.Forms;
using LormeNix.Configuration;
using LormeNix.Foundation.Utilities.Factory;
using LormeNix.Infrastructure.BC;
using LormeNix.Libraries.BusinessManagers;
using LormeNix.Libraries.UI;
using Xunit;

namespace Suite.Tests
{
    // The truss library screens (part 032, LormeNix.Libraries.UI.dll), run under Xvfb.
    public sealed class TrussLibraryScreenTests
    {
        // A program of its own, as in TrussLibraryTests: the default database's state is kept for the whole process.
        public sealed class ScreenProgram : MarshalByRefObject
        {
            public string[] Open(string ini)
            {
                ConfigLibrary.SetLormeNixINILoc(ini);
                NonEntityBCCompositeFactory.Instance.AddFactories(new IFactory<IBusinessController>[] { new TrussLibraryNonEntityBCFactory() });
                using (var form = new LibrariesForm())
                {
                    try
                    {
                        form.Show();
                        return new[] { "shown" };
                    }
                    catch (Exception error)
                    {
                        string chain = error.GetType().Name;
                        for (Exception inner = error.InnerException; inner != null; inner = inner.InnerException)
                            chain += " < " + inner.GetType().Name;
                        return new[] { chain, error.ToString() };
                    }
                }
            }
        }

        // Work in progress: under Mono the control's constructor stops first at WPF's SolidColorBrush,
        // which stubs/PresentationCore does not hold yet.
        [Fact(Skip = "stubs/PresentationCore lacks SolidColorBrush and Color")]
        public void OpeningTheLibraryScreenStopsAtTheFirstServerCall()
        {
            string ini = Path.Combine(Path.GetTempPath(), "lnxlibui-" + Guid.NewGuid().ToString("N") + ".ini");
            File.WriteAllLines(ini, new[] { "[Configurations]", "Plant=Plant", "[Configuration]", "Current=Plant", "[Plant]", "DBDefault=Data Source=127.0.0.1,1;Initial Catalog=Main;Connect Timeout=3" });
            AppDomain domain = AppDomain.CreateDomain("library screen", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory });
            try
            {
                var program = (ScreenProgram)domain.CreateInstanceAndUnwrap(typeof(ScreenProgram).Assembly.FullName, typeof(ScreenProgram).FullName);
                // The screen's view model asks the library for its trusses as the control loads; the
                // default database it opens first is the first server call, and nothing answers.
                string[] result = program.Open(ini);
                Assert.EndsWith("SqlException", result[0]);
                Assert.Contains("TrussLibraryViewModel..ctor", result[1]);
            }
            finally
            {
                File.Delete(ini);
            }
        }
    }
}
