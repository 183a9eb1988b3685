namespace LormeNix.ConnectionDesign.Interfaces
{
    /// <summary>
    /// The hanger editor's user options (HangerEditorOptions, part 130), kept as a setting by the hanger
    /// data cache. Callers use that class.
    /// </summary>
    public interface IHangerEditorOptions
    {
    }
}
