namespace Daldaren.UI
{
    /// <summary>
    /// The bits of DragEventArgs.KeyState (the Win32 MK_ flags) the ribbon customisation dialog
    /// tests while a command is dragged: SHIFT held nests the dropped command, CONTROL held copies it.
    /// </summary>
    internal enum MODIFIERKEY
    {
        SHIFT = 4,
        CONTROL = 8
    }
}
