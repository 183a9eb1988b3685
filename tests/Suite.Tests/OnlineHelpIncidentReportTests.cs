using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Foundation.IncidentReportClient;
using LormeNix.Foundation.IncidentReportClient.Models;
using LormeNix.Foundation.OnlineHelpClient;
using LormeNix.Foundation.OnlineHelpClient.UI;
using Newtonsoft.Json.Linq;
using SuiteWebServices;
using Xunit;

namespace Suite.Tests
{
    public class OnlineHelpIncidentReportTests
    {
        // The app id and key that the suite's clients sign their requests with.
        private const string AppId = "YOUR_APP_ID";
        private const string ApiKey = "YOUR_API_KEY";

        private static string NewKey(string name)
        {
            return name + "-" + Guid.NewGuid().ToString("N");
        }

        [Fact]
        public async Task ToolTipIsFetchedForItsKeyAndItsHelpTopicOpensThroughTheSignedLink()
        {
            using (var server = new OnlineHelpServer(AppId, ApiKey))
            {
                var key = NewKey("BeamDepth");
                string topic = server.AddTopic("help/beams", "Choosing a beam depth");
                server.AddToolTip(key, "Beam depth", "The depth of the beam.", topic);
                OnlineHelpConfiguration.UpdateURL = server.BaseUrl;

                ToolTip toolTip;
                using (var client = new OnlineHelpClient(OnlineHelpConfiguration.UpdateURL))
                {
                    toolTip = await client.GetToolTip(new TooltipParameters(key) { ProductName = "Suite", Version = "1.0" });
                }

                Assert.Equal(key, toolTip.Id);
                Assert.Equal("Beam depth", toolTip.Name);
                Assert.Equal(topic, toolTip.LinkedResources.Single().URL);

                // What the help command hands to the browser.
                string link = OnlineHelpClient.GetAuthorizedSupportLink(OnlineHelpConfiguration.UpdateURL, toolTip.LinkedResources[0].URL, 2);
                Assert.Contains("dataInstalled=2", link);
                using (var browser = new HttpClient())
                {
                    Assert.Equal("Choosing a beam depth", await browser.GetStringAsync(link));
                    Assert.False((await browser.GetAsync(topic)).IsSuccessStatusCode);
                }
            }
        }

        [Fact]
        public async Task ToolTipFallsBackToTheDiskCopyWhenTheServerHasNoAnswer()
        {
            var key = NewKey("Span");
            using (var server = new OnlineHelpServer(AppId, ApiKey))
            using (var client = new OnlineHelpClient(server.BaseUrl))
            {
                Assert.Null(await client.GetToolTip(new TooltipParameters(NewKey("Unknown"))));
                server.AddToolTip(key, "Span", "The clear span.");
                Assert.Equal("Span", (await client.GetToolTip(new TooltipParameters(key))).Name);
                server.Dispose();

                // Another language is another request, so the memory cache can't answer it.
                var offline = await client.GetToolTip(new TooltipParameters(key) { LanguageType = 1036 });
                Assert.Equal("The clear span.", offline.Description);
            }
        }

        [Fact]
        public void HelpRequestsRejectMissingArguments()
        {
            Assert.Throws<ArgumentNullException>(() => new TooltipParameters(" "));
            using (var client = new OnlineHelpClient("http://127.0.0.1:1/"))
            {
                Assert.ThrowsAsync<ArgumentNullException>(() => client.GetToolTip(null)).Wait();
                Assert.Throws<ArgumentNullException>(() => client.GetAuthorizedSupportLink("", null));
            }
        }

        [Fact]
        public async Task FileRequestsRunInTheOrderTheyWereQueued()
        {
            var queue = new FileAccessQueue(Path.Combine(Path.GetTempPath(), NewKey("queue"), "file.txt"), true);
            var published = new List<FileMessage>();
            queue.Publish += (s, e) => published.Add(((FileAccessQueueArgs)e).Message);

            Guid first = await queue.Write("first");
            Guid read = await queue.DeferredRead();
            Guid second = await queue.Write("second");

            Assert.Equal(new[] { first, read, second }, published.Select(m => m.CorrelationId));
            Assert.Equal("first", published[1].FileRequestTask.Result);
            Assert.Equal("second", await queue.DirtyRead());
        }

        [Fact]
        public async Task ReadingAMissingFileQueuesNothing()
        {
            var queue = new FileAccessQueue(Path.Combine(Path.GetTempPath(), NewKey("queue"), "none.txt"), true);
            int enqueued = 0;
            queue.Enqueuing += (s, e) => enqueued++;

            Assert.Equal(Guid.Empty, await queue.DeferredRead());
            Assert.Equal(string.Empty, await queue.DirtyRead());
            Assert.Equal(0, enqueued);
        }

