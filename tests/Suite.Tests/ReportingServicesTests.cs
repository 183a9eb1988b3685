using System.Collections.Generic;
using LormeNix.Reporting.BusinessEntities.DataCollation;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.ReportEngine.Constants;
using LormeNix.Reporting.ReportEngine.Exceptions;
using LormeNix.Reporting.Services.PageProcessingService.Processing;
using Xunit;
using Grouping = LormeNix.Reporting.Services.PageProcessingService.Processing.PageNumbering<
    LormeNix.Reporting.Services.PageProcessingService.Processing.OutputStream,
    LormeNix.Reporting.Services.PageProcessingService.Processing.OutputStreamGroup>;

namespace Suite.Tests
{
    // Part 039 (LormeNix.Reporting.Services.PageProcessingService): grouping a run's output
    // streams by delivery, e-mail attachments joining their e-mail.
    public sealed class ReportingServicesTests
    {
        private static OutputStream Stream(int sequence, TargetType target, bool attachToPreviousEmail)
        {
            var definition = new DeliveryDefinition { TargetType = target, AttachToPreviousEmail = attachToPreviousEmail };
            return new OutputStream(new ReportInstruction(), sequence, definition, LormeNix.Reporting.BusinessEntities.Output.DeliveryFieldSet.None, false, (LormeNix.Reporting.ReportEngine.Core.Pages)null);
        }

        // Job: an attaching e-mail stream joins the e-mail before it; with none before, it waits
        // for the next e-mail. Attachments form no group of their own.
        [Fact]
        public void GroupOutputStreams_AttachesEmailStreamsToTheirEmail()
        {
            OutputStream body = Stream(1, TargetType.EmailBody, false);
            OutputStream joining = Stream(2, TargetType.EmailAttach, true);
            IList<OutputStreamGroup> groups = Grouping.GroupOutputStreams(new List<OutputStream> { body, joining }, false, false);
            Assert.Single(groups);
            Assert.Equal(new IOutputStream[] { joining }, body.AttachedStreams);

            OutputStream held = Stream(1, TargetType.EmailAttach, true);
            OutputStream next = Stream(2, TargetType.EmailBody, false);
            groups = Grouping.GroupOutputStreams(new List<OutputStream> { held, next }, false, false);
            Assert.Single(groups);
            Assert.Equal(new IOutputStream[] { held }, next.AttachedStreams);
        }

        // An attachment that no e-mail claims aborts the grouping rather than being dropped.
        [Fact]
        public void GroupOutputStreams_AttachmentWithNoEmailAborts()
        {
            var streams = new List<OutputStream> { Stream(1, TargetType.File, false), Stream(2, TargetType.EmailAttach, true) };
            Assert.Throws<ProcessingAbortException>(() => Grouping.GroupOutputStreams(streams, false, false));
        }
    }
}
