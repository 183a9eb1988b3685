// The service manager's members part 020's main frame and settings commands call on closing and
// after the materials dialog (written from their callers; no part declares them).
namespace Daldaren.Interfaces
{
    public partial interface IServices
    {
        /// <summary>
        /// Writes the program settings marked to be saved on close into the user's stored program
        /// settings.
        /// </summary>
        void SaveCachedProgramSettings();

        /// <summary>
        /// Prices the open jobs' material lists again with the costs as they are now (after the
        /// materials dialog changed them).
        /// </summary>
        void UpdateCosts();
    }
}
