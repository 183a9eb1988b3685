/*
 * Extension methods map the editor show mode between DevExpress.Utils.EditorShowMode and the
 * LormeNix enum, pairing Default, MouseDown, MouseUp, Click and MouseDownFocused by name. Each
 * direction returns Default for any value outside those five. The output is therefore always a
 * named member of the target enum, and the five listed modes round-trip unchanged.
 */
namespace LormeNix.DevEx.Structure.Enums
{
    /// <summary>
    /// Converts DevExpress.Utils.EditorShowMode to LormeNixDevExEditorShowMode and vice versa.
    /// </summary>
    internal static class EditorShowModeEnumConverter
    {
        internal static LormeNixDevExEditorShowMode ConvertFromDevExpress(this DevExpress.Utils.EditorShowMode toConvert)
        {
            switch (toConvert)
            {
                case (DevExpress.Utils.EditorShowMode.Default): return LormeNixDevExEditorShowMode.Default;
                case (DevExpress.Utils.EditorShowMode.MouseDown): return LormeNixDevExEditorShowMode.MouseDown;
                case (DevExpress.Utils.EditorShowMode.MouseUp): return LormeNixDevExEditorShowMode.MouseUp;
                case (DevExpress.Utils.EditorShowMode.Click): return LormeNixDevExEditorShowMode.Click;
                case (DevExpress.Utils.EditorShowMode.MouseDownFocused): return LormeNixDevExEditorShowMode.MouseDownFocused;
            }

            // Falling back to Default instead of casting means a DevExpress mode with no case here
            // is not passed on. It reads as Default in LormeNix code and returns to DevExpress as
            // Default.
            return LormeNixDevExEditorShowMode.Default;
        }


        internal static DevExpress.Utils.EditorShowMode ConvertFromLormeNix(this LormeNixDevExEditorShowMode toConvert)
        {
            switch (toConvert)
            {
                case (LormeNixDevExEditorShowMode.Default): return DevExpress.Utils.EditorShowMode.Default;
                case (LormeNixDevExEditorShowMode.MouseDown): return DevExpress.Utils.EditorShowMode.MouseDown;
                case (LormeNixDevExEditorShowMode.MouseUp): return DevExpress.Utils.EditorShowMode.MouseUp;
                case (LormeNixDevExEditorShowMode.Click): return DevExpress.Utils.EditorShowMode.Click;
                case (LormeNixDevExEditorShowMode.MouseDownFocused): return DevExpress.Utils.EditorShowMode.MouseDownFocused;
            }

            // An unrecognised LormeNix mode reaches DevExpress as Default.
            return DevExpress.Utils.EditorShowMode.Default;
        }
    }
}
