// Written from its callers (part 020's FileCommandHandler and MainFrame), which no part declares:
// the kind of save after which the host triggers the mirrors (RenreRioManager.TriggerDoMirror).
namespace Daldaren.Interfaces
{
    /// <summary>How a job was saved before its mirrors were triggered.</summary>
    public enum SaveType
    {
        // Saved under its own name.
        Save,
        // Saved under a new name (the old one is handed on with it).
        SaveAs,
        // Saved as a new version of the job (MainFrame.SaveFile).
        NewVersion,
    }
}
