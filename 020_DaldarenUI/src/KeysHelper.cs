/*
 * Maps each PanZoomHotkey value to the WinForms modifier Keys combination by OR-ing the Shift,
 * Control and Alt flags, so the result can be compared with modifier state.
 */
using static Daldaren.Shared.DisplayProperties.PanZoomProperties;
using System;
using System.Windows.Forms;

namespace Daldaren.UI
{
    /// <summary>
    /// Помощник по работе с клавиатурой
    /// </summary>
    public static class KeysHelper
    {
        /// <summary>
        /// Конвертация значения горячей клавиши к Enum'у клавиатурных операций
        /// </summary>
        /// <param name="hotkey">Горячая клавиша</param>
        /// <returns>Перечисление клавиатурных операций</returns>
        public static Keys PanZoomHotkeyToKeys(PanZoomHotkey hotkey)
        {
            switch (hotkey)
            {
                case PanZoomHotkey.NONE:
                    return Keys.None;

                case PanZoomHotkey.ALT:
                    return Keys.Alt;

                case PanZoomHotkey.CONTROL:
                    return Keys.Control;

                case PanZoomHotkey.SHIFT:
                    return Keys.Shift;

                case PanZoomHotkey.SHIFT_ALT:
                    return Keys.Shift | Keys.Alt;

                case PanZoomHotkey.SHIFT_CONTROL:
                    return Keys.Shift | Keys.Control;

                case PanZoomHotkey.CONTROL_ALT:
                    return Keys.Control | Keys.Alt;

                case PanZoomHotkey.SHIFT_CONTROL_ALT:
                    return Keys.Shift | Keys.Control | Keys.Alt;

                // Any value outside the eight listed cases, such as an unnamed value cast from an
                // int, returns Keys.None just like NONE, so callers cannot tell the two apart.
                default:
                    return Keys.None;
            }
        }
    }
}
