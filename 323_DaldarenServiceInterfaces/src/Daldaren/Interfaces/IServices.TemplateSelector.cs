using Daldaren.Shared;

// The template selector of a new job as part 020's TalmeRa commands ask the service manager for it
// (written from their callers; no part declares it).
namespace Daldaren.Interfaces
{
    public partial interface IServices
    {
        /// <summary>
        /// Without applyResults, fills the step's modal grid with the choice of the current
        /// facility's job templates (the current one chosen when it is among them); with it, makes
        /// the chosen template the one new jobs take.
        /// </summary>
        void TemplateSelectorPropertyGrid(CommandStep step, bool applyResults);
    }
}
