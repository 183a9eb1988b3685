using System.Collections.Generic;
using System.Drawing;
using Daldaren.Shared.DrawingPrimitives;

namespace Daldaren.Shared
{
    /// <summary>
    /// The color and line style that a color mask is drawn with at run time.
    /// </summary>
    public class RuntimeDrawingData
    {
        public RuntimeDrawingData(Mask colorMask, ColorLineStyleInfo colorLineStyle)
        {
            ColorMask = colorMask;
            ColorLineStyle = colorLineStyle;
        }

        public Mask ColorMask { get; }

        public ColorLineStyleInfo ColorLineStyle { get; }
    }

    /// <summary>
    /// The run-time drawing data of the color masks, one set for each kind of drawing (the screen,
    /// an info tip's parent view); the kind in use picks the set that drawing reads.
    /// </summary>
    public static class RuntimeDrawingDataManager
    {
        public enum DrawingColorType
        {
            Screen,
            InfoTipParentView
        }

        private static readonly Dictionary<DrawingColorType, RuntimeDrawingData[]> colorData = new Dictionary<DrawingColorType, RuntimeDrawingData[]>();

        public static DrawingColorType ColorRuntimeDrawingDataType { get; set; }

        /// <summary>
        /// The drawing data of the kind in use (none until the settings give them).
        /// </summary>
        public static RuntimeDrawingData[] ColorRuntimeDrawingData
        {
            get
            {
                RuntimeDrawingData[] data;
                return colorData.TryGetValue(ColorRuntimeDrawingDataType, out data) ? data : new RuntimeDrawingData[0];
            }
            set
            {
                colorData[ColorRuntimeDrawingDataType] = value;
            }
        }

        /// <summary>
        /// The fill color of the mask in the data in use; empty (transparent) where it has none.
        /// </summary>
        public static Color GetMaskFillColor(Mask mask)
        {
            foreach (RuntimeDrawingData data in ColorRuntimeDrawingData)
            {
                if (data.ColorMask == mask)
                    return data.ColorLineStyle.FillColor;
            }
            return Color.Empty;
        }
    }
}
