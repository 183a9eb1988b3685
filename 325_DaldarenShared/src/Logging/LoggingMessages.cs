namespace Daldaren.Shared.Logging
{
    /// <summary>
    /// A published error message as its listeners read it (AppMessageService's error handlers):
    /// its level, its text and its description.
    /// </summary>
    public interface IErrorMessage
    {
        ErrorLevel Severity { get; }

        string Message { get; }

        string Description { get; }
    }

    /// <summary>
    /// A published progress update as its listeners read it (the status bar): the percentage done
    /// (-1 when finished) and the text shown with it.
    /// </summary>
    public interface IProgressMessage
    {
        int MajorPercent { get; }

        string MajorMessage { get; }
    }

    /// <summary>
    /// The progress update AppMessageService.Publish_ProgressUpdate sends to its subscribers.
    /// </summary>
    public class AppProgressMessage : IProgressMessage
    {
        public AppProgressMessage(int majorPercent, string majorMessage)
        {
            MajorPercent = majorPercent;
            MajorMessage = majorMessage ?? string.Empty;
        }

        public int MajorPercent { get; }

        public string MajorMessage { get; }
    }
}
