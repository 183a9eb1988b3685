using System;
using System.Drawing;
using System.Linq;

using Daldaren.Geometry;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;

// How a label's text is placed and drawn (no part declares it): written from the wood wall's and
// the label's callers, with only the members called.
namespace Daldaren.Entity
{
    public static class LabelUtilities
    {
        /// <summary>The share of the text height each character takes across (as TextString draws it).</summary>
        private const float CharacterWidthFactor = 0.6f;

        /// <summary>
        /// The size of the text in the font (each line of it when multiLine: the widest across,
        /// the lines stacked), and the lower left corner of its first line's box justified about
        /// the location and turned by the angle (radians).
        /// </summary>
        public static FPoint CalculateJustifiedLocation(OptiFont font, bool multiLine, string text, float angle, FPoint location,
            LabelProperties.HJustification hJust, LabelProperties.VJustification vJust, ref SizeF size)
        {
            string[] lines = multiLine ? (text ?? string.Empty).Split('\n') : new[] { text ?? string.Empty };
            float height = font == null ? 0f : font.Size;
            size = new SizeF(lines.Max(l => l.Length) * height * CharacterWidthFactor, lines.Length * height);
            float x = hJust == LabelProperties.HJustification.Left ? 0f : hJust == LabelProperties.HJustification.Center ? 0.5f * size.Width : size.Width;
            float y = vJust == LabelProperties.VJustification.Top ? size.Height
                : vJust == LabelProperties.VJustification.Center || vJust == LabelProperties.VJustification.None ? 0.5f * size.Height
                : 0f;
            double cos = Math.Cos(angle);
            double sin = Math.Sin(angle);
            return new FPoint((float)(location.X - x * cos + y * sin), (float)(location.Y - x * sin - y * cos));
        }

        /// <summary>
        /// Adds the label's text to the group: in the settings' font (or the font given), justified
        /// about the location and turned by the angle (radians), switched by the mask and coloured
        /// by the colour mask.
        /// </summary>
        public static void AttachLabelPrimitives(GroupPrimitive group, Mask mask, Mask colorMask, LabelSettingsBase settings, string text, float angle,
            FPoint location, LabelProperties.HJustification hJust, LabelProperties.VJustification vJust, OptiFont font = null)
        {
            font = font ?? settings?.Font ?? LabelSettingCategoryUtilities.GetDefaultFont(LabelSettingCategory.General);
            if (string.IsNullOrEmpty(text))
                return;
            TextJustificationStyles align = hJust == LabelProperties.HJustification.Left ? TextJustificationStyles.Left
                : hJust == LabelProperties.HJustification.Center ? TextJustificationStyles.Center : TextJustificationStyles.Right;
            TextVerticalJustificationStyles vAlign = vJust == LabelProperties.VJustification.Top ? TextVerticalJustificationStyles.Top
                : vJust == LabelProperties.VJustification.Bottom || vJust == LabelProperties.VJustification.Baseline ? TextVerticalJustificationStyles.Bottom
                : TextVerticalJustificationStyles.Center;
            TextString textString = new TextString(mask, font.Size, new PointF(location.X, location.Y), text, (float)(angle * 180.0 / Math.PI),
                FontStyle.Regular, align, true, vAlign, font.Name);
            textString.ColorMask = colorMask;
            group.Primitives.Add(textString);
        }
    }
}
