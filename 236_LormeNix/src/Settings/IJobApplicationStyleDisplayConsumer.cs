namespace LormeNix.Settings
{
  /// <summary>
  /// Used for telling the library browser the job application style to tell what to display
  /// </summary>
  public interface IJobApplicationStyleDisplayConsumer {
    /// <summary>
    /// Settable so the browser can be told after construction which job style it is showing.
    /// </summary>
    JobApplicationStyle JobApplicationStyle { get; set; }
  }
}
