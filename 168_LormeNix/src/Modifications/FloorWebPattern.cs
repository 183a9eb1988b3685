using System;

namespace LormeNix.Modifications
{
    /// <summary>
    /// Manual is -1 so Reset starts at 0; reordering shifts stored values.
    /// </summary>
    [Serializable]
    public enum FloorWebPattern
    {
        Manual = -1,
        Reset, //analysis modified, vertical webs added
        Warren,
        Kweb,
        Posi,
        Howe
    }
}
