using Daldaren.Shared;

// The facility settings grid and the grid of all settings as part 020's settings commands ask the
// service manager for them (written from their callers; no part declares them).
namespace Daldaren.Interfaces
{
    public partial interface IServices
    {
        /// <summary>
        /// Without applyResults, fills the step's modal grid with the settings of the current
        /// facility; with it, keeps the grid's settings as the facility's unless the user cancelled.
        /// </summary>
        void ManageFacilitySettingsPropertyGrid(CommandStep step, bool applyResults);

        /// <summary>
        /// Without applyResults, fills the step's modal grid with one list per kind of settings
        /// (the program's, the library's and the facility's, each named as the settings menu names
        /// it); with it, keeps each list's settings where they belong unless the user cancelled.
        /// </summary>
        void ManageAllSettingsPropertyGrid(CommandStep step, bool applyResults);
    }
}
