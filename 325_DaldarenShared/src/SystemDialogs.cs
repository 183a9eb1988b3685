namespace Daldaren.Shared
{
    /// <summary>
    /// The program's own dialogs a command step can ask the program to open when it is done with it:
    /// the licence's serial number (part 020's scheme commands open the library manager for it) and the
    /// framing library set-up (part 088's auto-frame asks for it).
    /// </summary>
    public enum SystemDialogType
    {
        None,
        SerialNumber,
        FramingCloud
    }

    public partial class CommandStep
    {
        /// <summary>
        /// The program dialog the step asks to be opened (None: none).
        /// </summary>
        public SystemDialogType RequestedSystemDialog { get; set; }
    }
}
