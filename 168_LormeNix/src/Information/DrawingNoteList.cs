using System;
using LormeNix.Defaults;

namespace LormeNix.Information
{
    /// <summary>
    /// Define DrawingNoteList class.
    /// </summary>
    [Serializable]
    public class DrawingNoteList : ExtendedList<DrawingNote>
    {
    }
}
