/*
 * Translates button kinds one to one between the DevExpress editor ButtonPredefines enum and the
 * LormeNixDevExButtonPredefines wrapper enum, in both directions, as extension methods that
 * callers invoke as value.ConvertFromDevExpress() or value.ConvertFromLormeNix(). Each method is a
 * switch with one case per member, matched by name. Both switches cover the same 21 members, so a
 * round trip of any of those members returns the member it started from. A value that no case
 * matches, such as an integer cast to the enum, falls through to Down in both directions. The
 * class keeps no state, so calls can come in any order.
 */
using DevExpress.XtraEditors.Controls;

namespace LormeNix.DevEx.Structure.Enums
{
    /// <summary>
    /// Because the class is internal and static, its methods are reachable only inside this
    /// assembly. The same method names appear in the other converter classes here, and the compiler
    /// picks one by the enum type of the receiver.
    /// </summary>
    internal static class ButtonPredefinesEnumConverter
    {
        /// <summary>
        /// Maps a DevExpress member to the wrapper member of the same name. Each case returns at
        /// once, so the order of the cases has no effect.
        /// </summary>
        internal static LormeNixDevExButtonPredefines ConvertFromDevExpress(this ButtonPredefines toConvert)
        {
            switch (toConvert)
            {
                case ButtonPredefines.Close:
                    return LormeNixDevExButtonPredefines.Close;
                case ButtonPredefines.SpinRight:
                    return LormeNixDevExButtonPredefines.SpinRight;
                case ButtonPredefines.SpinLeft:
                    return LormeNixDevExButtonPredefines.SpinLeft;
                case ButtonPredefines.SpinDown:
                    return LormeNixDevExButtonPredefines.SpinDown;
                case ButtonPredefines.SpinUp:
                    return LormeNixDevExButtonPredefines.SpinUp;
                case ButtonPredefines.Combo:
                    return LormeNixDevExButtonPredefines.Combo;
                case ButtonPredefines.Right:
                    return LormeNixDevExButtonPredefines.Right;
                case ButtonPredefines.Left:
                    return LormeNixDevExButtonPredefines.Left;
                case ButtonPredefines.Up:
                    return LormeNixDevExButtonPredefines.Up;
                case ButtonPredefines.Down:
                    return LormeNixDevExButtonPredefines.Down;
                case ButtonPredefines.Glyph:
                    return LormeNixDevExButtonPredefines.Glyph;
                case ButtonPredefines.Ellipsis:
                    return LormeNixDevExButtonPredefines.Ellipsis;
                case ButtonPredefines.Delete:
                    return LormeNixDevExButtonPredefines.Delete;
                case ButtonPredefines.OK:
                    return LormeNixDevExButtonPredefines.OK;
                case ButtonPredefines.Plus:
                    return LormeNixDevExButtonPredefines.Plus;
                case ButtonPredefines.Minus:
                    return LormeNixDevExButtonPredefines.Minus;
                case ButtonPredefines.Redo:
                    return LormeNixDevExButtonPredefines.Redo;
                case ButtonPredefines.Undo:
                    return LormeNixDevExButtonPredefines.Undo;
                case ButtonPredefines.DropDown:
                    return LormeNixDevExButtonPredefines.DropDown;
                case ButtonPredefines.Search:
                    return LormeNixDevExButtonPredefines.Search;
                case ButtonPredefines.Clear:
                    return LormeNixDevExButtonPredefines.Clear;
            }
            // Reached only when no case matched, so an undefined value comes back as Down and no
            // exception is raised. A caller cannot tell this result apart from a genuine Down
            // input.
            return LormeNixDevExButtonPredefines.Down;
        }

        /// <summary>
        /// The reverse mapping lists its cases alphabetically but covers the same members as
        /// ConvertFromDevExpress. A member added to either enum needs a case in both methods, or it
        /// lands on the Down fallback.
        /// </summary>
        internal static ButtonPredefines ConvertFromLormeNix(this LormeNixDevExButtonPredefines toConvert)
        {
            switch (toConvert)
            {
                case LormeNixDevExButtonPredefines.Clear:
                    return ButtonPredefines.Clear;
                case LormeNixDevExButtonPredefines.Close:
                    return ButtonPredefines.Close;
                case LormeNixDevExButtonPredefines.Combo:
                    return ButtonPredefines.Combo;
                case LormeNixDevExButtonPredefines.Delete:
                    return ButtonPredefines.Delete;
                case LormeNixDevExButtonPredefines.Down:
                    return ButtonPredefines.Down;
                case LormeNixDevExButtonPredefines.DropDown:
                    return ButtonPredefines.DropDown;
                case LormeNixDevExButtonPredefines.Ellipsis:
                    return ButtonPredefines.Ellipsis;
                case LormeNixDevExButtonPredefines.Glyph:
                    return ButtonPredefines.Glyph;
                case LormeNixDevExButtonPredefines.Left:
                    return ButtonPredefines.Left;
                case LormeNixDevExButtonPredefines.Minus:
                    return ButtonPredefines.Minus;
                case LormeNixDevExButtonPredefines.OK:
                    return ButtonPredefines.OK;
                case LormeNixDevExButtonPredefines.Plus:
                    return ButtonPredefines.Plus;
                case LormeNixDevExButtonPredefines.Redo:
                    return ButtonPredefines.Redo;
                case LormeNixDevExButtonPredefines.Right:
                    return ButtonPredefines.Right;
                case LormeNixDevExButtonPredefines.Search:
                    return ButtonPredefines.Search;
                case LormeNixDevExButtonPredefines.SpinDown:
                    return ButtonPredefines.SpinDown;
                case LormeNixDevExButtonPredefines.SpinLeft:
                    return ButtonPredefines.SpinLeft;
                case LormeNixDevExButtonPredefines.SpinRight:
                    return ButtonPredefines.SpinRight;
                case LormeNixDevExButtonPredefines.SpinUp:
                    return ButtonPredefines.SpinUp;
                case LormeNixDevExButtonPredefines.Undo:
                    return ButtonPredefines.Undo;
                case LormeNixDevExButtonPredefines.Up:
                    return ButtonPredefines.Up;
            }
            // Uses the same Down fallback as the other direction, for a wrapper value that none of
            // the cases name.
            return ButtonPredefines.Down;
        }
    }
}
