/*
 * Extension methods translate a context-item alignment between the DevExpress.Utils enum and the
 * LormeNix enum, in both directions. Each direction runs one switch that pairs the fifteen members
 * with the same names, from BottomFar to TopNear. A value both enums define therefore survives a
 * round trip. Any other value falls through to a cast of its underlying number into the other
 * enum. The two methods share no state and can be called in any order.
 */
namespace LormeNix.DevEx.Structure.Enums
{
    /// <summary>
    /// Converts ContextItemAlignment to LormeNixDevExContextItemAlignment and vice versa.
    /// </summary>
    internal static class ContextItemAlignmentEnumConverter
    {
        /// <summary>
        /// Maps a DevExpress alignment to the LormeNix alignment by matching member names, so each
        /// case stays correct even if the two enums number their members differently.
        /// </summary>
        internal static LormeNixDevExContextItemAlignment ConvertFromDevExpress(this DevExpress.Utils.ContextItemAlignment toConvert)
        {
            // C# rejects two case labels with the same constant, so the fifteen DevExpress members
            // listed here must hold fifteen different values. A DevExpress value without a label
            // never reaches any return inside the switch.
            switch (toConvert)
            {
                case (DevExpress.Utils.ContextItemAlignment.BottomFar): return LormeNixDevExContextItemAlignment.BottomFar;
                case (DevExpress.Utils.ContextItemAlignment.BottomNear): return LormeNixDevExContextItemAlignment.BottomNear;
                case (DevExpress.Utils.ContextItemAlignment.Center): return LormeNixDevExContextItemAlignment.Center;
                case (DevExpress.Utils.ContextItemAlignment.CenterFar): return LormeNixDevExContextItemAlignment.CenterFar;
                case (DevExpress.Utils.ContextItemAlignment.CenterNear): return LormeNixDevExContextItemAlignment.CenterNear;
                case (DevExpress.Utils.ContextItemAlignment.FarBottom): return LormeNixDevExContextItemAlignment.FarBottom;
                case (DevExpress.Utils.ContextItemAlignment.FarCenter): return LormeNixDevExContextItemAlignment.FarCenter;
                case (DevExpress.Utils.ContextItemAlignment.FarTop): return LormeNixDevExContextItemAlignment.FarTop;
                case (DevExpress.Utils.ContextItemAlignment.MiddleBottom): return LormeNixDevExContextItemAlignment.MiddleBottom;
                case (DevExpress.Utils.ContextItemAlignment.MiddleTop): return LormeNixDevExContextItemAlignment.MiddleTop;
                case (DevExpress.Utils.ContextItemAlignment.NearBottom): return LormeNixDevExContextItemAlignment.NearBottom;
                case (DevExpress.Utils.ContextItemAlignment.NearCenter): return LormeNixDevExContextItemAlignment.NearCenter;
                case (DevExpress.Utils.ContextItemAlignment.NearTop): return LormeNixDevExContextItemAlignment.NearTop;
                case (DevExpress.Utils.ContextItemAlignment.TopFar): return LormeNixDevExContextItemAlignment.TopFar;
                case (DevExpress.Utils.ContextItemAlignment.TopNear): return LormeNixDevExContextItemAlignment.TopNear;
            }

            // A value with no case keeps its underlying integer. For example, the number 99
            // matches no label and comes back as LormeNix value 99, which may match a different
            // LormeNix name or none at all.
            return (LormeNixDevExContextItemAlignment)toConvert;
        }


        /// <summary>
        /// Inverse of ConvertFromDevExpress, using the same fifteen pairs in the other direction. A
        /// member listed in both switches comes back unchanged after converting there and back.
        /// </summary>
        internal static DevExpress.Utils.ContextItemAlignment ConvertFromLormeNix(this LormeNixDevExContextItemAlignment toConvert)
        {
            switch (toConvert)
            {
                case (LormeNixDevExContextItemAlignment.BottomFar): return DevExpress.Utils.ContextItemAlignment.BottomFar;
                case (LormeNixDevExContextItemAlignment.BottomNear): return DevExpress.Utils.ContextItemAlignment.BottomNear;
                case (LormeNixDevExContextItemAlignment.Center): return DevExpress.Utils.ContextItemAlignment.Center;
                case (LormeNixDevExContextItemAlignment.CenterFar): return DevExpress.Utils.ContextItemAlignment.CenterFar;
                case (LormeNixDevExContextItemAlignment.CenterNear): return DevExpress.Utils.ContextItemAlignment.CenterNear;
                case (LormeNixDevExContextItemAlignment.FarBottom): return DevExpress.Utils.ContextItemAlignment.FarBottom;
                case (LormeNixDevExContextItemAlignment.FarCenter): return DevExpress.Utils.ContextItemAlignment.FarCenter;
                case (LormeNixDevExContextItemAlignment.FarTop): return DevExpress.Utils.ContextItemAlignment.FarTop;
                case (LormeNixDevExContextItemAlignment.MiddleBottom): return DevExpress.Utils.ContextItemAlignment.MiddleBottom;
                case (LormeNixDevExContextItemAlignment.MiddleTop): return DevExpress.Utils.ContextItemAlignment.MiddleTop;
                case (LormeNixDevExContextItemAlignment.NearBottom): return DevExpress.Utils.ContextItemAlignment.NearBottom;
                case (LormeNixDevExContextItemAlignment.NearCenter): return DevExpress.Utils.ContextItemAlignment.NearCenter;
                case (LormeNixDevExContextItemAlignment.NearTop): return DevExpress.Utils.ContextItemAlignment.NearTop;
                case (LormeNixDevExContextItemAlignment.TopFar): return DevExpress.Utils.ContextItemAlignment.TopFar;
                case (LormeNixDevExContextItemAlignment.TopNear): return DevExpress.Utils.ContextItemAlignment.TopNear;
            }

            // As in the other direction, an unlisted value passes through by number. A LormeNix
            // value of 99 becomes DevExpress value 99, not a fixed fallback member.
            return (DevExpress.Utils.ContextItemAlignment)toConvert;
        }
    }
}
