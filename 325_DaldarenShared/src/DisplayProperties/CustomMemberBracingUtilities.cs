using System.Collections.Generic;
using Daldaren.Materials;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// Keeps a member's custom bracing in line with its material.
    /// </summary>
    public static class CustomMemberBracingUtilities
    {
        /// <summary>
        /// An I-joist's edge bracing can't be chosen (the property grid shows it read-only): both
        /// edges go back to the default selection and lose their unbraced lengths. Other materials
        /// keep the user's choice.
        /// </summary>
        public static void UpdateBracingSelectionForMaterial(IMaterial material, CustomMemberBracingProperties bracing)
        {
            if (!(material is IJoistEWP) || bracing == null)
                return;
            bracing.TopBracingSelection = CustomBracingOptions.Length;
            bracing.BottomBracingSelection = CustomBracingOptions.Length;
            bracing.TopUnbracedLength = 0f;
            bracing.BottomUnbracedLength = 0f;
        }

        /// <summary>
        /// A member edge's unbraced length for the bracing chosen (a length given in inches is the
        /// caller's): braced only at its supports (Length), the longest stretch of its span that no
        /// support covers, overhangs included; braced as the user set it (Custom), none, the edge
        /// being taken as braced along its length. Zero for a member that gives no span.
        /// </summary>
        public static float GetUnbracedLength(object member, CustomBracingOptions option)
        {
            IBracedSpanMember span = member as IBracedSpanMember;
            if (span == null || option != CustomBracingOptions.Length)
                return 0f;
            float length = span.SpanLength;
            float longest = 0f;
            float covered = 0f;
            List<System.Drawing.PointF> supports = new List<System.Drawing.PointF>(span.SupportExtents);
            supports.Sort((a, b) => System.Math.Min(a.X, a.Y).CompareTo(System.Math.Min(b.X, b.Y)));
            foreach (System.Drawing.PointF support in supports)
            {
                float begin = System.Math.Max(0f, System.Math.Min(support.X, support.Y));
                float end = System.Math.Min(length, System.Math.Max(support.X, support.Y));
                longest = System.Math.Max(longest, begin - covered);
                covered = System.Math.Max(covered, end);
            }
            return System.Math.Max(longest, length - covered);
        }
    }
}
