using System;
using System.IO;
using System.Windows.Forms;
using LormeNix.Configuration;
using LormeNix.Common.BusinessLogic;
using LormeNix.Common.ConfigurationBlockComponent;
using LormeNix.Common.DataAccess;
using LormeNix.Foundation.Utilities.Factory;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Libraries.BusinessLogic;
using LormeNix.Libraries.BusinessManagers;
using LormeNix.Libraries.DataAccess;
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
                // The controllers the screen asks for (the organizations' and the truss library's), as
                // the libraries' and common components register them; the screen loads its grid as it is shown.
                DACFactory.Instance.AddFactories(new IFactory<IDataAccessController>[] { new LibrariesDACFactory(), new CommonDACFactory() });
                BCFactory.Instance.AddFactories(new IFactory<IBusinessController>[] { new LibrariesBCFactory(), new CommonBCFactory() });
                ManagerBCFactory.Instance.AddFactories(new IFactory<IBusinessController>[] { new ConfigurationBlocksManagerBCFactory() });
                NonEntityBCCompositeFactory.Instance.AddFactories(new IFactory<IBusinessController>[] { new TrussLibraryNonEntityBCFactory() });
                Exception error = null;
                Application.ThreadException += (sender, e) => error = e.Exception;
                using (var form = new LibrariesForm())
                {
                    form.Show();
                }
                if (error == null)
                    return new[] { "shown" };
                string chain = error.GetType().Name;
                for (Exception inner = error.InnerException; inner != null; inner = inner.InnerException)
                    chain += " < " + inner.GetType().Name;
                return new[] { chain, error.ToString() };
            }
        }

        [Fact]
        public void OpeningTheLibraryScreenStopsAtTheFirstServerCall()
        {
            string ini = Path.Combine(Path.GetTempPath(), "lnxlibui-" + Guid.NewGuid().ToString("N") + ".ini");
            File.WriteAllLines(ini, new[] { "[Configurations]", "Plant=Plant", "[Configuration]", "Current=Plant", "[Plant]", "DBDefault=Data Source=127.0.0.1,1;Initial Catalog=Main;Connect Timeout=3" });
            AppDomain domain = AppDomain.CreateDomain("library screen", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory });
            try
            {
                var program = (ScreenProgram)domain.CreateInstanceAndUnwrap(typeof(ScreenProgram).Assembly.FullName, typeof(ScreenProgram).FullName);
                // As the control loads, the screen's view model asks for the root organization (to find the
                // library's block); the default database it opens is the first server call, and nothing answers.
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
