/*
 * Turns four raw colour strings into optional colours with a colour parser, keeping each one only
 * if it parses. Each Has property reports whether that colour was kept, and each colour property
 * returns the default colour when it was not.
 */
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.Utilities.GraphicsHelper;

namespace LormeNix.Reporting.FrameImageRenderer
{
    internal class ItemColours
    {
        public bool HasOutlineColour => _outlineColour.HasValue;

        public Colour OutlineColour => _outlineColour ?? default;

        public bool HasInnerLineColour => _innerLineColour.HasValue;

        public Colour InnerLineColour => _innerLineColour ?? default;
        
        public bool HasFillColour => _fillColour.HasValue;

        public Colour FillColour => _fillColour ?? default;

        public bool HasBackgroundColour => _backgroundColour.HasValue;

        public Colour BackgroundColour => _backgroundColour ?? default;
        
        private readonly Colour? _outlineColour;
        private readonly Colour? _innerLineColour;
        private readonly Colour? _fillColour;
        private readonly Colour? _backgroundColour;

        public ItemColours(IItemColours rawItemColours, ColourParser colourParser)
        {
            // A null raw set leaves all four colours missing without touching the parser;
            // otherwise each colour is parsed on its own, so one value that fails to parse does
            // not affect the others.
            if (rawItemColours != null)
            {
                if (colourParser.TryParseColour(rawItemColours.OutlineColour, out Colour colour))
                {
                    _outlineColour = colour;
                }

                if (colourParser.TryParseColour(rawItemColours.InnerLineColour, out colour))
                {
                    _innerLineColour = colour;
                }

                if (colourParser.TryParseColour(rawItemColours.FillColour, out colour))
                {
                    _fillColour = colour;
                }

                if (colourParser.TryParseColour(rawItemColours.BackgroundColour, out colour))
                {
                    _backgroundColour = colour;
                }
            }
        }

        /// <summary>
        /// Built from nulls, so every Has flag is false and the parser is never used.
        /// </summary>
        public static readonly ItemColours EmptyItemColours = new ItemColours(null, null);
    }
}
