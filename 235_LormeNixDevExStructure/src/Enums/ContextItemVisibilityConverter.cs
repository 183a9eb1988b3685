/*
 * Extension methods convert a context-item visibility between the DevExpress.Utils enum and the
 * LormeNix enum, pairing Auto, Hidden and Visible by name. In either direction, any other value
 * crosses as a cast of its underlying number rather than falling back to a named member.
 */
namespace LormeNix.DevEx.Structure.Enums
{
    /// <summary>
    /// Conversion of the devx and LormeNix enum
    /// </summary>
    internal static class ContextItemVisibilityConverter
    {
        internal static LormeNixDevExContextItemVisibility ConvertFromDevExpress(this DevExpress.Utils.ContextItemVisibility toConvert)
        {
            switch (toConvert)
            {
                case (DevExpress.Utils.ContextItemVisibility.Auto): return LormeNixDevExContextItemVisibility.Auto;
                case (DevExpress.Utils.ContextItemVisibility.Hidden): return LormeNixDevExContextItemVisibility.Hidden;
                case (DevExpress.Utils.ContextItemVisibility.Visible): return LormeNixDevExContextItemVisibility.Visible;
            }

            // An unlisted value is cast by number, so the result may lie outside the three named
            // LormeNix members.
            return (LormeNixDevExContextItemVisibility)toConvert;

        }


        internal static DevExpress.Utils.ContextItemVisibility ConvertFromLormeNix(this LormeNixDevExContextItemVisibility toConvert)
        {
            switch (toConvert)
            {
                case (LormeNixDevExContextItemVisibility.Auto): return DevExpress.Utils.ContextItemVisibility.Auto;
                case (LormeNixDevExContextItemVisibility.Hidden): return DevExpress.Utils.ContextItemVisibility.Hidden;
                case (LormeNixDevExContextItemVisibility.Visible): return DevExpress.Utils.ContextItemVisibility.Visible;
            }

            // Same numeric pass-through as the other direction: the number 7 arrives as DevExpress
            // value 7.
            return (DevExpress.Utils.ContextItemVisibility)toConvert;

        }
    }
}
