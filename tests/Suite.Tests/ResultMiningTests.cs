using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using AlveRen;
using Microsoft.Win32;
using PritaTra;
using Xunit;

namespace Suite.Tests
{
    public class ResultMiningTests
    {
        [Fact]
        public void GetStringForceGivesPoundsFromNewtons()
        {
            Assert.Equal("1000.0", BCForceFacet.Instance().GetStringForce(4448.217, 1, BCFacetAdapter.UnitsType.kLBSFmt, true));
        }

        [Fact]
        public void GetStringForceWithoutSuffixOrForAnotherUnitKeepsNoFixedPrecision()
        {
            var facet = BCForceFacet.Instance();

            // Without a suffix the value is not rounded to the precision asked for.
            Assert.Equal(1000.0, double.Parse(facet.GetStringForce(4448.217, 1, BCFacetAdapter.UnitsType.kLBSFmt, false)), 3);
            // kN passes the newtons through; a unit that is no force leaves the value at 0.
            Assert.Equal("4448.2", facet.GetStringForce(4448.217, 1, BCFacetAdapter.UnitsType.kNFmt, true));
            Assert.Equal("0", facet.GetStringForce(4448.217, 1, BCFacetAdapter.UnitsType.kFtLbsFmt, true));
        }

        [Fact]
        public void ConvertTypeGivesNewtonsPerMillimetreFromSiLineAndAreaLoads()
        {
            var facet = BCForceFacet.Instance();

            // 1000 N/m is 1 N/mm, and 1e6 Pa is 1 N/mm².
            Assert.Equal(1.0, facet.ConvertType(false, 1000.0, BCFacetAdapter.UnitsType.kNpmmFmt), 9);
            Assert.Equal(1.0, facet.ConvertType(false, 1.0E6, BCFacetAdapter.UnitsType.kNpmm2Fmt), 9);
        }

        [Fact]
        public void GetPercentAllowableOfATenthOrLessIsNotAvailable()
        {
            var conversion = BCUnitConversion.Instance();

            Assert.Equal("N/A", conversion.GetPercentAllowable(0.05));
            Assert.Equal("N/A", conversion.GetPercentAllowable(double.PositiveInfinity));
            Assert.Equal((0.853).ToString("P1"), conversion.GetPercentAllowable(85.26));
        }

        private const string SwitchKey = @"Software\BOISEAUTOUPDATE\IA";

        private static string DataFolder => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "RentaVel", "Calc API Data");

        private static string SettingsFolder => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "BCCalcBrowserSettings");

        private static ReportDescriptionHeader MinedBeam(out SolutionHeader sh)
        {
            var rdh = DesignReportTests.Beam(Guid.NewGuid().ToByteArray());
            rdh.source = SourceEnum.SPE;
            sh = DesignReportTests.Solve(rdh);
            return rdh;
        }

        [Fact]
        public void ExtractFromDoesNothingWhileTheRegistrySwitchIsOff()
        {
            Registry.CurrentUser.DeleteSubKeyTree(SwitchKey, false);
            if (Directory.Exists(DataFolder))
                Directory.Delete(DataFolder, true);
            var rdh = MinedBeam(out var sh);

            DataMining.Instance().ExtractFrom(rdh, sh);

            Thread.Sleep(500);
            Assert.False(Directory.Exists(DataFolder));
        }

        [Fact]
        public void ExtractFromWritesTheRowFilesAndStopsAtTheUpload()
        {
            // The connectivity check goes through the proxy named in the browser settings: a
            // loopback listener of the test's own answers it, so the upload is tried next. The
            // upload's token service (a *.example host) cannot be reached, and the files stay.
            var proxy = new TcpListener(IPAddress.Loopback, 0);
            proxy.Start();
            var asked = proxy.AcceptTcpClientAsync().ContinueWith(t =>
            {
                using (var client = t.Result)
                {
                    var stream = client.GetStream();
                    var request = new StreamReader(stream, Encoding.ASCII).ReadLine();
                    var answer = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 2\r\nConnection: close\r\n\r\nok");
                    stream.Write(answer, 0, answer.Length);
                    return request;
                }
            });
            Directory.CreateDirectory(SettingsFolder);
            File.WriteAllText(Path.Combine(SettingsFolder, "Proxy.txt"), "http://127.0.0.1:" + ((IPEndPoint)proxy.LocalEndpoint).Port + "/");
            if (Directory.Exists(DataFolder))
                Directory.Delete(DataFolder, true);
            using (var key = Registry.CurrentUser.CreateSubKey(SwitchKey))
                key.SetValue("Activate Data Mining", "1");
            try
            {
                var rdh = MinedBeam(out var sh);

                DataMining.Instance().ExtractFrom(rdh, sh);

                Assert.True(asked.Wait(TimeSpan.FromSeconds(60)), "the connectivity check did not come");
                Assert.StartsWith("GET http://www.google.com/", asked.Result);
                var horizontal = File.ReadAllText(Path.Combine(DataFolder, "Horizontal.txt")).Split('\t');
                Assert.Equal("SPE", horizontal[1]);
                Assert.Contains("B1", horizontal);
                Assert.Contains(horizontal, cell => cell == "Passed" || cell == "Failed");
                // With no vertical member the vertical rows are empty and no file is written.
                Assert.False(File.Exists(Path.Combine(DataFolder, "Vertical.txt")));
                Thread.Sleep(2000);
                Assert.True(File.Exists(Path.Combine(DataFolder, "Horizontal.txt")));
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree(SwitchKey, false);
                File.Delete(Path.Combine(SettingsFolder, "Proxy.txt"));
                proxy.Stop();
                if (Directory.Exists(DataFolder))
                    Directory.Delete(DataFolder, true);
            }
        }
    }
}
