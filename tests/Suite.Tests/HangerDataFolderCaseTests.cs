using System;
using System.IO;
using System.Linq;
using LormeNix.ConnectionDesign.API;
using LormeNix.ConnectionDesign.Data;
using LormeNix.ConnectionDesign.Engine;
using LormeNix.ConnectionDesign.Interfaces;
using LormeNix.ConnectionDesign.Objects;
using LormeNix.Foundation.Units;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// Hanger design with the shipped North American data (part 037 finds its region's assembly
    /// beside itself), run from an install folder named with capitals.
    /// </summary>
    public class HangerDataFolderCaseTests
    {
        public sealed class HangerDesignRun : MarshalByRefObject
        {
            // The shipped US hanger H1 on a 2-ply girder carrying a joist: passed or not, and the failures.
            public string Design()
            {
                UnitsAPI.Instance.SetInternalUnits(InternalUnits.Imperial);
                HangerDesignRecord record = new HangerDesignRecord();
                bool designed = ConnectionDesignAPI.Instance.DesignHanger(HangerDataCache.GetHangerDataManager(MANAGED_CTRY_CODE.MANAGED_CTRY_CODE_USA, "ALMEDEX"), "H1",
                    ConnectionDesignTests.GirderAndJoist(800f), new HangerDesignOptions { ReportFailures = true }, record);
                return designed + " " + record.HangerName + " " + string.Join(",", record.FixingList.Cast<FixingDesignRecord>()
                    .Select(f => f.FixingTitle + ":" + string.Join("/", f.FailureLog.DesignFailures)));
            }
        }

        [Fact]
        public void HangerDesignFromACopyOfTheProgramsInAFolderWithCapitalsGivesTheSameAnswer()
        {
            string expected = new HangerDesignRun().Design();
            string programs = Path.Combine(Path.GetTempPath(), "HangerCase" + Guid.NewGuid().ToString("N"), "LormeNix", "Programs");
            Directory.CreateDirectory(programs);
            // The assemblies that the design loaded, the region's data among them.
            foreach (string file in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic && a.Location.StartsWith(AppDomain.CurrentDomain.BaseDirectory)).Select(a => a.Location))
                File.Copy(file, Path.Combine(programs, Path.GetFileName(file)));
            AppDomain domain = AppDomain.CreateDomain("Programs", null, new AppDomainSetup { ApplicationBase = programs });
            try
            {
                var run = (HangerDesignRun)domain.CreateInstanceFromAndUnwrap(Path.Combine(programs, "Suite.Tests.dll"), typeof(HangerDesignRun).FullName);
                Assert.StartsWith("True H1", expected);
                Assert.Equal(expected, run.Design());
            }
            finally
            {
                AppDomain.Unload(domain);
                Directory.Delete(Path.GetDirectoryName(Path.GetDirectoryName(programs)), true);
            }
        }
    }
}
