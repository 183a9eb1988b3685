using Daldaren.Shared;

namespace Daldaren.Interfaces
{
    /// <summary>
    /// The services of a program's windows (parts 020 and 324 take its portal).
    /// </summary>
    public interface IUIServices
    {
        IAppPortal AppPortal { get; }
    }

    /// <summary>
    /// The program's portal: a command step that ends outside a view (a crash recovery swapping the
    /// views of a reloaded job, a scheme dialog's step) is raised through it to the program.
    /// </summary>
    public interface IAppPortal
    {
        void RaiseCommandStepComplete(CommandStep step, object sender = null);
    }
}
