using Daldaren.Shared;

// What the main program (part 020's Program and CommandInterface) asks of the window services:
// taking its own command handlers, hearing that its start is done, and all the commands it can
// place on its ribbons (written from their callers; no part declares them).
namespace Daldaren.Interfaces
{
    public partial interface IUIServices
    {
        /// <summary>
        /// Takes the program's own command handlers (its file, view, zoom ... commands), routed
        /// beside the entity managers' commands, and what runs their long (asynchronous) steps.
        /// </summary>
        void AddLocalCommandHandlers(ICommandHandler[] handlers, IAsyncStepExecutor asyncStepExecutor);

        /// <summary>
        /// Tells the services that the program's windows are made and its handlers given.
        /// </summary>
        void UIClientInitializationIsComplete();

        /// <summary>
        /// Every command of the program (the local handlers' and the managers'), as the ribbon
        /// customization lists them.
        /// </summary>
        CommandArray GetAllCommands();
    }
}
