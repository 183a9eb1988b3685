/*
 * Decides whether a truss's top chord profile is truncated, with different rules for jack trusses
 * and for other trusses. For a jack truss, it compares end X coordinates of the two chord lists
 * using a 100 inch margin, then checks the top chord pitches. For other trusses, the top chord
 * must contain a horizontal chord, reached after any upward run and an optional vertical chord.
 * That horizontal chord may be followed only by an optional vertical chord and then downward
 * chords. Missing basic data, truss class or top chord list gives Unknown, as does a jack truss
 * with no bottom chord list.
 */
using LormeNix.EntityTypes.Utility;
using LormeNix.Foundation.Units;
using System;
using System.Collections.Generic;

namespace LormeNix.EntityTypes.Comparer
{
    class TruncatedTCProfileComparer : IEntityTypePropertyComparer
    {
        #region IEntityTypePropertyComparer Members

        /// <see cref="IEntityTypePropertyComparer.PropertyType"/>
        public EntityTypeProperty PropertyType
        {
            get { return EntityTypeProperty.TruncatedTCProfile; }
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

            if (truss.BasicTrussTypeData == null || truss.BasicTrussTypeData.TrussClass == null || truss.TopChordData == null)
                return ComparerResult.Unknown;

            // A jack truss needs the bottom chord list for the X comparisons below. IsJackTruss is
            // nullable, and only an explicit true counts as a jack truss.
            if (truss.BasicTrussTypeData.TrussClass.IsJackTruss != null && truss.BasicTrussTypeData.TrussClass.IsJackTruss.Value && truss.BottomChordData == null)
                return ComparerResult.Unknown;

            int tcChordCount = truss.TopChordData.Count;
            if (tcChordCount < 1)
                return ComparerResult.NotEqual;

            ComparerResult isValid = ComparerResult.NotEqual;

            //Check for Jack hip ends
            if (truss.BasicTrussTypeData.TrussClass.IsJackTruss != null && truss.BasicTrussTypeData.TrussClass.IsJackTruss.Value)
            {
                int bcChordCount = truss.BottomChordData.Count;
                if (bcChordCount < 1)
                    return ComparerResult.NotEqual;

                // 100 inches converted into internal length units, used as the margin in both X
                // comparisons.
                float horizontalTolerance = UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(100f, LengthMeasurementUnit.Inches);
                bool isProperlyTruncated = false;

                //check if profile has truncation when start pitch is upwards
                ITrussChordData startChord = truss.TopChordData[0];
                bool startWithUpwardPitch = GeometryHelper.IsUpwardAnglePitch(startChord.Pitch);
                // For an upward start, the profile is truncated when the last top chord ends more
                // than the margin before the last bottom chord. Working in inches with a bottom
                // chord end at 320, a top chord end at 200 gives 300 < 320 and passes; an end at
                // 250 gives 350 and fails.
                if (startWithUpwardPitch)
                {
                    isProperlyTruncated = (truss.TopChordData[tcChordCount - 1].EndPoint.X + horizontalTolerance) < truss.BottomChordData[bcChordCount - 1].EndPoint.X;
                }

                //check if profile has truncation when start pitch is horizontal
                else if (tcChordCount > 1 && GeometryHelper.IsHorizontalPitch(startChord.Pitch))
                {
                    // For a horizontal start with more than one chord, the profile is truncated
                    // when the first top chord ends more than the margin beyond the end of the
                    // first bottom chord. Any other start, or a single horizontal chord, leaves
                    // the profile not truncated.
                    isProperlyTruncated = (truss.TopChordData[0].EndPoint.X - horizontalTolerance) > truss.BottomChordData[0].EndPoint.X;
                }

                // A single truncated upward chord is Equal without any pitch checks.
                if (isProperlyTruncated)
                {
                    isValid = ComparerResult.Equal;
                    if (tcChordCount > 1)
                    {
                        if (startWithUpwardPitch)
                        {
                            // Only the last chord can fail here, because the condition needs index
                            // == tcChordCount − 1. It fails when that chord is neither upward nor
                            // horizontal, such as a downward or vertical end.
                            for (int index = 1; index < truss.TopChordData.Count; index++)
                            {
                                ITrussChordData chordData = truss.TopChordData[index];
                                if (!GeometryHelper.IsUpwardAnglePitch(chordData.Pitch) && index == tcChordCount - 1 && !GeometryHelper.IsHorizontalPitch(chordData.Pitch))
                                    isValid = ComparerResult.NotEqual;
                            }
                        }
                        else
                        {
                            // After a horizontal start every later chord must be downward; a
                            // failure sets NotEqual, but the loop keeps running.
                            for (int index = 1; index < truss.TopChordData.Count; index++)
                            {
                                ITrussChordData chordData = truss.TopChordData[index];
                                if (!GeometryHelper.IsDownwardAnglePitch(chordData.Pitch))
                                    isValid = ComparerResult.NotEqual;
                            }
                        }
                    }
                }
            }

            //Check for non-jack hip ends
            else
            {
                // Profiles that are not jack trusses need at least two chords.
                if (truss.TopChordData.Count < 2)
                    return ComparerResult.NotEqual;

                bool validPitches;

                //find index of first chord that is not an upward pitch
                int slopedChordStartIndex = 0;
                for (int index = 0; index < truss.TopChordData.Count; index++)
                {
                    ITrussChordData chordData = truss.TopChordData[index];
                    if (!GeometryHelper.IsUpwardAnglePitch(chordData.Pitch))
                    {
                        slopedChordStartIndex = index;
                        break;
                    }
                }

                validPitches = false;
                ITrussChordData tcChord = truss.TopChordData[slopedChordStartIndex];
                // A profile may begin directly with the horizontal chord: horizontal, down, down
                // is Equal.
                if (slopedChordStartIndex == 0)
                {
                    if (!GeometryHelper.IsHorizontalPitch(tcChord.Pitch))
                    {
                        validPitches = false;
                    }
                    else
                    {
                        validPitches = true;
                    }
                }
                else if (GeometryHelper.IsVerticalPitch(tcChord.Pitch))
                {
                    // After an upward run, a vertical chord is accepted only when a horizontal
                    // chord follows it. In up, vertical, horizontal, down the index moves to the
                    // horizontal chord.
                    slopedChordStartIndex++;
                    if (slopedChordStartIndex < truss.TopChordData.Count)
                    {
                        tcChord = truss.TopChordData[slopedChordStartIndex];
                        if (GeometryHelper.IsHorizontalPitch(tcChord.Pitch))
                            validPitches = true;
                        else
                            validPitches = false;
                    }
                    else
                    {
                        validPitches = false;
                    }
                }
                else if (GeometryHelper.IsHorizontalPitch(tcChord.Pitch))
                {
                    validPitches = true;
                }
                else
                {
                    // A downward chord directly after the upward run means there is no horizontal
                    // truncation, so the result is NotEqual.
                    validPitches = false;
                }

                if (!validPitches)
                {
                    isValid = ComparerResult.NotEqual;
                }
                else
                {
                    // Moves past the horizontal chord. With nothing after it, as in up, up,
                    // horizontal, the profile is Equal.
                    slopedChordStartIndex++;
                    if (slopedChordStartIndex < truss.TopChordData.Count)
                    {
                        tcChord = truss.TopChordData[slopedChordStartIndex];
                        // One vertical chord after the horizontal is skipped, and every remaining
                        // chord must be downward. Up, horizontal, vertical, down is Equal; up,
                        // horizontal, up is NotEqual.
                        if (GeometryHelper.IsVerticalPitch(tcChord.Pitch))
                        {
                            slopedChordStartIndex++;
                        }

                        for (int index = slopedChordStartIndex; index < truss.TopChordData.Count; index++)
                        {
                            tcChord = truss.TopChordData[index];
                            if (!GeometryHelper.IsDownwardAnglePitch(tcChord.Pitch))
                            {
                                validPitches = false;
                                break;
                            }
                        }

                        isValid = validPitches ? ComparerResult.Equal : ComparerResult.NotEqual;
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
