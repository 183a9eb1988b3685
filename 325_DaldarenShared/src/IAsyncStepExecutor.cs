namespace Daldaren.Shared
{
    /// <summary>
    /// What runs a long command step (an AsyncStep) for the commands: the main program hands its
    /// executor to the command handlers (UIServices.AddLocalCommandHandlers), which shows the step's
    /// progress form modally until the step ends or is cancelled.
    /// </summary>
    public interface IAsyncStepExecutor
    {
        void Execute(AsyncStep step);
    }
}
