/*
 * Lets one process ask another to show its queue management tray window, using two named
 * auto-reset events as a request/acknowledge handshake. A sender sets the request event and waits
 * for the acknowledgement. In the receiving process, subscribing to ActivationSignalReceived
 * starts a background listener thread. That thread acknowledges each request and raises the event,
 * and it stops once no subscribers remain. A shared lock guards the subscriber list and the thread
 * reference, so starting and stopping the listener cannot race.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows;
using System.Windows.Interop;
using LormeNix.Foundation.Core.Exceptions;

namespace LormeNix.Reporting.Helper.Output
{
    public static class QueueManagementTrayActivator
    {
        /// <summary>
        /// Milliseconds. This is both the sender's wait for an acknowledgement and the listener's
        /// wait between checks for remaining subscribers.
        /// </summary>
        private const int _eventWaitTimeout = 10000;
        /// <summary>
        /// Named kernel events are shared by every process that opens the same name, which is what
        /// links sender and listener.
        /// </summary>
        private const string LormeNixShowQueueManagerTrayWindowEvent = "LormeNixShowQueueManagerTrayWindowEvent";
        private const string LormeNixQueueActivationSignalReceivedEvent = "LormeNixQueueActivationSignalReceivedEvent";

        /// <summary>
        /// Together with the 50 ms pause between tries, this bounds the foreground attempts to
        /// about a quarter of a second of sleeping.
        /// </summary>
        private const int _maximumSetForegroundWindowAttempts = 5;

        /// <summary>
        /// Opened lazily by the listener setup and kept for the life of the process.
        /// </summary>
        private static EventWaitHandle _activateQueueManagementTrayEvent;
        private static EventWaitHandle _queueActivationSignalReceivedEvent;

        private static Thread _eventListenerThread;

        private static object _eventLock = new object();
        /// <summary>
        /// Custom accessors, so that the first subscriber can start the listener thread under the
        /// same lock the listener uses to detect that it has no subscribers left.
        /// </summary>
        public static event Action ActivationSignalReceived
        {
            add
            {
                lock (_eventLock)
                {
                    // The thread is only started on the transition from no subscribers to one.
                    if (ActivationSignalReceivedInternal == null)
                    {
                        EnsureBackgroundThreadIsRunning();
                    }
                    ActivationSignalReceivedInternal += value;
                }
            }
            remove
            {
                lock (_eventLock)
                {
                    ActivationSignalReceivedInternal -= value;
                }
            }
        }

        /// <summary>
        /// Holds the actual handlers; the listener invokes it while holding _eventLock.
        /// </summary>
        private static event Action ActivationSignalReceivedInternal;

        /// <summary>
        /// Returns true only if the acknowledgement arrives within the timeout and a tray process
        /// is found. That process is then granted the right to take the foreground.
        /// </summary>
        public static bool SendActivationSignal()
        {
            using (var activateQueueManagementTrayEvent = new EventWaitHandle(false, EventResetMode.AutoReset, LormeNixShowQueueManagerTrayWindowEvent))
            {
                using (var queueActivationSignalReceivedEvent = new EventWaitHandle(false, EventResetMode.AutoReset, LormeNixQueueActivationSignalReceivedEvent))
                {
                    // Auto-reset, so one waiting listener consumes the signal.
                    activateQueueManagementTrayEvent.Set();

                    // wait until the QueueManagementTray receives the signal and signal is received back, then check foreground OK...
                    if (queueActivationSignalReceivedEvent.WaitOne(_eventWaitTimeout) &&
                        OutputSchemeDeliveryHelper.IsQueueManagementTrayRunning(out var processList))
                    {
                        // get the first one...
                        NativeMethods.AllowSetForegroundWindow((uint)processList[0].Id);
                        // Only the first process in the list is allowed to set the foreground
                        // window.
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns false if no handle could be obtained, if every attempt fails, or if an exception
        /// is thrown.
        /// </summary>
        public static bool TryBringWindowToForeground(Window window)
        {
            try
            {
                var windowInteropHelper = new WindowInteropHelper(window);
                // Creates the native window handle even if the window has not been shown yet.
                windowInteropHelper.EnsureHandle();
                if (windowInteropHelper.Handle != IntPtr.Zero)
                {
                    // Usually this should pass... but in rare instances the second QueueMananagementTray is very quick and might fail...
                    for (int i = 0; i < _maximumSetForegroundWindowAttempts; i++)
                    {
                        if (NativeMethods.SetForegroundWindow(windowInteropHelper.Handle))
                        {
                            return true;
                        }
                        // Short pause before retrying, to give the sender time to grant foreground
                        // permission.
                        Thread.Sleep(50);
                    }
                }
            }
            catch (Exception exception)
            {
                // Failures are routed to the shared exception handler instead of propagating.
                ExceptionHelper.Instance.ProcessException(exception);
            }
            return false;
        }

        /// <summary>
        /// Called only under _eventLock, from the subscribe accessor.
        /// </summary>
        private static void EnsureBackgroundThreadIsRunning()
        {
            if (_activateQueueManagementTrayEvent == null)
            {
                _activateQueueManagementTrayEvent = new EventWaitHandle(false, EventResetMode.AutoReset, LormeNixShowQueueManagerTrayWindowEvent);
            }
            if (_queueActivationSignalReceivedEvent == null)
            {
                _queueActivationSignalReceivedEvent = new EventWaitHandle(false, EventResetMode.AutoReset, LormeNixQueueActivationSignalReceivedEvent);
            }
            // A Stopped thread is replaced, so a listener that has finished can be restarted by a
            // later subscriber.
            if (_eventListenerThread == null || _eventListenerThread.ThreadState == System.Threading.ThreadState.Stopped)
            {
                _eventListenerThread = new Thread(EventListenerLoop);
                // Background, so the listener does not keep the process alive on shutdown.
                _eventListenerThread.IsBackground = true;
                _eventListenerThread.Start();
            }
        }

        private static void EventListenerLoop()
        {
            while (SignalRecievedEventHasListeners())
            {
                // The timed wait lets the loop re-check for subscribers at least every ten
                // seconds, even when no signal arrives.
                if (_activateQueueManagementTrayEvent.WaitOne(_eventWaitTimeout))
                {
                    // The acknowledgement is set before the handlers run, so the sender's wait
                    // returns without waiting for them.
                    lock (_eventLock)
                    {
                        // process event...
                        _queueActivationSignalReceivedEvent.Set();
                        if (ActivationSignalReceivedInternal != null)
                        {
                            ActivationSignalReceivedInternal();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks for subscribers and clears the thread reference in one locked step. A subscriber
        /// added afterwards then sees no running listener and starts a new one.
        /// </summary>
        private static bool SignalRecievedEventHasListeners()
        {
            lock (_eventLock)
            {
                if (ActivationSignalReceivedInternal != null)
                {
                    return true;
                }
                // The loop is about to end; clear the reference under the lock so the next
                // subscriber starts a new thread.
                _eventListenerThread = null;
                return false;
            }
        }
    }
}
