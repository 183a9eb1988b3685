using LormeNix.Reporting.ViewModel.Viewer;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// The report viewer's view models (part 081): the switches the viewer is started with. The
    /// viewer runs without its window (-NoUI) only to submit a scheme, so a report submitted so is
    /// refused, as the parser's own rule says.
    /// </summary>
    public class ReportViewModelTests
    {
        [Fact]
        public void SubmittingAReportWithoutTheWindowIsRefused()
        {
            Assert.False(CommandLineManager.Instance.ParseCommandLineArguments(new[] { "-SR", "Trusses", "-NoUI" }));
            Assert.True(CommandLineManager.Instance.HasHeadlessOption);
            Assert.False(CommandLineManager.Instance.ParseCommandLineArguments(new[] { "-SR", "-NoUI" }));
            Assert.False(CommandLineManager.Instance.CanContinue);
        }

        [Fact]
        public void SubmittingASchemeWithoutTheWindowParses()
        {
            Assert.True(CommandLineManager.Instance.ParseCommandLineArguments(new[] { "-SS", "Daily", "-NoUI" }));
            Assert.True(CommandLineManager.Instance.CanContinue);
        }

        [Fact]
        public void ASchemeSubmissionWithoutItsNameIsRefused()
        {
            Assert.False(CommandLineManager.Instance.ParseCommandLineArguments(new[] { "-SS", "-NoUI" }));
        }

        [Fact]
        public void TwoCommandsAreRefused()
        {
            Assert.False(CommandLineManager.Instance.ParseCommandLineArguments(new[] { "-SS", "Daily", "-SR", "Trusses", "-NoUI" }));
        }
    }
}
