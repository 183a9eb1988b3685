namespace LormeNix.Reporting.Helper.HeadlessProcessing {
  using System;
  /// <summary>Signature for handling headless state changed events.</summary>
  /// <param name="sender">The object sending the event.</param>
  /// <param name="e">Information about the event and associated state.</param>
  public delegate void HeadlessStateChangedEventHandler(Object sender, HeadlessStateChangedEventArgs e);
}
