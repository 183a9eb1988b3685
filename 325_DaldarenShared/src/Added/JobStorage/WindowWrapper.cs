using System;

namespace Daldaren.Shared
{
    /// <summary>
    /// The program's main window, which the program sets at its start; dialogs and reports take it
    /// as their owner.
    /// </summary>
    public static class WindowWrapper
    {
        public static IntPtr MainframeHandle { get; set; }
    }
}
