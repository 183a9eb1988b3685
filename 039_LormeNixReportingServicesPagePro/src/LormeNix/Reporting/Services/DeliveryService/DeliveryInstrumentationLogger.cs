/*
 * Listens to a delivery processor's lifecycle events and turns each start/finish pair into plain
 * and timed messages in the Delivery category of the shared InstrumentationManager. Each start
 * handler stores a UTC start time and the current name, and the matching finish handler logs the
 * milliseconds elapsed since that stored time. Every timestamp taken also moves _lastTimeStamp, so
 * page timings run from whichever start or finish event came last. Handlers are attached in the
 * constructor only when logging is on at that moment, and disposing detaches them and drops the
 * processor reference.
 */
using System;
using LormeNix.Reporting.ReportEngine.Helpers;
using LormeNix.Reporting.Services.PageProcessingService.Processing;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.Services.DeliveryService
{
    public class DeliveryInstrumentationLogger : BaseDisposable
    {
        /// <summary>
        /// Cleared on dispose; the null check in DisposeOfManagedResources then makes a repeated
        /// call skip the removal.
        /// </summary>
        private IDeliveryProcessor _deliveryProcessor;
        /// <summary>
        /// Each level (delivery, report, command) keeps one start time and one name, so a second
        /// start at the same level before its finish overwrites the first.
        /// </summary>
        private DateTime _deliveryStart;
        private string _currentSchemeName;
        private DateTime _reportStart;
        private string _currentReportName;
        private DateTime _commandStart;
        private string _currentCommandName;
        private DateTime _InstrumentationStart;
        /// <summary>
        /// Updated by both GetStartTime and GetInterval; it is the baseline for page-complete
        /// timings.
        /// </summary>
        private DateTime _lastTimeStamp;
        /// <summary>
        /// Set only when handlers were actually attached, so RemoveInstrumentation unsubscribes
        /// just what was subscribed.
        /// </summary>
        private bool _instrumentationAdded;

        public DeliveryInstrumentationLogger(IDeliveryProcessor deliveryProcessor)
        {
            _deliveryProcessor = deliveryProcessor;
            // Subscription happens only here; if logging is off now, this instance logs nothing
            // even if logging is turned on later.
            AddInstrumentation();
        }

        protected override void DisposeOfManagedResources()
        {
            if (_deliveryProcessor != null)
            {
                RemoveInstrumentation();
                _deliveryProcessor = null;
            }
        }

        private void AddInstrumentation()
        {
            if (InstrumentationManager.Instance.IsLogging)
            {
                if (_deliveryProcessor != null)
                {
                    _deliveryProcessor.DeliveryStarted += LogDeliveryStart;
                    _deliveryProcessor.ReportStarted += LogReportStarted;
                    _deliveryProcessor.PageComplete += LogPageComplete;
                    _deliveryProcessor.ReportFinished += LogReportFinished;
                    _deliveryProcessor.DeliveryFinished += LogDeliveryFinish;
                    _deliveryProcessor.ProcessingCommandStarted += LogProcessingCommandStarted;
                    _deliveryProcessor.ProcessingCommandFinished += LogProcessingCommandFinished;
                    _deliveryProcessor.InstrumentationLog += ProcessInstrumentationLog;
                    _instrumentationAdded = true;
                }
            }
        }

        private void RemoveInstrumentation()
        {
            // Detaches whatever AddInstrumentation attached, whether or not logging is still on.
            if (_instrumentationAdded)
            {
                if (_deliveryProcessor != null)
                {
                    _deliveryProcessor.DeliveryStarted -= LogDeliveryStart;
                    _deliveryProcessor.ReportStarted -= LogReportStarted;
                    _deliveryProcessor.PageComplete -= LogPageComplete;
                    _deliveryProcessor.ReportFinished -= LogReportFinished;
                    _deliveryProcessor.DeliveryFinished -= LogDeliveryFinish;
                    _deliveryProcessor.ProcessingCommandStarted -= LogProcessingCommandStarted;
                    _deliveryProcessor.ProcessingCommandFinished -= LogProcessingCommandFinished;
                    _deliveryProcessor.InstrumentationLog -= ProcessInstrumentationLog;
                    _instrumentationAdded = false;
                }
            }
        }

        private void LogDeliveryStart(object sender, DeliveryEventArgs e)
        {
            _deliveryStart = GetStartTime();
            _currentSchemeName = e.SchemeName;
            InstrumentationManager.Instance.AddMessage(InstrumentationManager.Category.Delivery, "Delivery of " + _currentSchemeName + " started");
        }

        private void LogDeliveryFinish(object sender, DeliveryEventArgs e)
        {
            // Uses the scheme name stored at start rather than the one in e.
            InstrumentationManager.Instance.AddTimedMessage(InstrumentationManager.Category.Delivery, "Delivery of " + _currentSchemeName, GetInterval(_deliveryStart));
        }

        private void LogReportStarted(object sender, ReportDeliveryEventArgs e)
        {
            _reportStart = GetStartTime();
            _currentReportName = e.RuntimeReport.Name;
            InstrumentationManager.Instance.AddMessage(InstrumentationManager.Category.Delivery, "Starting report " + _currentReportName);
        }

        private void LogReportFinished(object sender, ReportDeliveryEventArgs e)
        {
            InstrumentationManager.Instance.AddTimedMessage(InstrumentationManager.Category.Delivery, "Report " + _currentReportName, GetInterval(_reportStart));
        }

        private void LogPageComplete(object sender, PageDeliveryEventArgs e)
        {
            // Measures from the last timestamp taken by any handler: report starts at 0 ms, first
            // page completes at 120 ms and logs 120, next page at 200 ms logs 80.
            InstrumentationManager.Instance.AddTimedMessage(InstrumentationManager.Category.Delivery, "Page generation", GetInterval(_lastTimeStamp));
        }

        private void LogProcessingCommandStarted(object sender, ProcessingCommandEventArgs e)
        {
            _commandStart = GetStartTime();
            _currentCommandName = e.CommandName;
            InstrumentationManager.Instance.AddMessage(InstrumentationManager.Category.Delivery, "Starting processing command " + _currentCommandName);
        }

        private void LogProcessingCommandFinished(object sender, ProcessingCommandEventArgs e)
        {
            InstrumentationManager.Instance.AddTimedMessage(InstrumentationManager.Category.Delivery, "Processing command " + _currentCommandName, GetInterval(_commandStart));
        }

        /// <summary>
        /// A single event can close the current timed span and open a new one: the message is
        /// logged first, then the start flag resets the span's start time.
        /// </summary>
        private void ProcessInstrumentationLog(object sender, InstrumentationLogEventArgs e)
        {
            // With an empty message nothing is logged, but StartTimedEvent still restarts the
            // span.
            if (!string.IsNullOrEmpty(e.MessageToLog))
            {
                if (e.EndTimedEvent)
                {
                    InstrumentationManager.Instance.AddTimedMessage(InstrumentationManager.Category.Delivery, e.MessageToLog, GetInterval(_InstrumentationStart));
                }
                else
                {
                    InstrumentationManager.Instance.AddMessage(InstrumentationManager.Category.Delivery, e.MessageToLog);
                }
            }

            if (e.StartTimedEvent)
            {
                _InstrumentationStart = GetStartTime();
            }
        }

        private DateTime GetStartTime()
        {
            _lastTimeStamp = DateTime.UtcNow;
            return _lastTimeStamp;
        }

        /// <summary>
        /// Elapsed time is cast to int, dropping the fraction: 1234.9 ms gives 1234.
        /// </summary>
        private int GetInterval(DateTime start)
        {
            _lastTimeStamp = DateTime.UtcNow;
            return (Int32)(_lastTimeStamp - start).TotalMilliseconds;
        }
    }
}
