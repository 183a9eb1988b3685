using System.Runtime.InteropServices;

namespace LormeNix.Materials.View
{
    /// <summary>
    /// The Windows calls of the symbol editor.
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// Moves the mouse pointer to the screen point.
        /// </summary>
        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool SetCursorPos(int x, int y);
    }
}
