namespace LormeNix.Reporting.Helper.HeadlessProcessing {
  /// <summary>Possible states of processing for remote request.</summary>
  public enum HeadlessProcessingStatus {
    /// <summary>The status of the remote request is unknown.</summary>
    NotRecognised = 0,
    /// <summary>The request is queued for processing.</summary>
    Queued,
    /// <summary>The request is being submitted to the server to begin processing.</summary>
    Submitting,
    /// <summary>The request submission procedure has failed.</summary>
    SubmitFailed,
    /// <summary>The request has been submitted to the server to begin processing.</summary>
    Submitted,
    /// <summary>The request is being processed on the server.</summary>
    Processing,
    /// <summary>The request has failed to be processed properly.</summary>
    ProcessingFailed,
    /// <summary>The request completed processing successfully.</summary>
    Completed,
    /// <summary>The request completed processing with warnings.</summary>
    CompletedWithWarnings
  }
}
