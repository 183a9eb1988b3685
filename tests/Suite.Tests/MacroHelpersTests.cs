using System.IO;
using Daldaren.ServiceManager;
using LormeNix.Settings;
using MacroHelpers.UserTest;
using Xunit;

namespace Suite.Tests
{
    // Part 332: a macro run through TestHandler on the process's services without windows.
    public sealed class MacroHelpersTests
    {
        [Fact]
        public void ASaveAsStepWithNoFileNameSavesAsTesterAndFailsWithNoJobOpen()
        {
            var services = new Services(null, Path.GetTempPath(), (appID, fileName, options) => null);
            TestStep saveAs = TestStepFactory.CreateStep_SaveAs("");
            var macro = new Test(Configuration.SqlServer, saveAs);

            TestRunCompletionState state = TestHandler.RunTest(macro, new TestRunOptions { HeadlessServices = new HeadlessServices(services) });

            Assert.Equal("Tester", saveAs.FileName);
            // "Save As" ran SaveAsCommand, which needs an open job.
            Assert.False(saveAs.Result.Success);
            Assert.Contains("The job does not appear to be open", saveAs.Result.ErrorMessage);
            Assert.Equal(TestRunStatus.Error, state.Status);
        }
    }
}
