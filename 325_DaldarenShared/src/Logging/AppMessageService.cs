using System;

namespace Daldaren.Shared.Logging
{
    /// <summary>
    /// How serious a published error is.
    /// </summary>
    public enum ErrorLevel
    {
        MinorError,
        Warning,
        Error,
        // Part 332's macro runs (and part 013's order runs) report and sort by these.
        Fatal,
        InternalError,
        UserError,
        PerformanceAlert,
        Information,
        Obsolete
    }

    /// <summary>
    /// Publishes progress and error messages to whoever listens (the program's status bar and
    /// message list).
    /// </summary>
    public static class AppMessageService
    {
        /// <summary>
        /// Progress in percent and its text; Finished publishes -1 and an empty text.
        /// </summary>
        public static event Action<int, string> ProgressUpdated;

        public static event Action<ErrorLevel, string, string> ErrorPublished;

        public static void Publish_ProgressUpdate(int percent, string text)
        {
            ProgressUpdated?.Invoke(percent, text);
            progressMessageHandlers?.Invoke(new AppProgressMessage(percent, text));
        }

        public static void Publish_ProgressUpdate_Finished()
        {
            Publish_ProgressUpdate(-1, string.Empty);
        }

        /// <summary>
        /// The category (e.g. "MAT", part 332) names where the message comes from; listeners get
        /// the level, the title and the description.
        /// </summary>
        public static void Publish_ErrorMessage_WithDescription(ErrorLevel level, string title, string description, string category = null)
        {
            ErrorPublished?.Invoke(level, title, description);
            errorMessageHandlers?.Invoke(new AppErrorMessage(level, title, description), category);
        }

        /// <summary>
        /// Publishes a message without a description; the calling application's id (e.g. "MAT",
        /// part 332's macro runs) names where it comes from.
        /// </summary>
        public static void Publish_ErrorMessage(ErrorLevel level, string message, string callingAppID = null)
        {
            Publish_ErrorMessage_WithDescription(level, message, null, callingAppID);
        }

        private static ErrorMessageHandler errorMessageHandlers;

        /// <summary>
        /// Has the handler called with each error message published from now on.
        /// </summary>
        public static void Subscribe_ErrorMessages(ErrorMessageHandler handler)
        {
            errorMessageHandlers += handler;
        }

        public static void UnSubscribe_ErrorMessages(ErrorMessageHandler handler)
        {
            errorMessageHandlers -= handler;
        }

        private static Action<IProgressMessage> progressMessageHandlers;

        /// <summary>
        /// Has the handler called with each progress update published from now on (the program's
        /// status bar shows them).
        /// </summary>
        public static void Subscribe_ProgressMessages(Action<IProgressMessage> handler)
        {
            progressMessageHandlers += handler;
        }

        public static void UnSubscribe_ProgressMessages(Action<IProgressMessage> handler)
        {
            progressMessageHandlers -= handler;
        }
    }

    /// <summary>
    /// An error message as it is published: its level, text and description.
    /// </summary>
    public class AppErrorMessage : IErrorMessage
    {
        public AppErrorMessage(ErrorLevel severity, string message, string description)
        {
            Severity = severity;
            Message = message;
            Description = description;
        }

        public ErrorLevel Severity { get; }

        public string Message { get; }

        public string Description { get; }
    }

    /// <summary>
    /// Called with each published error message and the id of the application that published it.
    /// </summary>
    public delegate void ErrorMessageHandler(IErrorMessage message, string callingAppID);
}
