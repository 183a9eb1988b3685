namespace Daldaren.Shared.Enums
{
    /// <summary>
    /// How far an option (an elevation, a plan part or a combination of them) has come: not yet
    /// coded, shown as an overlay of the options it combines, modeled, or approved. The option
    /// manager shows it, with its image, and lets the user change it.
    /// </summary>
    public enum OptionState
    {
        [ImageArchive("optionManager.NotCoded.ico")]
        NotCoded,

        [ImageArchive("optionManager.Overlay.ico")]
        Overlay,

        [ImageArchive("optionManager.Modeled.ico")]
        Modeled,

        [ImageArchive("optionManager.Approved.ico")]
        Approved,
    }
}
