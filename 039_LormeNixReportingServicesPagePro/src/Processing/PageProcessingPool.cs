/*
 * Runs preview deliveries in the background, one queued scheme (a delivery processor plus a
 * watermark) at a time. AddScheme queues a scheme and starts the worker when it is idle. OnDoWork
 * then calls ProcessPages, which hooks the processor's events and calls DeliverPreview. The event
 * handlers turn pages into thumbnails, gather error text and the highest severity in fields shared
 * by all schemes, pass on cancellation, and send everything through ReportProgress. When a run
 * completes, OnRunWorkerCompleted dequeues and starts the next scheme, unless the run was
 * cancelled, which empties the queue.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;
using System.Threading;

using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.Exceptions;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.Services.DeliveryService;
using LormeNix.Reporting.ReportEngine.Constants;

namespace LormeNix.Reporting.Services.PageProcessingService.Processing
{
  [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]
  public class PageProcessingPool : BackgroundWorker
  {
    /// <summary>
    /// Holds only the pending schemes; the running scheme has already been dequeued into
    /// _currProcessingScheme.
    /// </summary>
    private Queue<ProcessingScheme> _pageProcessingQueue;
    /// <summary>
    /// Read on the worker thread by ProcessPages for the processor and by OnPageCompleted for the
    /// watermark.
    /// </summary>
    private ProcessingScheme _currProcessingScheme;
    /// <summary>
    /// Error text for every report and error-log event so far; sent whole with each report, error
    /// and scheme feedback.
    /// </summary>
    private StringBuilder _errorAccumulator;
    private int _errorMaximumSeverity;

    //Performance tracking
    private DateTime _pageCreationStart;
    /// <summary>
    /// Set and read only by the DEBUG-conditional trace methods below.
    /// </summary>
    private DateTime _lastTimeStamp;

    #region Ctor

    /// <summary>
    /// Constructor
    /// </summary>
    public PageProcessingPool()
    {
      _errorMaximumSeverity = 0;
      _errorAccumulator = new StringBuilder();
      _pageProcessingQueue = new Queue<ProcessingScheme>();
      // ReportProgress throws InvalidOperationException unless this is set, and CancelAsync does
      // the same without cancellation support.
      WorkerReportsProgress = true;
      WorkerSupportsCancellation = true;
    }
    #endregion Ctor

    #region Public Methods

    /// <summary>
    /// Adds a Processing scheme that is to be processed.  If not already busy will automatically start processing.
    /// </summary>
    /// <param name="deliveryProcessor">Delivery processor</param>
    /// <param name="watermark">The watermark to use</param>
    public void AddScheme(IDeliveryProcessor deliveryProcessor, string watermark)
    {
      var processingScheme = new ProcessingScheme(deliveryProcessor, watermark);
      _pageProcessingQueue.Enqueue(processingScheme);

      // A second scheme added while one runs stays queued; ProcessPagesCompleted picks it up when
      // the current run completes.
      if (_pageProcessingQueue.Count == 1 && !IsBusy)
      {
        // Dequeued before RunWorkerAsync so the worker thread finds the scheme already set.
        _currProcessingScheme = _pageProcessingQueue.Dequeue();
        RunWorkerAsync();
      }
    }

    /// <summary>
    /// Performs processing of the pages in a background thread
    /// </summary>
    protected override void OnDoWork(DoWorkEventArgs e)
    {
      // Saved so the finally block can put the worker thread's priority and UI culture back after
      // the run.
      var previousPriority = Thread.CurrentThread.Priority;
      var previousUICulture = Thread.CurrentThread.CurrentUICulture;

      Thread.CurrentThread.Priority = ThreadPriority.BelowNormal;

      //Use the current culture for the resources of the worker thread.
      Thread.CurrentThread.CurrentUICulture = CultureInfo.CurrentCulture;
      try
      {
        ProcessPages();
      }
      catch (Exception ex)
      {
        // The exception is stored as the result and sent as progress instead of being rethrown, so
        // RunWorkerCompleted sees no Error and still chains to the next scheme.
        e.Result = ex;
        ReportProgress(100, ex);
      }
      finally
      {
        Thread.CurrentThread.Priority = previousPriority;
        Thread.CurrentThread.CurrentUICulture = previousUICulture;
      }

      // Marking the run cancelled makes OnRunWorkerCompleted drop all pending schemes.
      if (CancellationPending)
      {
        e.Cancel = true;
        return;
      }
    }

    /// <summary>
    /// Called when the background worker process has completed.
    /// </summary>
    /// <param name="e"></param>
    protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
    {
      // Subscribers get RunWorkerCompleted before the next scheme is started.
      base.OnRunWorkerCompleted(e);

      if (e.Cancelled)
      {
        _pageProcessingQueue.Clear();
        return;
      }

      ProcessPagesCompleted();
    }
    #endregion Public Methods

    #region Private Methods

    /// <summary>
    /// Runs the preview delivery of the current processing scheme.
    /// </summary>
    private void ProcessPages()
    {
      if (_currProcessingScheme != null)
      {
        // Handlers are attached each time a scheme runs, so they fire on the thread that raises
        // the processor's events.
        var deliveryProcessor = _currProcessingScheme.DeliveryProcessor;

        // subscribe to events
        deliveryProcessor.ReportStarted += OnReportStarted;
        deliveryProcessor.ReportFinished += OnReportFinished;
        deliveryProcessor.PageComplete += OnDeliveryPageComplete;
        deliveryProcessor.PageImported += OnDeliveryPageImported;
        deliveryProcessor.DeliveryFinished += OnDeliveryFinished;
        deliveryProcessor.ErrorLog += OnErrorLogUpdate;
        deliveryProcessor.AdditionalAttachments += OnDeliveryAdditionalAttachments;

        //set up loggers to handle delivery instrumentation logging
        using (new DeliveryInstrumentationLogger(deliveryProcessor))
        {
          //Start the delivery
          deliveryProcessor.DeliverPreview();
        }
      }
    }

    void OnDeliveryPageImported(object sender, PageImportedDeliveryEventArgs e)
    {
      // Imported pages carry no runtime report, so only the processor is asked to cancel.
      ProcessCancellation(sender, null);

      // The imported page count marks the page as imported, so OnPageCompleted converts its size
      // to inches.
      OnPageCompleted(sender, new PageCompleteEventArgs(e.ImpliedOutputReportId, e.ImportedPage,
        e.ImportedPage.PageWidth, e.ImportedPage.PageHeight, !e.IsLastPage, e.ImportedPageCount));
    }

    void OnDeliveryAdditionalAttachments(object sender, AdditionalAttachmentsDeliveryEventArgs e)
    {
      ProcessCancellation(sender, null);

      // A count of 1 sends attachment pages down the same size-conversion path as imported pages.
      OnPageCompleted(sender, new PageCompleteEventArgs(e.ImpliedOutputReportId, e.AttachmentPage,
        e.AttachmentPage.PageWidth, e.AttachmentPage.PageHeight, !e.IsLastPage, 1));
    }

    void OnDeliveryPageComplete(object sender, PageDeliveryEventArgs e)
    {
      ProcessCancellation(sender, e.RuntimeReport);

      if (e.ReportPage != null)
      {
        OnPageCompleted(sender, new PageCompleteEventArgs(e.OutputReportId, e.ReportPage,
            e.ReportPage.PageWidth, e.ReportPage.PageHeight, !e.IsLastPage));
      }
    }

    private void OnReportStarted(object sender, ReportDeliveryEventArgs e)
    {
      ProcessCancellation(sender, e.RuntimeReport);
    }

    private void OnReportFinished(object sender, ReportDeliveryEventArgs e)
    {
      ProcessCancellation(sender, e.RuntimeReport);

      // ErrorItems is used only when it is a List<string>; otherwise null is passed and
      // UpdateErrorLog adds nothing.
      if (e.RuntimeReport != null)
      {
        Report runtimeReport = e.RuntimeReport;

        var errorReportResult = runtimeReport.ErrorItems as List<string>;
        UpdateErrorLog(runtimeReport.Name, errorReportResult, runtimeReport.Log.MaxSeverity);
      }

      if (!CancellationPending)
      {
        ReportProgress(100, new ReportProcessingFeedback(e.RuntimeReport, null, _errorAccumulator.ToString(),
            _errorMaximumSeverity));
      }
    }

    /// <summary>
    /// Appends an "origin:" line, then one line per error, with a blank line before it if text
    /// already exists. For example, "A:" and "x" followed by origin B with ["y"] gives "A:", "x",
    /// "", "B:", "y". Severity is raised only when errorItems is not null.
    /// </summary>
    private void UpdateErrorLog(string origin, List<string> errorItems, int maxSeverity)
    {
      if (errorItems != null)
      {
        if (_errorAccumulator.Length > 0)
        {
          _errorAccumulator.AppendLine();
        }

        _errorAccumulator.Append(origin);
        _errorAccumulator.AppendLine(":");
        // An empty list still records the header and the severity.
        if (errorItems.Count > 0)
        {
          foreach (string err in errorItems)
          {
            _errorAccumulator.AppendLine(err);
          }
        }
        _errorMaximumSeverity = Math.Max(_errorMaximumSeverity, maxSeverity);
      }
    }

    private void OnErrorLogUpdate(object sender, ErrorLogEventArgs e)
    {
      UpdateErrorLog(e.Origin, e.ErrorStrings, e.MaxSeverity);

      if (!CancellationPending)
      {
        ReportProgress(100, new ReportProcessingFeedback(null, null, _errorAccumulator.ToString(),
            _errorMaximumSeverity));
      }
    }

    /// <summary>
    /// A failed delivery gives no scheme feedback.
    /// </summary>
    void OnDeliveryFinished(object sender, DeliveryEventArgs e)
    {
      ProcessCancellation(sender, null);

      if (!CancellationPending)
      {
        // Only a delivery that did not fail is reported as finished.
        if (e.State != DeliveryState.Failed)
        {
          ReportProgress(100, new SchemeProcessingFeedback(_errorAccumulator.ToString(), _errorMaximumSeverity));
        }
      }
    }

    /// <summary>
    /// Runs at the start of the delivery handlers. While a cancellation is pending, it asks the
    /// processor and the runtime report to stop and sends a ProcessingAbortException as progress;
    /// otherwise it does nothing.
    /// </summary>
    private void ProcessCancellation(object sender, Report runtimeReport)
    {
      if (CancellationPending)
      {
        var deliveryProcessor = sender as IDeliveryProcessor;
        if (deliveryProcessor != null)
        {
          deliveryProcessor.RequestCancellation();
        }

        if (runtimeReport != null)
        {
          runtimeReport.IsCancellationPending = true;
        }

        //Report the cancellation to the subscribers
        ReportProgress(100, new ProcessingAbortException(ReportingResourceHelper.GetResourceString(
            "PageProcessing_UserCancelRequest")));
      }
    }

    private void OnPageCompleted(object sender, PageCompleteEventArgs e)
    {
      if (e.CompletedPage != null)
      {
        try
        {
          var pageThumbnail = new PageThumbnail(false, 0.14f, e.Width, e.Height,
              e.CompletedPage, _currProcessingScheme.Watermark)
          {
            OutputReportId = e.OutputReportId,
            OrgPage = {TurnOnPageChangedEvent = true}
          };

          // Only imported and attachment pages set this count; their width and height are
          // converted from points to inches.
          if (e.ImportedPageCount != null)
          {
            pageThumbnail.PageWidth = RSize.ConvertDouble(e.Width, RSizeUnit.Points, RSizeUnit.Inches);
            pageThumbnail.PageHeight = RSize.ConvertDouble(e.Height, RSizeUnit.Points, RSizeUnit.Inches);
            pageThumbnail.ImportedPageCount = e.ImportedPageCount;
          }

          // Page feedback uses a progress of 10, while report, error, scheme and abort feedback
          // use 100.
          ReportProgress(10, new PageProcessingFeedback(pageThumbnail, e.HasMore));
        }
        catch (InvalidOperationException)
        {
          // Ignore the exception caught due to a case when Background report is cancelled.
        }
      }
    }

    private void ProcessPagesCompleted()
    {
      if (_pageProcessingQueue.Count == 0)
      {
        return;
      }

      // RunWorkerCompleted is raised after the worker stops being busy, so RunWorkerAsync can
      // start the next scheme here.
      _currProcessingScheme = _pageProcessingQueue.Dequeue();

      if (_currProcessingScheme != null)
      {
        RunWorkerAsync();
      }
    }

    /// <summary>
    /// Calls to these trace methods are compiled away unless DEBUG is defined.
    /// </summary>
    [Conditional("DEBUG")]
    private void TraceProgressStart()
    {
      _pageCreationStart = DateTime.UtcNow;
      _lastTimeStamp = _pageCreationStart;

      Trace.Write(_pageCreationStart.ToString("hh:mm:ss:fff"));
      Trace.WriteLine(" - ProcessPages starting");
    }

    [Conditional("DEBUG")]
    private void TraceProgress(string message)
    {
      var lapTime = DateTime.UtcNow;
      // Time since the previous trace call, or since TraceProgressStart for the first one.
      var tSpan = lapTime - _lastTimeStamp;

      Trace.Write(lapTime.ToString("hh:mm:ss:fff"));
      Trace.Write(message);
      Trace.WriteLine(tSpan.ToString());

      _lastTimeStamp = lapTime;
    }

    [Conditional("DEBUG")]
    private void TraceProgressEnd()
    {
      DateTime end = DateTime.UtcNow;
      TimeSpan difference = end - _pageCreationStart;

      Trace.Write(end.ToString("hh:mm:ss:fff"));
      Trace.Write(" - Background page generation completed, total duration: ");
      Trace.WriteLine(difference.ToString());
    }


    #endregion Private Methods

    #region Nested Types

    /// <summary>
    /// Private class to retain processing scheme related state
    /// </summary>
    private class ProcessingScheme
    {
      private IDeliveryProcessor _deliveryProcessor;
      private string _watermark;

      public IDeliveryProcessor DeliveryProcessor
      {
        get { return _deliveryProcessor; }
      }

      public string Watermark
      {
        get { return _watermark; }
      }

      public ProcessingScheme(IDeliveryProcessor deliveryProcessor, string watermark)
      {
        _deliveryProcessor = deliveryProcessor;
        _watermark = watermark;
      }
    }
    #endregion Nested Types
  }
}
