using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using LormeNix.Configuration;
using LormeNix.Infrastructure.Integration;
using Xunit;

namespace Suite.Tests
{
    // Part 262 (LormeNix.Infrastructure.Integration): messages between the suite's processes over a
    // named pipe named after the receiving process, which the main program (part 020) listens on and
    // other programs (parts 153, 185) send to; here the test process sends to itself. As in the
    // program, one listener is started for the life of the process: under Mono a pipe's wait that a
    // stopped listener leaves can take the first message of a listener started after it.
    public sealed class InfrastructureIntegrationTests
    {
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);
        private static readonly MessageListener Listener = StartListener();

        private static MessageListener StartListener()
        {
            var listener = new MessageListener();
            listener.Start();
            return listener;
        }

        private static void WithSynchronousHandler(EventHandler handler, Action test)
        {
            Listener.SynchronousMessageReceived += handler;
            try
            {
                test();
            }
            finally
            {
                Listener.SynchronousMessageReceived -= handler;
            }
        }

        [Fact]
        public void StartedListenerAnswersTheCurrentProcessAndHasNoAsynchronousMessageQueued()
        {
            WithSynchronousHandler((sender, e) => Listener.HandleSynchronousMessage(message => "Re: " + message), () =>
            {
                Assert.Equal("Re: hello", ProcessManager.CurrentProcess.SendSynchronousMessage("hello"));
                Assert.Equal(0, Listener.SynchronousMessageCount);
                var refused = Assert.Throws<InvalidOperationException>(() => Listener.HandleAsynchronousMessage(message => { }));
                Assert.Equal("No messages available.", refused.Message);
            });
        }

        [Fact]
        public void AsynchronousMessageIsQueuedUntilItsHandlerTakesIt()
        {
            using (var received = new ManualResetEventSlim())
            {
                EventHandler signal = (sender, e) => received.Set();
                Listener.AsynchronousMessageReceived += signal;
                try
                {
                    ProcessManager.CurrentProcess.SendAsynchronousMessage(42);

                    Assert.True(received.Wait(Wait));
                    Assert.Equal(1, Listener.AsynchronousMessageCount);
                    object handled = null;
                    Listener.HandleAsynchronousMessage(message => handled = message);
                    Assert.Equal(42, handled);
                    Assert.Equal(0, Listener.AsynchronousMessageCount);
                }
                finally
                {
                    Listener.AsynchronousMessageReceived -= signal;
                }
            }
        }

        [Fact]
        public void PingIsAnsweredByTheListenerItself()
        {
            WithSynchronousHandler((sender, e) => Listener.HandleSynchronousMessage(message => false), () =>
            {
                Assert.True(ProcessManager.IsProcessResponding(ProcessManager.CurrentProcess));
                Assert.Equal(0, Listener.SynchronousMessageCount);
            });
        }

        [Fact]
        public void FailingHandlerFailsItsCallerAndTheSender()
        {
            using (var failedInHandler = new ManualResetEventSlim())
            {
                Exception handlerFailure = null;
                EventHandler handler = (sender, e) =>
                {
                    try
                    {
                        Listener.HandleSynchronousMessage(message => throw new ArgumentException("bad " + message));
                    }
                    catch (Exception exception)
                    {
                        handlerFailure = exception;
                        failedInHandler.Set();
                    }
                };
                WithSynchronousHandler(handler, () =>
                {
                    Assert.Throws<ProcessException>(() => ProcessManager.CurrentProcess.SendSynchronousMessage("request"));

                    Assert.True(failedInHandler.Wait(Wait));
                    Assert.Equal("bad request", Assert.IsType<ArgumentException>(handlerFailure.InnerException).Message);
                });
            }
        }

        // A process is the suite's when it runs from the suite's folder or from an install path given;
        // one that does not listen does not respond, and a message to it fails on the connection.
        [Fact]
        public void ProcessFoundInAnInstallPathThatDoesNotListenDoesNotRespond()
        {
            var folder = Path.Combine(Path.GetTempPath(), "lnxproc-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var executable = Path.Combine(folder, "lnxidle");
            File.Copy("/bin/sleep", executable);
            using (var idle = Process.Start(executable, "30"))
            {
                try
                {
                    Assert.Empty(ProcessManager.Instance.FindProcessesByName("lnxidle"));
                    var process = Assert.Single(ProcessManager.Instance.FindProcessesByName("lnxidle", new[] { null, folder + "\\" }));

                    Assert.False(ProcessManager.IsProcessResponding(process));
                    var failed = Assert.Throws<ProcessException>(() => process.SendSynchronousMessage("anyone?"));
                    Assert.IsType<TimeoutException>(failed.InnerException);
                }
                finally
                {
                    idle.Kill();
                    idle.WaitForExit();
                    Directory.Delete(folder, true);
                }
            }
        }

        [Fact]
        public void ArgumentsAreRefused()
        {
            Assert.Throws<ArgumentNullException>(() => ProcessManager.IsProcessResponding(null));
            Assert.Throws<ArgumentOutOfRangeException>(() => ProcessManager.IsProcessResponding(ProcessManager.CurrentProcess, -1));
            Assert.Throws<ArgumentNullException>(() => Listener.HandleSynchronousMessage(null));
        }

        // Asked for, the shared queue is enabled only where the Message Queuing service runs; a
        // machine without Windows services (Mono on Unix) has none, and a warning is logged.
        [Fact]
        public void SharedQueueStaysDisabledWithoutTheQueuingServiceAndRemoteQueuesNeedAnAddress()
        {
            var root = Path.Combine(Path.GetTempPath(), "lnxmsmq-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(root);
            try
            {
                var ini = Path.Combine(root, "LormeNix.ini");
                File.WriteAllLines(ini, new[] { "[Configurations]", "Plant=Plant", "[Configuration]", "Current=Plant", "[Plant]", "UseMSMQ=True" });
                Assert.True(ConfigLibrary.SetLormeNixINILoc(ini));
                Assert.Equal("True", ConfigLibrary.GetCurrentConfigurationData(Keys.UseMSMQ));

                Assert.False(LormeNixMessageQueue.IsEnabled);
                Assert.Throws<ArgumentNullException>(() => LormeNixMessageQueue.GetRemote(Guid.NewGuid(), ""));
                Assert.Throws<ArgumentNullException>(() => LormeNixMessageQueue.GetRemote(Guid.NewGuid(), (IPAddress)null));
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }
    }
}
