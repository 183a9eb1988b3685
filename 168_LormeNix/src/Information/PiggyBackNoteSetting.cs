using System;

namespace LormeNix.Information
{
    /// <summary>
    /// Defines whether to print a piggyback truss note on the output, and if so, under what circumstances.
    /// </summary>
    [Serializable]
    public enum PiggyBackNoteSetting
    {
        /// <summary>
        /// Print piggy back truss note, when this truss is on the fromward slope of girder truss with hip.
        /// </summary>
        Automatic,
        /// <summary>
        /// Do not print piggy back truss note.
        /// </summary>
        DontPrintNote,
        /// <summary>
        /// Always print piggy back truss note.
        /// </summary>
        PrintNote
    }
}
