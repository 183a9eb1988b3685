using Daldaren.Shared;

// The program settings grid as part 020's settings commands ask the service manager for it
// (written from their callers; no part declares it).
namespace Daldaren.Interfaces
{
    public partial interface IServices
    {
        /// <summary>
        /// Without applyResults, fills the step's modal grid with the program's settings (a list
        /// of them, each offering the list's default action); with it, makes the grid's settings
        /// the program's own unless the user cancelled.
        /// </summary>
        void ProgramSettingsPropertyGrid(CommandStep step, bool applyResults);
    }
}
