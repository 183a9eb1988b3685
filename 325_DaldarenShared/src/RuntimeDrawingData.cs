using System;
using System.Drawing;
using System.Linq;

namespace Daldaren.Shared
{
    /// <summary>
    /// How the primitives of one color mask are drawn: the color's invariant name, its line and fill
    /// colors and its dash pattern (null for a solid line).
    /// </summary>
    [Serializable]
    public partial class RuntimeDrawingData
    {
        public string InvariantName { get; set; }

        public Mask Mask { get; set; }

        public Color Color { get; set; }

        public Color FillColor { get; set; }

        public float[] DashPattern { get; set; }
    }

    /// <summary>
    /// The program's colors and line styles, one entry per color mask, as the program loads them.
    /// </summary>
    public static partial class RuntimeDrawingDataManager
    {
        /// <summary>
        /// The kinds of drawing with a set of their own (the screen, an info tip's parent view).
        /// </summary>
        public enum DrawingColorType
        {
            Screen,
            InfoTipParentView,
            /// <summary>A layout sheet being printed (the plot set: part 020's print session).</summary>
            Plot
        }

        private static readonly System.Collections.Generic.Dictionary<DrawingColorType, RuntimeDrawingData[]> colorData = new System.Collections.Generic.Dictionary<DrawingColorType, RuntimeDrawingData[]>();

        /// <summary>
        /// The kind of drawing in use; it picks the set that drawing reads.
        /// </summary>
        public static DrawingColorType ColorRuntimeDrawingDataType { get; set; }

        /// <summary>
        /// The drawing data of the kind in use (none until the settings give them).
        /// </summary>
        public static RuntimeDrawingData[] ColorRuntimeDrawingData
        {
            get { return colorData.TryGetValue(ColorRuntimeDrawingDataType, out RuntimeDrawingData[] data) ? data : new RuntimeDrawingData[0]; }
            set { colorData[ColorRuntimeDrawingDataType] = value; }
        }

        /// <summary>
        /// The entry of the color mask; null when the program has none for it.
        /// </summary>
        public static RuntimeDrawingData GetRuntimeDrawingData(Mask colorMask)
        {
            return ColorRuntimeDrawingData.FirstOrDefault(data => data != null && data.Mask == colorMask);
        }

        /// <summary>
        /// The fill color of the color mask; transparent when the program has none for it.
        /// </summary>
        public static Color GetMaskFillColor(Mask colorMask)
        {
            return GetRuntimeDrawingData(colorMask)?.FillColor ?? Color.Transparent;
        }
    }
}
