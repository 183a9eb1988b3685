/*
 * Recognises a gambrel top-chord profile on a truss for EntityTypeProperty.GambrelTCProfile.
 * Pitches are copied from the top chords in their stored order. A horizontal middle chord is
 * dropped from a five-chord list, and the remaining four are tested in sequence, stopping at the
 * first failure.
 */
using LormeNix.EntityTypes.Utility;
using System.Collections.Generic;

namespace LormeNix.EntityTypes.Comparer
{
    internal class GambrelTCProfileComparer : IEntityTypePropertyComparer
    {
        #region IEntityTypePropertyComparer Members

        public EntityTypeProperty PropertyType
        {
            get
            {
                return EntityTypeProperty.GambrelTCProfile;
            }
        }

        public ComparePrecedenceHint ComparePrecedence
        {
            get
            {
                return ComparePrecedenceHint.Middle;
            }
        }

        public ComparerResult Compare(IEntityTypeData data, EntityTypeEditorSettings editorSettings)
        {
            if(data == null || !(data is ITrussTypeData))
            {
                return ComparerResult.Unknown;
            }
            ITrussTypeData trussData = (ITrussTypeData)data;

            if(trussData.TopChordData == null)
            {
                return ComparerResult.Unknown;
            }

            // The bounds are inclusive, so only four or five chords go on. Three or six chords
            // give NotEqual without any pitch being read.
            if(trussData.TopChordData.Count < 4 || trussData.TopChordData.Count > 5)
            {
                return ComparerResult.NotEqual;
            }

            bool result = false;
            // Pitches are copied into a separate list so the middle one can be removed without
            // changing the truss data.
            List<float> chordPitches = new List<float>();
            foreach(ITrussChordData trussChord in trussData.TopChordData)
            {
                chordPitches.Add(trussChord.Pitch);
            }

            // For example [up, up, horizontal, down, down] loses index 2 and is then tested as
            // four chords. A middle chord that is not horizontal keeps the count at five, which
            // skips the test below and ends NotEqual.
            if(chordPitches.Count == 5)
            {
                // check to see if there is a horizontal chord in the middle,
                // used in cases where a center panel top chord was added to
                // a top drawn gambrel top chord profile.
                if (GeometryHelper.IsHorizontalPitch(chordPitches[2]))
                {
                    chordPitches.RemoveAt(2);
                }
            }

            if(chordPitches.Count == 4)
            {
                result = true;
                // The initial 0.0 is never used, because the pairwise steepness test first runs at
                // index 1, after chord 0's pitch has been stored.
                float previousPitch = 0.0f;

                // check the pitches for an upward-then-downward pattern with the outer chords steeper
                for(int counter = 0; counter < chordPitches.Count; counter++)
                {
                    float pitch = chordPitches[counter];

                    // Each step overwrites result. Only the current chord's direction test, plus
                    // at indexes 1 and 3 the steepness comparison with the previous chord, decides
                    // whether the loop breaks.
                    if(counter < 2)
                    {
                        result = GeometryHelper.IsUpwardAnglePitch(pitch);
                        if (counter == 1)
                        {
                            result &= GeometryHelper.IsSteeperPitch(previousPitch, pitch);
                        }
                    }
                    else
                    {
                        result = GeometryHelper.IsDownwardAnglePitch(pitch);
                        if (counter == 3)
                        {
                            result &= GeometryHelper.IsSteeperPitch(pitch, previousPitch);
                        }
                    }

                    if(!result)
                    {
                        break;
                    }

                    previousPitch = chordPitches[counter];
                }
            }

            return result ? ComparerResult.Equal : ComparerResult.NotEqual;
        }

        #endregion

    }
}
