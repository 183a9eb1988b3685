/*
 * Accepts top chord profiles that are all upward, or a leading upward run closed by a horizontal
 * chord, or a horizontal start followed by downward chords, with vertical chords allowed only at
 * set points. The method finds where the leading upward run ends and checks the chord pattern from
 * that point. Profiles that begin horizontal and profiles that begin upward follow separate rules
 * after the horizontal chord. Null data, non-truss data or a missing top chord list gives Unknown;
 * an empty list gives NotEqual.
 */
using System;
using System.Collections.Generic;
using LormeNix.EntityTypes.Utility;

namespace LormeNix.EntityTypes.Comparer
{
    class HalfSlopingTCProfileComparer : IEntityTypePropertyComparer
    {
        #region IEntityTypePropertyComparer Members

        /// <see cref="IEntityTypePropertyComparer.PropertyType"/>
        public EntityTypeProperty PropertyType
        {
            get { return EntityTypeProperty.HalfSlopingTCProfile; }
        }

        public ComparePrecedenceHint ComparePrecedence
        {
            get { return ComparePrecedenceHint.Middle; }
        }

        /// <see cref="IEntityTypePropertyComparer.Compare"/>
        public ComparerResult Compare(IEntityTypeData data, EntityTypeEditorSettings editorSettings)
        {
            if (data == null || !(data is ITrussTypeData))
                return ComparerResult.Unknown;

            ITrussTypeData truss = data as ITrussTypeData;

            if (truss.TopChordData == null)
                return ComparerResult.Unknown;

            ComparerResult isValid = ComparerResult.NotEqual;

            int tcChordCount = truss.TopChordData.Count;
            if (tcChordCount == 0)
                return isValid;

            // A lone horizontal or vertical chord is rejected. A lone upward chord goes on to be
            // Equal below, and a lone downward chord fails at index 0.
            if (tcChordCount == 1)
            {
                if (GeometryHelper.IsHorizontalPitch(truss.TopChordData[0].Pitch) || GeometryHelper.IsVerticalPitch(truss.TopChordData[0].Pitch))
                    return isValid;
            }

            ITrussChordData chordData;
            // Index of the first chord that is not upward, or -1 when every chord is upward.
            int slopedChordStartIndex = -1;

            for (int index = 0; index < truss.TopChordData.Count; index++)
            {
                chordData = truss.TopChordData[index];
                if (!GeometryHelper.IsUpwardAnglePitch(chordData.Pitch))
                {
                    slopedChordStartIndex = index;
                    break;
                }
            }

            // Every chord is upward, for example up, up, so the profile is accepted.
            if (slopedChordStartIndex == -1)
            {
                isValid = ComparerResult.Equal;
            }
            else
            {
                bool sloped = false;
                bool startsWithHorizontal = false;

                chordData = truss.TopChordData[slopedChordStartIndex];

                // At index 0 the chord is already known not to be upward, so only a horizontal
                // start can continue. That start sets startsWithHorizontal, which selects the
                // downward-tail rule further down.
                if (slopedChordStartIndex == 0)
                {
                    if (GeometryHelper.IsUpwardAnglePitch(chordData.Pitch))
                    {
                        sloped = true;
                    }
                    else if (!GeometryHelper.IsHorizontalPitch(chordData.Pitch))
                    {
                        sloped = false;
                    }
                    else
                    {
                        startsWithHorizontal = true;
                        sloped = true;
                    }
                }
                else if (GeometryHelper.IsVerticalPitch(chordData.Pitch))
                {
                    // After an upward run, a vertical chord is allowed only if the next chord is
                    // horizontal. In that case the index moves to the horizontal chord, as in up,
                    // vertical, horizontal.
                    slopedChordStartIndex++;
                    if (slopedChordStartIndex < truss.TopChordData.Count)
                    {
                        chordData = truss.TopChordData[slopedChordStartIndex];
                        if (GeometryHelper.IsHorizontalPitch(chordData.Pitch))
                            sloped = true;
                        else
                            sloped = false;
                    }
                    else
                    {
                        sloped = false;
                    }
                }
                else if (GeometryHelper.IsHorizontalPitch(chordData.Pitch))
                {
                    sloped = true;
                }
                else
                {
                    // A downward chord directly after the upward run is rejected.
                    sloped = false;
                }

                if (!sloped)
                {
                    isValid = ComparerResult.NotEqual;
                }
                else
                {
                    // Steps past the horizontal chord. If nothing follows, as in up, up,
                    // horizontal, the profile is Equal.
                    slopedChordStartIndex++;
                    if (slopedChordStartIndex < truss.TopChordData.Count)
                    {
                        // After an upward start, the only chord allowed after the horizontal one
                        // is a single vertical chord that is also the last chord. Up, horizontal,
                        // vertical is Equal; up, horizontal, down is NotEqual.
                        if (!startsWithHorizontal)
                        {
                            chordData = truss.TopChordData[slopedChordStartIndex];

                            if (GeometryHelper.IsVerticalPitch(chordData.Pitch) && slopedChordStartIndex == truss.TopChordData.Count - 1)
                                sloped = true;
                            else
                                sloped = false;
                        }
                        else
                        {
                            chordData = truss.TopChordData[slopedChordStartIndex];
                            // After a horizontal start, an optional vertical chord is skipped and
                            // every remaining chord must be downward, so horizontal, vertical,
                            // down, down is Equal. If the vertical chord is last, the loop does
                            // not run and the result is Equal.
                            if (GeometryHelper.IsVerticalPitch(chordData.Pitch))
                            {
                                slopedChordStartIndex++;
                            }

                            for (int index = slopedChordStartIndex; index < truss.TopChordData.Count; index++)
                            {
                                chordData = truss.TopChordData[index];
                                if (!GeometryHelper.IsDownwardAnglePitch(chordData.Pitch))
                                {
                                    sloped = false;
                                    break;
                                }
                            }
                        }

                        isValid = sloped ? ComparerResult.Equal : ComparerResult.NotEqual;
                    }
                    else
                    {
                        isValid = ComparerResult.Equal;
                    }
                }
            }

            return isValid;
        }

        #endregion IEntityTypePropertyComparer Members
    }
}
