using System;
using System.IO;
using System.Linq;
using LormeNix.Management.LoadTest;
using Xunit;

namespace Suite.Tests
{
    // Part 075: the load test that Management runs from a settings file (157's IManagementLoadTest).
    public class ManagementLoadTestTests
    {
        private static string WriteSettings(string xml)
        {
            string path = Path.Combine(Path.GetTempPath(), "loadtest-" + Guid.NewGuid().ToString("N") + ".xml");
            File.WriteAllText(path, xml);
            return path;
        }

        [Fact]
        public void AMultipleBlockGivesOneSettingPerTestNode_EachReadingItsOwnSettings()
        {
            string path = WriteSettings(
                "<LoadTestMultiple>" +
                "<TestName name=\"ReSyncStructure\"><SyncStructureReferenceTarget>S-100</SyncStructureReferenceTarget><SyncOtReferenceTarget>OT-7</SyncOtReferenceTarget><LoopCount>abc</LoopCount></TestName>" +
                "<TestName name=\"RunReport\"><ReportName>Cut List</ReportName><StructureId>42</StructureId><WaitTime>2</WaitTime></TestName>" +
                "<TestName name=\"Unknown\"><ReportName>ignored</ReportName></TestName>" +
                "</LoadTestMultiple>");

            var settings = new LoadTestSettingsParser().GetLoadTestSettings(path);

            Assert.Equal(new[] { "ReSyncStructure", "RunReport", "Unknown" }, settings.Select(s => s.TestName));
            Assert.Equal("S-100", settings[0].SyncStructureReference);
            Assert.Equal("OT-7", settings[0].SyncOtReference);
            Assert.Equal(1, settings[0].LoopCount);
            Assert.Equal("Cut List", settings[1].ReportName);
            Assert.Equal("42", settings[1].StructureId);
            Assert.Equal(2, settings[1].WaitTime);
            Assert.Equal(string.Empty, settings[2].ReportName);
        }

        [Fact]
        public void ASingleBlockIsReadByItsNodeText_AndNeitherBlockThrows()
        {
            string single = WriteSettings("<LoadTestSettings><TestName>ReCostStructure</TestName><SyncStructureReferenceTarget>S-1</SyncStructureReferenceTarget><SyncOtReferenceTarget>OT-1</SyncOtReferenceTarget><LoopCount>2</LoopCount></LoadTestSettings>");
            var setting = Assert.Single(new LoadTestSettingsParser().GetLoadTestSettings(single));
            Assert.Equal("ReCostStructure", setting.TestName);
            Assert.Equal("S-1", setting.SyncStructureReference);
            Assert.Equal(2, setting.LoopCount);

            Assert.Throws<NullReferenceException>(() => new LoadTestSettingsParser().GetLoadTestSettings(WriteSettings("<Other/>")));
        }

        [Fact]
        public void SelectAndExecuteTestReturnsZero_SkippingUnknownNames_AndMinusOneLoggingABadFile()
        {
            string unknown = WriteSettings("<LoadTestMultiple><TestName name=\"NoSuchTest\"/><TestName name=\"Import Model\"/></LoadTestMultiple>");

            Assert.Equal(0, new ManagementLoadTest().SelectAndExecuteTest(unknown));
            Assert.Equal(-1, new ManagementLoadTest().SelectAndExecuteTest(WriteSettings("<Other/>")));
        }
    }
}
