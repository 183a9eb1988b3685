/*
 * Maps any System.Drawing colour to the closest entry of a fixed table of 255 colours, and checks
 * whether an index falls in that table's 1-based range. The constructor creates the list and fills
 * it through CreateDxfPalette, so every instance holds the same entries in the same order. List
 * position i stands for DXF colour index i + 1, as the numbered comments in CreateDxfPalette mark.
 * GetNearestDxfColour scores every entry against the requested colour and returns the zero-based
 * position of the best score. CheckDxfColourIndex compares a 1-based index with the list size.
 * Nothing changes the list after construction, because only CreateDxfPalette adds to it and only
 * the constructor calls it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace LormeNix.Reporting.ReportEngine.Core.DxfWriter
{

    /// <summary>
    /// This class supports the palette of DXF colours available for use in drawings.
    /// </summary>
    internal class DxfPalette
    {
        /// <summary>
        /// Palette entries in DXF index order: position 0 holds index 1. The zero-based result of
        /// GetNearestDxfColour and the 1-based argument of CheckDxfColourIndex therefore differ by
        /// one for the same colour.
        /// </summary>
        private List<Color> _dxfColours;

        internal DxfPalette()
        {
            // The list must exist before CreateDxfPalette appends to it; running the two
            // statements the other way round would throw a NullReferenceException.
            _dxfColours = new List<Color>();
            CreateDxfPalette();
        }

        /// <summary>
        /// Given a colour, find the closest DXF colour index in the palette
        /// </summary>
        /// <param name="colour">Colour to match with a DXF colour index in the palette</param>
        /// <returns>zero-based index of the nearest colour in the palette</returns>
        internal int GetNearestDxfColour(Color colour)
        {
            // First pass: the score is the plain sum of absolute channel differences, from 0 to
            // 765. Starting at 765 with a strict less-than keeps the earliest of equal lowest
            // scores, and position 0 is the default.
            int colourMatchValue = 765; // 255 + 255 + 255
            int closestColourIndex = 0;
            // search the 'simple' colours
            for (int i = 0; i < _dxfColours.Count; i++)
            {
                // R, G and B are bytes, so each subtraction is done in int and lies between -255
                // and 255 before Math.Abs. Alpha is never compared, so a transparent colour
                // matches like its opaque form.
                int total = 0;
                total += (Math.Abs(colour.R - _dxfColours[i].R));
                total += (Math.Abs(colour.G - _dxfColours[i].G));
                total += (Math.Abs(colour.B - _dxfColours[i].B));
                if (total < colourMatchValue)
                {
                    colourMatchValue = total;
                    closestColourIndex = i;
                }
            }
            // Second pass: each entry is scored with the weighted ColourDistance instead. Starting
            // from Double.MaxValue means the first entry is always accepted, because every
            // distance is finite.
            const double MAXIMUM_COLOUR_DISTANCE = Double.MaxValue;
            double closestColourDistance = MAXIMUM_COLOUR_DISTANCE;
            int nearestColourIndex = 0;
            for (int i = 0; i < _dxfColours.Count; i++)
            {
                double colourDistance = ColourDistance(colour, _dxfColours[i]);
                // The strict less-than again keeps the lower position on ties. Pure red (255,0,0)
                // scores 0 against both position 1 and position 10, and position 1 is kept.
                if (colourDistance < closestColourDistance)
                {
                    closestColourDistance = colourDistance;
                    nearestColourIndex = i;
                }
            }
            // Whenever the passes disagree, the weighted result replaces the Manhattan one, so the
            // value returned is always nearestColourIndex.
            if (closestColourIndex != nearestColourIndex) { closestColourIndex = nearestColourIndex; }
            // Zero-based position; under the numbering in CreateDxfPalette it corresponds to DXF
            // colour index result + 1.
            return closestColourIndex;
        }

        /// <summary>
        /// Boolean flag, indicating whether the colour index is in the valid DXF range
        /// </summary>
        /// <param name="colourIndex">An integer value representing the colour index to check</param>
        /// <returns>A boolean value, indicating whether the colour index is in the valid DXF range</returns>
        internal bool CheckDxfColourIndex(int colourIndex)
        {
            // True only for 1 to Count, i.e. 1 to 255 with the 255-entry palette; 0 and
            // negative values are rejected.
            return (colourIndex > 0) && (colourIndex <= _dxfColours.Count);
        }

        /// <summary>
        /// Weighted Euclidean distance in RGB, in the well-known "redmean" form. The red weight
        /// grows and the blue weight shrinks with the mean red of the two colours, and green always
        /// counts four times. Identical colours give 0; black against white gives about 764.8.
        /// </summary>
        private double ColourDistance(Color colour1, Color colour2)
        {
            // Integer division truncates: the mean of red 255 and red 0 is 127, not 127.5.
            long rmean = ((long)colour1.R + (long)colour2.R) / 2;
            long r = (long)colour1.R - (long)colour2.R;
            long g = (long)colour1.G - (long)colour2.G;
            long b = (long)colour1.B - (long)colour2.B;
            // 512 + rmean and 767 - rmean are both at least 512, so each red and blue product is
            // non-negative, and >> 8 divides it by 256, dropping the remainder. Example: (255,0,0)
            // against (0,0,0) gives rmean 127 and a red term of 639 * 65025 >> 8 = 162308. The
            // green and blue terms are 0, so the distance is about 402.9.
            return Math.Sqrt((((512 + rmean) * r * r) >> 8) + 4 * g * g + (((767 - rmean) * b * b) >> 8));
        }

        /// <summary>
        /// Appends all 255 colours in DXF index order; each numbered comment gives the index of the
        /// entry that follows it. Order matters: the list position is the colour index, and
        /// GetNearestDxfColour resolves ties toward the lower position.
        /// </summary>
        private void CreateDxfPalette()
        {
            // DXF colour index = 1
            _dxfColours.Add(Color.FromArgb(0, 0, 0));
            // Indexes 2 to 7 are full red, yellow, green, cyan, blue and magenta, following black
            // at index 1.
            _dxfColours.Add(Color.FromArgb(255, 0, 0));
            _dxfColours.Add(Color.FromArgb(255, 255, 0));

            // 4
            _dxfColours.Add(Color.FromArgb(0, 255, 0));

            // 5
            _dxfColours.Add(Color.FromArgb(0, 255, 255));

            // 6
            _dxfColours.Add(Color.FromArgb(0, 0, 255));

            // 7
            _dxfColours.Add(Color.FromArgb(255, 0, 255));
            // Index 8 is white; indexes 9 and 10 below are mid greys.
            _dxfColours.Add(Color.FromArgb(255, 255, 255));
            _dxfColours.Add(Color.FromArgb(65, 65, 65));

            // 10
            _dxfColours.Add(Color.FromArgb(128, 128, 128));
            // Indexes 11 to 250 form 24 groups of ten, one hue per group. Each group holds five
            // pairs: a full colour and a paler tint of it, at peak channel levels 255, 189, 129,
            // 104 and 79. This first entry repeats the pure red of index 2.
            _dxfColours.Add(Color.FromArgb(255, 0, 0));
            _dxfColours.Add(Color.FromArgb(255, 170, 170));
            _dxfColours.Add(Color.FromArgb(189, 0, 0));

            // 14
            _dxfColours.Add(Color.FromArgb(189, 126, 126));
            _dxfColours.Add(Color.FromArgb(129, 0, 0));
            _dxfColours.Add(Color.FromArgb(129, 86, 86));
            _dxfColours.Add(Color.FromArgb(104, 0, 0));

            // 18
            _dxfColours.Add(Color.FromArgb(104, 69, 69));
            _dxfColours.Add(Color.FromArgb(79, 0, 0));
            _dxfColours.Add(Color.FromArgb(79, 53, 53));
            // Index 21 starts the next hue group, with green raised to 63. Each later group's
            // first entry moves the hue one more step: 127, then 191, then full yellow, and so on
            // around the colour wheel.
            _dxfColours.Add(Color.FromArgb(255, 63, 0));

            // 22
            _dxfColours.Add(Color.FromArgb(255, 191, 170));
            _dxfColours.Add(Color.FromArgb(189, 46, 0));
            _dxfColours.Add(Color.FromArgb(189, 141, 126));
            _dxfColours.Add(Color.FromArgb(129, 31, 0));

            // 26
            _dxfColours.Add(Color.FromArgb(129, 96, 86));
            _dxfColours.Add(Color.FromArgb(104, 25, 0));
            _dxfColours.Add(Color.FromArgb(104, 78, 69));
            _dxfColours.Add(Color.FromArgb(79, 19, 0));

            // 30
            _dxfColours.Add(Color.FromArgb(79, 59, 53));
            _dxfColours.Add(Color.FromArgb(255, 127, 0));
            _dxfColours.Add(Color.FromArgb(255, 212, 170));
            _dxfColours.Add(Color.FromArgb(189, 94, 0));

            // 34
            _dxfColours.Add(Color.FromArgb(189, 157, 126));
            _dxfColours.Add(Color.FromArgb(129, 64, 0));
            _dxfColours.Add(Color.FromArgb(129, 107, 86));
            _dxfColours.Add(Color.FromArgb(104, 52, 0));

            // 38
            _dxfColours.Add(Color.FromArgb(104, 86, 69));
            _dxfColours.Add(Color.FromArgb(79, 39, 0));
            _dxfColours.Add(Color.FromArgb(79, 66, 53));
            _dxfColours.Add(Color.FromArgb(255, 191, 0));

            // 42
            _dxfColours.Add(Color.FromArgb(255, 234, 170));
            _dxfColours.Add(Color.FromArgb(189, 141, 0));
            _dxfColours.Add(Color.FromArgb(189, 173, 126));
            _dxfColours.Add(Color.FromArgb(129, 96, 0));

            // 46
            _dxfColours.Add(Color.FromArgb(129, 118, 86));
            _dxfColours.Add(Color.FromArgb(104, 78, 0));
            _dxfColours.Add(Color.FromArgb(104, 95, 69));
            _dxfColours.Add(Color.FromArgb(79, 59, 0));

            // 50
            _dxfColours.Add(Color.FromArgb(79, 73, 53));
            // Index 51 repeats the pure yellow of index 3, so that exact colour resolves to index
            // 3.
            _dxfColours.Add(Color.FromArgb(255, 255, 0));
            _dxfColours.Add(Color.FromArgb(255, 255, 170));
            _dxfColours.Add(Color.FromArgb(189, 189, 0));

            // 54
            _dxfColours.Add(Color.FromArgb(189, 189, 126));
            _dxfColours.Add(Color.FromArgb(129, 129, 0));
            _dxfColours.Add(Color.FromArgb(129, 129, 86));
            _dxfColours.Add(Color.FromArgb(104, 104, 0));

            // 58
            _dxfColours.Add(Color.FromArgb(104, 104, 69));
            _dxfColours.Add(Color.FromArgb(79, 79, 0));
            _dxfColours.Add(Color.FromArgb(79, 79, 53));
            _dxfColours.Add(Color.FromArgb(191, 255, 0));

            // 62
            _dxfColours.Add(Color.FromArgb(234, 255, 170));
            _dxfColours.Add(Color.FromArgb(141, 189, 0));
            _dxfColours.Add(Color.FromArgb(173, 189, 126));
            _dxfColours.Add(Color.FromArgb(96, 129, 0));

            // 66
            _dxfColours.Add(Color.FromArgb(118, 129, 86));
            _dxfColours.Add(Color.FromArgb(78, 104, 0));
            _dxfColours.Add(Color.FromArgb(95, 104, 69));
            _dxfColours.Add(Color.FromArgb(59, 79, 0));

            // 70
            _dxfColours.Add(Color.FromArgb(73, 79, 53));
            _dxfColours.Add(Color.FromArgb(127, 255, 0));
            _dxfColours.Add(Color.FromArgb(212, 255, 170));
            _dxfColours.Add(Color.FromArgb(94, 189, 0));

            // 74
            _dxfColours.Add(Color.FromArgb(157, 189, 126));
            _dxfColours.Add(Color.FromArgb(64, 129, 0));
            _dxfColours.Add(Color.FromArgb(107, 129, 86));
            _dxfColours.Add(Color.FromArgb(52, 104, 0));

            // 78
            _dxfColours.Add(Color.FromArgb(86, 104, 69));
            _dxfColours.Add(Color.FromArgb(39, 79, 0));
            _dxfColours.Add(Color.FromArgb(66, 79, 53));
            _dxfColours.Add(Color.FromArgb(63, 255, 0));

            // 82
            _dxfColours.Add(Color.FromArgb(191, 255, 170));
            _dxfColours.Add(Color.FromArgb(46, 189, 0));
            _dxfColours.Add(Color.FromArgb(141, 189, 126));
            _dxfColours.Add(Color.FromArgb(31, 129, 0));

            // 86
            _dxfColours.Add(Color.FromArgb(96, 129, 86));
            _dxfColours.Add(Color.FromArgb(25, 104, 0));
            _dxfColours.Add(Color.FromArgb(78, 104, 69));
            _dxfColours.Add(Color.FromArgb(19, 79, 0));

            // 90
            _dxfColours.Add(Color.FromArgb(59, 79, 53));
            // Index 91 repeats the pure green of index 4. Indexes 131, 171 and 211 likewise repeat
            // cyan, blue and magenta, and all of them lose ties to the lower entries.
            _dxfColours.Add(Color.FromArgb(0, 255, 0));
            _dxfColours.Add(Color.FromArgb(170, 255, 170));
            _dxfColours.Add(Color.FromArgb(0, 189, 0));

            // 94
            _dxfColours.Add(Color.FromArgb(126, 189, 126));
            _dxfColours.Add(Color.FromArgb(0, 129, 0));
            _dxfColours.Add(Color.FromArgb(86, 129, 86));
            _dxfColours.Add(Color.FromArgb(0, 104, 0));

            // 98
            _dxfColours.Add(Color.FromArgb(69, 104, 69));
            _dxfColours.Add(Color.FromArgb(0, 79, 0));
            _dxfColours.Add(Color.FromArgb(53, 79, 53));
            _dxfColours.Add(Color.FromArgb(0, 255, 63));

            // 102
            _dxfColours.Add(Color.FromArgb(170, 255, 191));
            _dxfColours.Add(Color.FromArgb(0, 189, 46));
            _dxfColours.Add(Color.FromArgb(126, 189, 141));
            _dxfColours.Add(Color.FromArgb(0, 129, 31));

            // 106
            _dxfColours.Add(Color.FromArgb(86, 129, 96));
            _dxfColours.Add(Color.FromArgb(0, 104, 25));
            _dxfColours.Add(Color.FromArgb(69, 104, 78));
            _dxfColours.Add(Color.FromArgb(0, 79, 19));

            // 110
            _dxfColours.Add(Color.FromArgb(53, 79, 59));
            _dxfColours.Add(Color.FromArgb(0, 255, 127));
            _dxfColours.Add(Color.FromArgb(170, 255, 212));
            _dxfColours.Add(Color.FromArgb(0, 189, 94));

            // 114
            _dxfColours.Add(Color.FromArgb(126, 189, 157));
            _dxfColours.Add(Color.FromArgb(0, 129, 64));
            _dxfColours.Add(Color.FromArgb(86, 129, 107));
            _dxfColours.Add(Color.FromArgb(0, 104, 52));

            // 118
            _dxfColours.Add(Color.FromArgb(69, 104, 86));
            _dxfColours.Add(Color.FromArgb(0, 79, 39));
            _dxfColours.Add(Color.FromArgb(53, 79, 66));
            _dxfColours.Add(Color.FromArgb(0, 255, 191));

            // 122
            _dxfColours.Add(Color.FromArgb(170, 255, 234));
            _dxfColours.Add(Color.FromArgb(0, 189, 141));
            _dxfColours.Add(Color.FromArgb(126, 189, 173));
            _dxfColours.Add(Color.FromArgb(0, 129, 96));

            // 126
            _dxfColours.Add(Color.FromArgb(86, 129, 118));
            _dxfColours.Add(Color.FromArgb(0, 104, 78));
            _dxfColours.Add(Color.FromArgb(69, 104, 95));
            _dxfColours.Add(Color.FromArgb(0, 79, 59));

            // 130
            _dxfColours.Add(Color.FromArgb(53, 79, 73));
            _dxfColours.Add(Color.FromArgb(0, 255, 255));
            _dxfColours.Add(Color.FromArgb(170, 255, 255));
            _dxfColours.Add(Color.FromArgb(0, 189, 189));

            // 134
            _dxfColours.Add(Color.FromArgb(126, 189, 189));
            _dxfColours.Add(Color.FromArgb(0, 129, 129));
            _dxfColours.Add(Color.FromArgb(86, 129, 129));
            _dxfColours.Add(Color.FromArgb(0, 104, 104));

            // 138
            _dxfColours.Add(Color.FromArgb(69, 104, 104));
            _dxfColours.Add(Color.FromArgb(0, 79, 79));
            _dxfColours.Add(Color.FromArgb(53, 79, 79));
            _dxfColours.Add(Color.FromArgb(0, 191, 255));

            // 142
            _dxfColours.Add(Color.FromArgb(170, 234, 255));
            _dxfColours.Add(Color.FromArgb(0, 141, 189));
            _dxfColours.Add(Color.FromArgb(126, 173, 189));
            _dxfColours.Add(Color.FromArgb(0, 96, 129));

            // 146
            _dxfColours.Add(Color.FromArgb(86, 118, 129));
            _dxfColours.Add(Color.FromArgb(0, 78, 104));
            _dxfColours.Add(Color.FromArgb(69, 95, 104));
            _dxfColours.Add(Color.FromArgb(0, 59, 79));

            // 150
            _dxfColours.Add(Color.FromArgb(53, 73, 79));
            _dxfColours.Add(Color.FromArgb(0, 127, 255));
            _dxfColours.Add(Color.FromArgb(170, 212, 255));
            _dxfColours.Add(Color.FromArgb(0, 94, 189));

            // 154
            _dxfColours.Add(Color.FromArgb(126, 157, 189));
            _dxfColours.Add(Color.FromArgb(0, 64, 129));
            _dxfColours.Add(Color.FromArgb(86, 107, 129));
            _dxfColours.Add(Color.FromArgb(0, 52, 104));

            // 158
            _dxfColours.Add(Color.FromArgb(69, 86, 104));
            _dxfColours.Add(Color.FromArgb(0, 39, 79));
            _dxfColours.Add(Color.FromArgb(53, 66, 79));
            _dxfColours.Add(Color.FromArgb(0, 63, 255));

            // 162
            _dxfColours.Add(Color.FromArgb(170, 191, 255));
            _dxfColours.Add(Color.FromArgb(0, 46, 189));
            _dxfColours.Add(Color.FromArgb(126, 141, 189));
            _dxfColours.Add(Color.FromArgb(0, 31, 129));

            // 166
            _dxfColours.Add(Color.FromArgb(86, 96, 129));
            _dxfColours.Add(Color.FromArgb(0, 25, 104));
            _dxfColours.Add(Color.FromArgb(69, 78, 104));
            _dxfColours.Add(Color.FromArgb(0, 19, 79));

            // 170
            _dxfColours.Add(Color.FromArgb(53, 59, 79));
            _dxfColours.Add(Color.FromArgb(0, 0, 255));
            _dxfColours.Add(Color.FromArgb(170, 170, 255));
            _dxfColours.Add(Color.FromArgb(0, 0, 189));

            // 174
            _dxfColours.Add(Color.FromArgb(126, 126, 189));
            _dxfColours.Add(Color.FromArgb(0, 0, 129));
            _dxfColours.Add(Color.FromArgb(86, 86, 129));
            _dxfColours.Add(Color.FromArgb(0, 0, 104));

            // 178
            _dxfColours.Add(Color.FromArgb(69, 69, 104));
            _dxfColours.Add(Color.FromArgb(0, 0, 79));
            _dxfColours.Add(Color.FromArgb(53, 53, 79));
            _dxfColours.Add(Color.FromArgb(63, 0, 255));

            // 182
            _dxfColours.Add(Color.FromArgb(191, 170, 255));
            _dxfColours.Add(Color.FromArgb(46, 0, 189));
            _dxfColours.Add(Color.FromArgb(141, 126, 189));
            _dxfColours.Add(Color.FromArgb(31, 0, 129));

            // 186
            _dxfColours.Add(Color.FromArgb(96, 86, 129));
            _dxfColours.Add(Color.FromArgb(25, 0, 104));
            _dxfColours.Add(Color.FromArgb(78, 69, 104));
            _dxfColours.Add(Color.FromArgb(19, 0, 79));

            // 190
            _dxfColours.Add(Color.FromArgb(59, 53, 79));
            _dxfColours.Add(Color.FromArgb(127, 0, 255));
            _dxfColours.Add(Color.FromArgb(212, 170, 255));
            _dxfColours.Add(Color.FromArgb(94, 0, 189));

            // 194
            _dxfColours.Add(Color.FromArgb(157, 126, 189));
            _dxfColours.Add(Color.FromArgb(64, 0, 129));
            _dxfColours.Add(Color.FromArgb(107, 86, 129));
            _dxfColours.Add(Color.FromArgb(52, 0, 104));

            // 198
            _dxfColours.Add(Color.FromArgb(86, 69, 104));
            _dxfColours.Add(Color.FromArgb(39, 0, 79));
            _dxfColours.Add(Color.FromArgb(66, 53, 79));
            _dxfColours.Add(Color.FromArgb(191, 0, 255));

            // 202
            _dxfColours.Add(Color.FromArgb(234, 170, 255));
            _dxfColours.Add(Color.FromArgb(141, 0, 189));
            _dxfColours.Add(Color.FromArgb(173, 126, 189));
            _dxfColours.Add(Color.FromArgb(96, 0, 129));

            // 206
            _dxfColours.Add(Color.FromArgb(118, 86, 129));
            _dxfColours.Add(Color.FromArgb(78, 0, 104));
            _dxfColours.Add(Color.FromArgb(95, 69, 104));
            _dxfColours.Add(Color.FromArgb(59, 0, 79));

            // 210
            _dxfColours.Add(Color.FromArgb(73, 53, 79));
            _dxfColours.Add(Color.FromArgb(255, 0, 255));
            _dxfColours.Add(Color.FromArgb(255, 170, 255));
            _dxfColours.Add(Color.FromArgb(189, 0, 189));

            // 214
            _dxfColours.Add(Color.FromArgb(189, 126, 189));
            _dxfColours.Add(Color.FromArgb(129, 0, 129));
            _dxfColours.Add(Color.FromArgb(129, 86, 129));
            _dxfColours.Add(Color.FromArgb(104, 0, 104));

            // 218
            _dxfColours.Add(Color.FromArgb(104, 69, 104));
            _dxfColours.Add(Color.FromArgb(79, 0, 79));
            _dxfColours.Add(Color.FromArgb(79, 53, 79));
            _dxfColours.Add(Color.FromArgb(255, 0, 191));

            // 222
            _dxfColours.Add(Color.FromArgb(255, 170, 234));
            _dxfColours.Add(Color.FromArgb(189, 0, 141));
            _dxfColours.Add(Color.FromArgb(189, 126, 173));
            _dxfColours.Add(Color.FromArgb(129, 0, 96));

            // 226
            _dxfColours.Add(Color.FromArgb(129, 86, 118));
            _dxfColours.Add(Color.FromArgb(104, 0, 78));
            _dxfColours.Add(Color.FromArgb(104, 69, 95));
            _dxfColours.Add(Color.FromArgb(79, 0, 59));

            // 230
            _dxfColours.Add(Color.FromArgb(79, 53, 73));
            _dxfColours.Add(Color.FromArgb(255, 0, 127));
            _dxfColours.Add(Color.FromArgb(255, 170, 212));
            _dxfColours.Add(Color.FromArgb(189, 0, 94));

            // 234
            _dxfColours.Add(Color.FromArgb(189, 126, 157));
            _dxfColours.Add(Color.FromArgb(129, 0, 64));
            _dxfColours.Add(Color.FromArgb(129, 86, 107));
            _dxfColours.Add(Color.FromArgb(104, 0, 52));

            // 238
            _dxfColours.Add(Color.FromArgb(104, 69, 86));
            _dxfColours.Add(Color.FromArgb(79, 0, 39));
            _dxfColours.Add(Color.FromArgb(79, 53, 66));
            _dxfColours.Add(Color.FromArgb(255, 0, 63));

            // 242
            _dxfColours.Add(Color.FromArgb(255, 170, 191));
            _dxfColours.Add(Color.FromArgb(189, 0, 46));
            _dxfColours.Add(Color.FromArgb(189, 126, 141));
            _dxfColours.Add(Color.FromArgb(129, 0, 31));

            // 246
            _dxfColours.Add(Color.FromArgb(129, 86, 96));
            _dxfColours.Add(Color.FromArgb(104, 0, 25));
            _dxfColours.Add(Color.FromArgb(104, 69, 78));
            _dxfColours.Add(Color.FromArgb(79, 0, 19));

            // 250
            _dxfColours.Add(Color.FromArgb(79, 53, 59));
            // Indexes 251 to 255 are a grey ramp from (51,51,51) up to (190,190,190). They end the
            // table at 255 entries, the upper bound CheckDxfColourIndex accepts.
            _dxfColours.Add(Color.FromArgb(51, 51, 51));
            _dxfColours.Add(Color.FromArgb(80, 80, 80));

            // 253
            _dxfColours.Add(Color.FromArgb(105, 105, 105));
            _dxfColours.Add(Color.FromArgb(130, 130, 130));
            _dxfColours.Add(Color.FromArgb(190, 190, 190));
        }
    }
}
