namespace Daldaren.Shared
{
    using LormeNix.ModelApp.Interfaces;

    /// <summary>
    /// Command arguments container.
    /// </summary>
    public sealed class UICommandArgs : IUICommandArgs
    {
        /// <summary>
        /// Class Constructor.
        /// </summary>
        /// <param name="viewType">Type information</param>
        public UICommandArgs(ViewType viewType) : this(viewType, false)
        {
        }

        /// <summary>
        /// Class Constructor
        /// </summary>
        /// <param name="viewType">The current view type.</param>
        /// <param name="forContextUse">Indicates command state update requires context menu reflecting update.</param>
        public UICommandArgs(ViewType viewType, bool forContextUse)
        {
            // Each instance gets its own new collections, so AllCommands is never null after
            // construction, and it cannot be replaced from outside because its setter is private.
            this.AllCommands = new CommandArray();
            // ChangedCommands is a separate collection from AllCommands and is never null either.
            this.ChangedCommands = new CommandArray();
            this.ViewType = viewType;
            // Set only here. The single-argument constructor passes false, so those updates are
            // not marked as context menu updates.
            this.ForContextUse = forContextUse;
        }

        /// <summary>
        /// Gets the collection of commands.
        /// </summary>
        public CommandArray AllCommands { get; private set; }

        /// <summary>
        /// Gets the collection of commands state.
        /// </summary>
        public CommandArray ChangedCommands { get; private set; }

        /// <summary>
        /// Gets the view type that is currently being displayed.
        /// </summary>
        public ViewType ViewType { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the Event PerformCommandStateUpdate is fired during performing the 
        /// context menu routine or not.
        /// </summary>
        public bool ForContextUse { get; private set; }
    }
}
