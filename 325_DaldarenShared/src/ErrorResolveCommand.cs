namespace Daldaren.Shared
{
    /// <summary>
    /// A command that resolves a message or an interference shown in the job by the solution it
    /// names (part 323's ErrorResolveUtility shows and enables it for what is selected).
    /// </summary>
    public class ErrorResolveCommand : Command
    {
        /// <summary>
        /// The solutions the error resolve commands apply.
        /// </summary>
        public enum ErrorSolutions
        {
            AttachWalls,
            StudConnected,
            PostInterferenceWithStud
        }

        public ErrorSolutions ErrorType { get; set; }
    }
}
