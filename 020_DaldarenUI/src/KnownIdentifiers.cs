namespace Daldaren.UI
{
    /// <summary>
    /// Names by which the program knows its own command handlers in the commands' invariant names
    /// (the cloud browser view passes on only the keys of the cloud command handler's commands).
    /// </summary>
    internal static class KnownIdentifiers
    {
        /// <summary>
        /// The cloud browser view's command handler (back, forward, refresh).
        /// </summary>
        public const string NimbusCommandHandler = nameof(LocalCommandHandlers.NimbusCommandHandler);
    }
}
