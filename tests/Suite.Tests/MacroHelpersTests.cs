using System;
using System.IO;
using Daldaren.EntityManager;
using Daldaren.ServiceManager;
using Daldaren.Shared.DisplayProperties;
using Daldaren.SuiteHelpers;
using LormeNix.DisplayProperties;
using LormeNix.Settings;
using MacroHelpers.Helpers;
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
    
        [Fact]
        public void AResetLibrarySettingsStepReadsTheLibraryAgainFromItsFiles()
        {
            Guid organization = Facilities.RootOrganization.Id;
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Libraries", organization.ToString());
            try
            {
                ILibrarySettingsAccessor accessor = LibraryManager.CreateLibrarySettingsAccessor(organization);
                var saved = new YesNoProperties("Region", "North", true, 7, default(Daldaren.RegData.Brand));
                accessor.SaveLibrarySetting(new DisplayYesNoProperties(saved));
                Assert.Same(saved, accessor.GetLibrarySetting(typeof(DisplayYesNoProperties)));

                var services = new Services(null, Path.GetTempPath(), (appID, fileName, options) => null);
                var macro = new Test(Configuration.SqlServer, TestStepFactory.CreateStep_TestStep("Reset Library Settings", Guid.Empty));
                TestRunCompletionState state = TestHandler.RunTest(macro, new TestRunOptions { HeadlessServices = new HeadlessServices(services) });

                Assert.Equal(TestRunStatus.Complete, state.Status);
                var reread = Assert.IsType<YesNoProperties>(accessor.GetLibrarySetting(typeof(DisplayYesNoProperties)));
                Assert.NotSame(saved, reread);
            }
            finally
            {
                if (Directory.Exists(folder))
                    Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void ARecordedPropertyChangeIsMadeAgainOnOtherPropertiesAndReportsSuccess()
        {
            // Recorded as the macro recorder does: a tracker over the properties, the user's
            // change, then the differences kept.
            var recorded = new DisplayYesNoProperties(new YesNoProperties("Region", "North", true, 7, default(Daldaren.RegData.Brand)));
            var tracker = new DisplayPropertyTracker(recorded);
            recorded.IsSelected = new YesNo(false);
            tracker.UpdatePersistedInformationFromUserChanges(recorded);

            var replayed = new DisplayYesNoProperties(new YesNoProperties("Region", "North", true, 7, default(Daldaren.RegData.Brand)));
            bool changed = new PropertyChange(tracker).ChangeProperty(replayed, out string errorMessage);

            Assert.False(replayed.IsSelected.Value);
            Assert.True(changed, errorMessage);
            Assert.Equal("", errorMessage);
        }
    }
}
