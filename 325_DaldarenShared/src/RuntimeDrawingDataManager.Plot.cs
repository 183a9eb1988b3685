using System.Drawing;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Shared
{
    public static partial class RuntimeDrawingDataManager
    {
        private static string plotSetName;
        private static ColorLineStyleSet plotSet;
        private static RuntimeDrawingData[] plotSource;

        /// <summary>
        /// The name of the colour and line style set the plot colours were last made from.
        /// </summary>
        public static string PlotDrawingDataName
        {
            get { return plotSetName; }
        }

        /// <summary>
        /// Makes the plot colours (what a printed layout sheet draws with): a copy of the screen's
        /// colours in which the set's entries (by the colour's invariant name: a RuntimeDrawingData
        /// or a Color) replace the colours they name. With no set the plot draws in the screen's
        /// colours. Made again only when the set or the screen's colours change.
        /// </summary>
        public static void SetPlotDrawingData(string setName, ColorLineStyleSet set)
        {
            RuntimeDrawingData[] screen = GetRuntimeDrawingDataOfType(DrawingColorType.Screen);
            if (colorData.ContainsKey(DrawingColorType.Plot) && plotSetName == setName
                && ReferenceEquals(plotSet, set) && ReferenceEquals(plotSource, screen))
            {
                return;
            }

            RuntimeDrawingData[] plot = new RuntimeDrawingData[screen.Length];
            for (int i = 0; i < screen.Length; i++)
            {
                RuntimeDrawingData source = screen[i];
                if (source == null)
                {
                    continue;
                }
                RuntimeDrawingData copy = new RuntimeDrawingData
                {
                    InvariantName = source.InvariantName,
                    Mask = source.Mask,
                    Color = source.Color,
                    FillColor = source.FillColor,
                    DashPattern = source.DashPattern,
                    LineScale = source.LineScale,
                    LineWeight = source.LineWeight
                };
                object entry;
                if (set != null && source.InvariantName != null && set.Entries.TryGetValue(source.InvariantName, out entry))
                {
                    RuntimeDrawingData setData = entry as RuntimeDrawingData;
                    if (setData != null)
                    {
                        copy.Color = setData.Color;
                        copy.FillColor = setData.FillColor;
                        copy.DashPattern = setData.DashPattern;
                        copy.LineWeight = setData.LineWeight;
                    }
                    else if (entry is Color)
                    {
                        copy.Color = (Color)entry;
                    }
                }
                plot[i] = copy;
            }

            colorData[DrawingColorType.Plot] = plot;
            plotSetName = setName;
            plotSet = set;
            plotSource = screen;
        }
    }
}
