using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LormeNix.Configuration;
using LormeNix.Materials.EngrProperties;
using Xunit;

namespace Suite.Tests
{
    // Part 277 (LormeNix.Materials.EngrProperties): fastener and hanger properties read from the data
    // files that ship beside the assemblies (FastenerProp.dat, hngCategory.dat, hngGeom.PH.dat),
    // found through keys of the ini's current configuration named like the files, whose values are
    // the files' paths. The tables are read once per process and the ini location is process-wide,
    // so each case runs in a domain of its own. A dialog the reading shows is closed by a timer of
    // the dialog's message loop and its caption kept.
    public sealed class MaterialsEngrPropertiesTests
    {
        public sealed class EngrPropertiesProgram : MarshalByRefObject
        {
            private readonly List<string> _dialogs = new List<string>();

            private void CloseDialogs()
            {
                var timer = new Timer { Interval = 50 };
                timer.Tick += (sender, e) =>
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                    {
                        _dialogs.Add(form.Text);
                        form.Close();
                    }
                };
                timer.Start();
            }

            public string[] GetFyb(string ini)
            {
                ConfigLibrary.SetLormeNixINILoc(ini);
                CloseDialogs();
                var result = new List<string>();
                try
                {
                    // The engineering id of the fastener comes from the materials API, whose
                    // start-up runs before the material is looked at.
                    result.Add(FastenerProperties.GetFyb(null).ToString());
                }
                catch (TypeInitializationException error)
                {
                    string chain = error.GetType().Name;
                    for (Exception inner = error.InnerException; inner != null; inner = inner.InnerException)
                        chain += " < " + inner.GetType().Name;
                    result.Add(error.TypeName + ": " + chain);
                    result.Add(error.ToString().Contains("DBVersionChecker.TestDbConnection").ToString());
                }
                result.Add("dialogs: " + string.Join("|", _dialogs));
                return result.ToArray();
            }

            public string[] Hanger(string ini)
            {
                ConfigLibrary.SetLormeNixINILoc(ini);
                HangerRules rules = HangerRulesGroup.Group.GetHangerRules("PH1");
                HangerTruss truss = rules.TrussArray[0];
                return new[] { HangerRulesGroup.Group.Count.ToString(), rules.Girder.MetalThick.ToString(), rules.NoOfTrusses.ToString(),
                    (truss.MinThick == float.MinValue).ToString(), (truss.MaxSkew == float.MaxValue).ToString(), truss.BearingArea.ToString(), truss.HasConditions().ToString() };
            }

            public string[] HangersUnder(string ini, string culture)
            {
                ConfigLibrary.SetLormeNixINILoc(ini);
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(culture);
                HangerRules first = HangerRulesGroup.Group.GetHangerRules("QQ1"), second = HangerRulesGroup.Group.GetHangerRules("QQ2");
                System.Globalization.CultureInfo invariant = System.Globalization.CultureInfo.InvariantCulture;
                return new[] { HangerRulesGroup.Group.Count.ToString(), first.Girder.MetalThick.ToString(invariant), first.TrussArray[0].MetalThick.ToString(invariant),
                    second.NoOfTrusses.ToString(), second.TrussArray[0].BearingArea.ToString(invariant) };
            }
        }

        private static string[] Run(Func<EngrPropertiesProgram, string, string[]> call, params string[] keys)
        {
            string ini = Path.Combine(Path.GetTempPath(), "lnxengr-" + Guid.NewGuid().ToString("N") + ".ini");
            var lines = new List<string> { "[Configurations]", "Plant=Plant", "[Configuration]", "Current=Plant", "[Plant]", "DBDefault=Data Source=127.0.0.1,1;Initial Catalog=Main;Connect Timeout=3" };
            lines.AddRange(keys);
            File.WriteAllLines(ini, lines);
            try
            {
                // Not unloaded: after an unload Mono aborts on the generic factory code the domains shared.
                AppDomain domain = AppDomain.CreateDomain("engr-properties", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory });
                var program = (EngrPropertiesProgram)domain.CreateInstanceAndUnwrap(typeof(EngrPropertiesProgram).Assembly.FullName, typeof(EngrPropertiesProgram).FullName);
                return call(program, ini);
            }
            finally
            {
                File.Delete(ini);
            }
        }

        private static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;

        private const string StartUpStop = "LormeNix.MaterialManagement.MaterialsAPI.MaterialApi: TypeInitializationException < DatabaseVersionIncompatibleException < ServiceException < DatabaseNotFoundException < SqlException";

        // Jobs ---------------------------------------------------------------------------------

        [Fact]
        public void GetFybReadsTheShippedFastenerFileWithoutADialogThenStopsAtTheMaterialsApiStartUp()
        {
            Assert.Equal(new[] { StartUpStop, "True", "dialogs: " }, Run((p, ini) => p.GetFyb(ini), "FastenerProp.dat=" + Path.Combine(Bin, "FastenerProp.dat")));
        }

        // Rules and error paths -----------------------------------------------------------------

        [Fact]
        public void AMissingFastenerFileShowsOneErrorDialogAndTheLookupGoesOn()
        {
            string empty = Path.Combine(Path.GetTempPath(), "lnxengr-" + Guid.NewGuid().ToString("N"));
            Assert.Equal(new[] { StartUpStop, "True", "dialogs: I/O Error!" }, Run((p, ini) => p.GetFyb(ini), "FastenerProp.dat=" + Path.Combine(empty, "FastenerProp.dat")));
        }

        [Fact]
        public void WithNoPathForTheFastenerFileTheOpenDialogIsShownAndCancelled()
        {
            Assert.Equal(new[] { StartUpStop, "True", "dialogs: I/O Error!" }, Run((p, ini) => p.GetFyb(ini)));
        }

        [Fact]
        public void TheShippedHangerFilesGiveTheManufacturersHangersWithBlankBoundsOpen()
        {
            Assert.Equal(new[] { "1", "1", "1", "True", "True", "-1", "False" },
                Run((p, ini) => p.Hanger(ini), "hngCategory.dat=" + Path.Combine(Bin, "hngCategory.dat"), "hngGeom.PH.dat=" + Path.Combine(Bin, "hngGeom.PH.dat")));
        }

        [Fact]
        public void HangerFilesReadAlikeUnderACommaCultureWithTheManufacturersLastAndOneHangerRightAfterAnother()
        {
            string category = Path.GetTempFileName(), geometry = Path.GetTempFileName();
            File.WriteAllLines(category, new[] { "[Manufacturer]", "Man1=QQ,Test" });
            File.WriteAllLines(geometry, new[] { "Version=1", "[QQ1]", "Info=QQ,QQ1,0,1,QQ1.bmp", "Dim=1,1,1,1", "Girder=0.5,,,,,,,", "Truss1=0.25,,,,,,,,,,",
                "[QQ2]", "Info=QQ,QQ2,0,1,QQ2.bmp", "Dim=1,1,1,1", "Girder=1,,,,,,,", "Truss1=1,,,,,,,,,2.5," });
            try
            {
                Assert.Equal(new[] { "2", "0.5", "0.25", "1", "2.5" },
                    Run((p, ini) => p.HangersUnder(ini, "de-DE"), "hngCategory.dat=" + category, "hngGeom.QQ.dat=" + geometry));
            }
            finally
            {
                File.Delete(category);
                File.Delete(geometry);
            }
        }
    }
}
