/*
 * Decides whether a truss's top chord profile counts as curved by walking the chord pitches in
 * order: an optional run of upward chords, at most one horizontal chord, then downward chords to
 * the end. Null data, non-truss data or a missing top chord list gives Unknown; every other
 * failure gives NotEqual. Only pitches are read, through GeometryHelper, and editorSettings is not
 * used.
 */
using System.Collections.Generic;
using LormeNix.EntityTypes.Utility;

namespace LormeNix.EntityTypes.Comparer
{
    class CurvedTCProfileComparer : IEntityTypePropertyComparer
    {
        #region IEntityTypePropertyComparer Members

        /// <see cref="IEntityTypePropertyComparer.PropertyType"/>
        public EntityTypeProperty PropertyType
        {
            get { return EntityTypeProperty.CurvedTCProfile; }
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

            var tcChords = truss.TopChordData;
            var tcChordCount = tcChords.Count;

            // Fewer than three chords cannot form a curve, so the result is NotEqual; this also
            // guarantees that tcChords[0] below exists.
            if (tcChordCount < 3)
                return ComparerResult.NotEqual;

            int noOfUp = 0;
            int noOfDown = 0;
            var startChord = tcChords[0];

            // Index of the first chord after the upward run. It stays -1 when the first chord is
            // not upward and is then reset to 0, so the downward scan starts at the beginning.
            int upPitchEndIndex = -1;

            if (GeometryHelper.IsUpwardAnglePitch(startChord.Pitch))
            {
                for (int tcChordIndex = 0; tcChordIndex < tcChordCount; tcChordIndex++)
                {
                    // Set before the checks so that on break it points at the first non-upward
                    // chord; after a counted upward chord it moves one past that chord.
                    upPitchEndIndex = tcChordIndex;
                    var chord = tcChords[tcChordIndex];

                    if (GeometryHelper.IsVerticalPitch(chord.Pitch))
                        return ComparerResult.NotEqual;

                    if (!GeometryHelper.IsUpwardAnglePitch(chord.Pitch))
                        break;

                    noOfUp++;
                    upPitchEndIndex = tcChordIndex + 1;

                    // Each upward chord after the first is rejected if IsSteeperPitch reports it
                    // steeper than the chord before it, so the rise must not get steeper as it
                    // climbs.
                    if (tcChordIndex > 0)
                    {
                        if (GeometryHelper.IsSteeperPitch(chord.Pitch, tcChords[tcChordIndex - 1].Pitch))
                            return ComparerResult.NotEqual;
                    }
                }
            }

            if (upPitchEndIndex < 0)
                upPitchEndIndex = 0;

            // A single horizontal chord at the crown is skipped: up, up, up, horizontal, down
            // starts the downward scan at index 4. A second horizontal chord, or a vertical one,
            // fails the loop below.
            if (upPitchEndIndex < tcChordCount && GeometryHelper.IsHorizontalPitch(tcChords[upPitchEndIndex].Pitch))
                upPitchEndIndex++;

            for (int tcChordIndex = upPitchEndIndex; tcChordIndex < tcChordCount; tcChordIndex++)
            {
                ITrussChordData chord = tcChords[tcChordIndex];

                if (GeometryHelper.IsDownwardAnglePitch(chord.Pitch))
                {
                    noOfDown++;

                    // The first downward chord has no predecessor in this run. Each later one is
                    // rejected when its predecessor is steeper, so the fall must not get flatter.
                    if (tcChordIndex > upPitchEndIndex)
                    {
                        if (GeometryHelper.IsSteeperPitch(tcChords[tcChordIndex - 1].Pitch, chord.Pitch))
                            return ComparerResult.NotEqual;
                    }
                }
                else
                    return ComparerResult.NotEqual;
            }

            // At least one side needs three or more sloped chords. Up, up, up, down passes on
            // noOfUp = 3, while up, up, down, down has 2 and 2 and fails.
            if (noOfUp < 3 && noOfDown < 3)
                return ComparerResult.NotEqual;

            return ComparerResult.Equal;
        }

        #endregion IEntityTypePropertyComparer Members
    }
}
