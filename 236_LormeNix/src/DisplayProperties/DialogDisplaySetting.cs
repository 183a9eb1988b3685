namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// Where dialogs open (ViewProperties.DialogDisplaySetting): centred on the active frame, or on
    /// their parent (value 1, as part 103 reads it; parts 171 and 058 name it kStartAtMouse and
    /// DisplayAsParentForm, and centre the dialog on its parent for it too).
    /// </summary>
    public enum DialogDisplaySetting
    {
        CenterOnFrame = 0,
        CenterOnParent = 1,
    }
}
