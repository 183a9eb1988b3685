using System.Drawing;

namespace Daldaren.Shared
{
    public static partial class RuntimeDrawingDataManager
    {
        // The fills that tell neighbouring areas apart (a wall's load cells, the rows of a list
        // coloured by palette id): seven hues, taken in turn.
        private static readonly Color[] paletteFillColors =
        {
            Color.Red,
            Color.Orange,
            Color.Yellow,
            Color.LimeGreen,
            Color.DeepSkyBlue,
            Color.Blue,
            Color.Violet
        };

        /// <summary>
        /// The fill of the palette entry: the seven hues in turn (an id past the last starts over;
        /// a negative id counts back from the last).
        /// </summary>
        public static Color GetPaletteFillColor(int paletteID)
        {
            int count = paletteFillColors.Length;
            int index = ((paletteID % count) + count) % count;
            return paletteFillColors[index];
        }
    }
}
