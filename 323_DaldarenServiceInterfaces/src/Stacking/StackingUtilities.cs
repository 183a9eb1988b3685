using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using Daldaren.Geometry;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties.Stacking;
using Daldaren.Shared.DrawingPrimitives;

namespace Daldaren.ServiceInterfaces.Stacking
{
    /// <summary>
    /// Drawing helpers of stacked panels (part 204's wood wall writes its panel's values into its
    /// stacked elevation).
    /// </summary>
    public static class StackingUtilities
    {
        /// <summary>
        /// Writes the panel's values its display settings show ("Name: value", one line each, in
        /// the order the settings declare them; hidden ones and the settings' own display flags
        /// left out) in the font, the last line just above the point and the others above it.
        /// </summary>
        public static void AddPropertyTextPrimitives(GroupPrimitive gp, DisplayStackedPanelProperties properties, FPoint location,
            Mask switchMask, Mask colorMask, OptiFont font)
        {
            if (gp == null || properties == null)
            {
                return;
            }
            List<string> lines = new List<string>();
            foreach (PropertyInfo property in properties.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!property.CanRead || property.GetIndexParameters().Length > 0
                    || property.DeclaringType == typeof(DisplayStackedPanelProperties))
                {
                    continue;
                }
                BrowsableAttribute browsable = property.GetCustomAttribute<BrowsableAttribute>();
                if (browsable != null && !browsable.Browsable)
                {
                    continue;
                }
                object value = property.GetValue(properties, null);
                string text = value == null ? string.Empty : value.ToString();
                if (string.IsNullOrEmpty(text))
                {
                    continue;
                }
                lines.Add(property.Name + ": " + text);
            }
            float height = (font ?? OptiFont.DefaultFont).Size;
            float lineSpacing = height * 1.5f;
            for (int i = 0; i < lines.Count; i++)
            {
                float y = location.Y + height * 0.5f + (lines.Count - 1 - i) * lineSpacing;
                TextString text = new TextString(switchMask, height, new PointF(location.X, y), lines[i]);
                text.ColorMask = colorMask;
                gp.Primitives.Add(text);
            }
        }
    }
}
