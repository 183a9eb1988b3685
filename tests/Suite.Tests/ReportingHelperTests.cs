using System;
using LormeNix.Reporting.Helper.HeadlessProcessing;
using LormeNix.Reporting.Helper.ReportEngine;
using Xunit;

namespace Suite.Tests
{
    // Part 057 (LormeNix.Reporting.Helper): the headless processing requests that the reporting
    // UI tracks while it prints schemes with no user present. The helper's state is static, so
    // each test flushes what it leaves finished.
    public sealed class ReportingHelperTests
    {
        [Fact]
        public void HeadlessRequests_CompletedRequestIsFlushedAndThenNotRecognised()
        {
            var done = new HeadlessProcessingRequest("Truss labels", null, null);
            var waiting = new HeadlessProcessingRequest("Wall schedule", null, null);
            HeadlessProcessingHelper.AddRequest(done);
            HeadlessProcessingHelper.AddRequest(waiting);

            HeadlessProcessingHelper.CurrentRequestId = done.RequestId;
            HeadlessProcessingHelper.SetProcessingCompleted();

            Assert.Equal(HeadlessProcessingStatus.Completed, HeadlessProcessingHelper.GetRequestStatus(done.RequestId, out string message));
            Assert.True(string.IsNullOrEmpty(message));
            Assert.False(HeadlessProcessingHelper.FlushFinishedRequests());

            Assert.Equal(HeadlessProcessingStatus.NotRecognised, HeadlessProcessingHelper.GetRequestStatus(done.RequestId, out message));
            Assert.Equal("Unrecognised Request Error", message);
            Assert.Equal(HeadlessProcessingStatus.Queued, HeadlessProcessingHelper.GetRequestStatus(waiting.RequestId, out _));

            HeadlessProcessingHelper.CurrentRequestId = waiting.RequestId;
            HeadlessProcessingHelper.SetProcessingFailed("printer offline");
            Assert.True(HeadlessProcessingHelper.FlushFinishedRequests());
        }

        [Fact]
        public void HeadlessRequests_WarningMakesCompletionWithWarningsAndFailuresAccumulate()
        {
            var warned = new HeadlessProcessingRequest("Floor plan", null, null);
            var failed = new HeadlessProcessingRequest("Invoice", null, null);
            HeadlessProcessingHelper.AddRequest(warned);
            HeadlessProcessingHelper.AddRequest(failed);

            HeadlessProcessingHelper.CurrentRequestId = warned.RequestId;
            HeadlessProcessingHelper.SetProcessingStarted();
            HeadlessProcessingHelper.AddProcessingWarning("cannot open file");
            HeadlessProcessingHelper.SetProcessingCompleted();
            Assert.Equal(HeadlessProcessingStatus.CompletedWithWarnings, HeadlessProcessingHelper.GetRequestStatus(warned.RequestId, out string warning));
            Assert.Equal("cannot open file", warning);

            HeadlessProcessingHelper.CurrentRequestId = failed.RequestId;
            HeadlessProcessingHelper.SetProcessingStarted();
            HeadlessProcessingHelper.MoveToFailedState("first");
            HeadlessProcessingHelper.MoveToFailedState("first");
            HeadlessProcessingHelper.MoveToFailedState("second");
            Assert.Equal(HeadlessProcessingStatus.ProcessingFailed, HeadlessProcessingHelper.GetRequestStatus(failed.RequestId, out string error));
            Assert.Equal("first" + Environment.NewLine + "second", error);

            // A status call for a request that is not current changes nothing.
            HeadlessProcessingHelper.CurrentRequestId = Guid.NewGuid();
            HeadlessProcessingHelper.SetProcessingCompleted();
            Assert.Equal(HeadlessProcessingStatus.ProcessingFailed, HeadlessProcessingHelper.GetRequestStatus(failed.RequestId, out _));

            Assert.True(HeadlessProcessingHelper.FlushFinishedRequests());
        }

        [Fact]
        public void LoadReportDefinition_WithoutAReportParsesTheOnePageFallback()
        {
            var definition = ReportEngineHelper.LoadReportDefinition(null);

            Assert.NotNull(definition);
            Assert.Equal(Guid.Empty, definition.ReportDefinitionId);
        }
    }
}
