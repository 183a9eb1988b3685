namespace LormeNix.MaterialManagement.Resources
{
    /// <summary>
    /// Contains all constant messages to be used throughout the package.
    /// </summary>
    public class Messages
    {
        /// <summary>
        /// Error Message : Input parameters cannot be null.
        /// </summary>
        public const string Message_Error_ArgumentNullException = "Input parameters cannot be null.";
    }
}
