using System;
using Daldaren.Shared;

namespace Daldaren.Interfaces
{
    /// <summary>
    /// The services of a program's windows (parts 020 and 324 take its portal). Built in part 323.
    /// </summary>
    public interface IUIServices
    {
        IAppPortal AppPortal { get; }
    }

    /// <summary>
    /// A command step that ended, with the view router it ran in.
    /// </summary>
    public delegate void CommandStepCompleteDelegate(IViewRouter sender, CommandStep step);

    /// <summary>
    /// The program's portal: it finds and runs commands in a view, hands user input and property
    /// changes to the running command, and raises each command step that ends (a crash recovery
    /// swapping the views of a reloaded job, a scheme dialog's step, a macro answering prompts).
    /// </summary>
    public partial interface IAppPortal
    {
        void RaiseCommandStepComplete(CommandStep step, object sender = null);

        /// <summary>
        /// Raised when a command step ends (part 020's windows, part 332's macro steps listen).
        /// </summary>
        event CommandStepCompleteDelegate CommandStepComplete;

        /// <summary>
        /// The command of the id that the view router's view offers; false when there is none.
        /// </summary>
        bool TryGetCommandFromGuid(Guid commandID, IViewRouter viewRouter, out Command command);

        /// <summary>
        /// Runs the command in the view router's view.
        /// </summary>
        void DoCommand(Command command, IViewRouter viewRouter);

        /// <summary>
        /// Fills the arguments with the commands the view router's view offers.
        /// </summary>
        void UICommands(UICommandArgs args, IViewRouter viewRouter);

        /// <summary>
        /// Hands the user's input to the running command of the view router's view.
        /// </summary>
        void ProcessInputEvent(ref UserInput input, IViewRouter viewRouter);

        /// <summary>
        /// Hands a press or release of a mouse button to the running command of the view router's view.
        /// </summary>
        void ProcessMouseButton(ref UserInput input, IViewRouter viewRouter);

        /// <summary>
        /// Hands a move of the mouse to the running command of the view router's view.
        /// </summary>
        void ProcessMouseMove(ref UserInput input, IViewRouter viewRouter);

        /// <summary>
        /// Hands a key to the view router's view (its shortcut's command, or the running command).
        /// </summary>
        void ProcessKeyInput(ref UserKeyInput input, IViewRouter viewRouter);

        /// <summary>
        /// Hands the step's changed property values to the running command.
        /// </summary>
        void ProcessPropertyValueChange(CommandStep step, IViewRouter viewRouter);
    }
}
