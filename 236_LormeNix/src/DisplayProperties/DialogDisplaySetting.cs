namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// Where dialogs open (ViewProperties.DialogDisplaySetting): centred on the active frame, or on
    /// their parent (value 1, as part 103 reads it).
    /// </summary>
    public enum DialogDisplaySetting
    {
        CenterOnFrame = 0,
        CenterOnParent = 1,
    }
}
