using MacroHelpers.UserTest;

namespace MacroHelpers
{
    /// <summary>
    /// A recorded macro: its steps and data for replay and saving.
    /// </summary>
    public interface IMacro
    {
        /// <summary>
        /// Test steps, to let the user run through the given macro in a controlled manner. 
        /// </summary>
        TestStep[] TestStep { get; }

        /// <summary>
        /// Person whomade the macro
        /// </summary>
        string CreatedBy { get; set; }

        /// <summary>
        /// used for any notes about test anomalies.
        /// </summary>
        string TestNotes { get; set; }

        /// <summary>
        /// Makes sure anything needed to set up for a playback is completed. 
        /// Used when skipping to the middle of the macro. 
        /// </summary>
        void ResetForPlayback();

        /// <summary>
        /// called right before saving.
        /// After using setup for playback.
        /// Cleans the macro data to make it smaller in size.
        /// </summary>
        void CleanBeforeSave();
    }
}