        [Fact]
        public async Task TaskCompletionGivesTheResultOnlyWhenTheTaskSucceeds()
        {
            var failing = new TaskCompletionSource<string>();
            var notifier = new NotifyTaskCompletion<string>(failing.Task);
            var changed = new TaskCompletionSource<string>();
            notifier.PropertyChanged += (s, e) => changed.TrySetResult(e.PropertyName);

            failing.SetException(new InvalidOperationException());

            Assert.Equal("Result", await changed.Task);
            Assert.Null(notifier.Result);
            Assert.Equal("done", new NotifyTaskCompletion<string>(Task.FromResult("done")).Result);
        }

        /// <summary>
        /// The generator as the program uses it, with the user's answer to the crash-log window
        /// given (WPF windows don't run here) and one file of the caller's added to the attachments.
        /// </summary>
        private sealed class ConfirmedReportGenerator : ExceptionReportGenerator
        {
            private readonly string _extraFile;
            public CrashLogModel Prompted { get; private set; }

            public ConfirmedReportGenerator(string extraFile) : base("Test App")
            {
                _extraFile = extraFile;
            }

            protected override bool PromptUser(IntPtr ownerWindowHandle, CrashLogModel reportData)
            {
                Prompted = reportData;
                reportData.ContactEmail = "user@example.com";
                return true;
            }

            protected override IEnumerable<Attachment> GetAttachments(Exception exception)
            {
                return base.GetAttachments(exception).Concat(new[] { new Attachment { FilePath = _extraFile } });
            }
        }

        private static Exception Thrown()
        {
            try
            {
                throw new InvalidOperationException("Beam could not be sized");
            }
            catch (Exception ex)
            {
                return ex;
            }
        }

        private static string AttachmentFile()
        {
            var path = Path.Combine(Path.GetTempPath(), NewKey("attach"), "job.txt");
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, "job data");
            return path;
        }

        [Fact]
        public void IncidentReportIsGeneratedWithItsAttachmentsAndSubmitted()
        {
            using (var server = new CrashLogServer(AppId, ApiKey))
            {
                var generator = new ConfirmedReportGenerator(AttachmentFile()) { BaseServiceUrl = server.BaseUrl, CustomerNumber = " 42 " };

                generator.PromptToCreateExceptionReport(IntPtr.Zero, Thrown());

                Assert.True(server.Reports.TryDequeue(out var report));
                Assert.Equal("Test App", (string)report.Model["ProductName"]);
                Assert.Equal("42", (string)report.Model["CustomerNumber"]);
                Assert.Equal("user@example.com", (string)report.Model["ContactEmail"]);
                Assert.Contains("Beam could not be sized", (string)report.Model["StackTrace"]);
                Assert.Equal("Suite.Tests.OnlineHelpIncidentReportTests.Thrown", (string)report.Model["TopStackFrame"]);
                Assert.Equal("job data", System.Text.Encoding.UTF8.GetString(report.Files["job.txt"]));
                Assert.Equal(generator.Prompted.Attachments.Count, report.Files.Count);
            }
        }

        [Fact]
        public void RefusedIncidentReportIsKeptForTheUser()
        {
            // The service only takes reports signed with its own key.
            using (var server = new CrashLogServer(AppId, "another key"))
            {
                var generator = new ConfirmedReportGenerator(AttachmentFile()) { BaseServiceUrl = server.BaseUrl };
                var cached = new DirectoryInfo(Path.Combine(SuiteLogger.Instance.LogFolder, "Cached Incident Reports"));
                var before = cached.Exists ? cached.GetDirectories().Select(d => d.Name).ToList() : new List<string>();

                generator.PromptToCreateExceptionReport(IntPtr.Zero, Thrown());

                Assert.Empty(server.Reports);
                var folder = cached.GetDirectories().Single(d => !before.Contains(d.Name));
                var saved = JObject.Parse(File.ReadAllText(Path.Combine(folder.FullName, "ReportData.json")));
                Assert.Contains("Beam could not be sized", (string)saved["StackTrace"]);
                Assert.Equal("job data", File.ReadAllText(Path.Combine(folder.FullName, "job.txt")));
            }
        }

        [Fact]
        public void ReportLeavesOutTheAttachmentsTheUserUnticks()
        {
            using (var server = new CrashLogServer(AppId, ApiKey))
            {
                var generator = new UntickingGenerator(AttachmentFile()) { BaseServiceUrl = server.BaseUrl };

                generator.PromptToCreateExceptionReport(IntPtr.Zero, Thrown());

                Assert.True(server.Reports.TryDequeue(out var report));
                Assert.False(report.Files.ContainsKey("job.txt"));
            }
        }

        private sealed class UntickingGenerator : ExceptionReportGenerator
        {
            private readonly string _file;

            public UntickingGenerator(string file) : base("Test App")
            {
                _file = file;
            }

            protected override bool PromptUser(IntPtr ownerWindowHandle, CrashLogModel reportData)
            {
                reportData.Attachments.Single(a => a.FilePath == _file).IncludeAttachment = false;
                return true;
            }

            protected override IEnumerable<Attachment> GetAttachments(Exception exception)
            {
                return new[] { new Attachment { FilePath = _file } };
            }
        }
    }
}
