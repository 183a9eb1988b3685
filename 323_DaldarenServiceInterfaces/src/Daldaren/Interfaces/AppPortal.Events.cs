using Daldaren.Shared;

// The portal's news of the commands it routes, which the main program's frame and its logging
// listen to (part 020's ApplicationFrame and LoggingCommandHandler), and the abort its frame asks
// for before it saves a job (written from their callers; no part declares them).
namespace Daldaren.Interfaces
{
    /// <summary>
    /// A command ended on a single click in the view router's view.
    /// </summary>
    public delegate void SingleClickCommandCompleteDelegate(IViewRouter viewRouter);

    /// <summary>
    /// The running command of the view router's view was aborted.
    /// </summary>
    public delegate void CommandAbortCompleteDelegate(IViewRouter viewRouter);

    /// <summary>
    /// The portal handed a user's input to the view router's view: how it came, whether a command
    /// took it, the input, and the command its shortcut started (null for none).
    /// </summary>
    public delegate void UserInputProcessingCompleteDelegate(IViewRouter viewRouter, InputType type, bool handled, ref UserInput input, Command shortcut);

    /// <summary>
    /// The portal handed a key to the view router's view: how it came, whether a command took it,
    /// the key, and the command its shortcut started (null for none).
    /// </summary>
    public delegate void KeyInputProcessingCompleteDelegate(IViewRouter viewRouter, InputType type, bool handled, ref UserKeyInput input, Command shortcut);

    /// <summary>
    /// The portal is about to route the command to the handler that runs it in the view router's
    /// view.
    /// </summary>
    public delegate void CommandRoutingBeginDelegate(Command command, IViewRouter viewRouter, IUserInput handler);

    public partial interface IAppPortal
    {
        /// <summary>
        /// Raised when a command ends on a single click.
        /// </summary>
        event SingleClickCommandCompleteDelegate SingleClickCommandComplete;

        /// <summary>
        /// Raised when the portal has handed a user's input (mouse or other) to a view.
        /// </summary>
        event UserInputProcessingCompleteDelegate UserInputProcessingComplete;

        /// <summary>
        /// Raised when the portal has handed a key to a view.
        /// </summary>
        event KeyInputProcessingCompleteDelegate KeyInputProcessingComplete;

        /// <summary>
        /// Raised when a running command has been aborted.
        /// </summary>
        event CommandAbortCompleteDelegate CommandAbortComplete;

        /// <summary>
        /// Raised before a command is routed to the handler that runs it.
        /// </summary>
        event CommandRoutingBeginDelegate CommandRoutingBegin;

        /// <summary>
        /// Aborts the command running in the view router's view (none running: nothing happens).
        /// </summary>
        void AbortCommand(IViewRouter viewRouter);
    }
}
