/*
 * Decides the inverted shape property from chord angles that GeometryHelper derives for both chord
 * lists. The top chord angles are computed using the direction flag returned for the bottom
 * chords. Only trusses with one or two top chords and two or three bottom chords are examined;
 * every other count gives NotEqual. Null data, non-truss data or a missing chord list gives
 * Unknown.
 */
using LormeNix.EntityTypes.Utility;
using System;

namespace LormeNix.EntityTypes.Comparer
{
    /// <summary>
    /// Checks if the second BC chord rises more steeply than the first BC chord and every TC chord.
    /// </summary>
    class InvertedShapeComparer : IEntityTypePropertyComparer
    {
        #region IEntityTypePropertyComparer Members

        /// <see cref="IEntityTypePropertyComparer.PropertyType"/>
        public EntityTypeProperty PropertyType
        {
            get { return EntityTypeProperty.InvertedShape; }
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

            if (truss.TopChordData == null || truss.BottomChordData == null)
                return ComparerResult.Unknown;

            bool equalityFlag = false;

            int totalTCChords = truss.TopChordData.Count;
            int totalBCChords = truss.BottomChordData.Count;

            // This is a shape gate: any other chord counts leave equalityFlag false.
            if (totalTCChords == 1 || totalTCChords == 2)
            {
                if (totalBCChords == 2 || totalBCChords == 3)
                {
                    //Check BC chord pitches
                    bool isBCIncreasing;
                    var bcPitches = GeometryHelper.GetChordAnglesIncreasing(truss.BottomChordData, out isBCIncreasing);

                    var tcPitches = GeometryHelper.GetChordAngles(truss.TopChordData, isBCIncreasing);

                    equalityFlag = GeometryHelper.IsHorizontalPitch(bcPitches[0]) || (bcPitches[0] > 0 && bcPitches[0] < 5); // End bearings can hold small pitches
                    // With three bottom chords, the third angle must also be vertical, on top of
                    // the first angle passing the horizontal-or-small-pitch test.
                    if (bcPitches.Count == 3)
                        equalityFlag &= GeometryHelper.IsVerticalPitch(bcPitches[2]);

                    if (equalityFlag)
                    {
                        // Starts at 0, so negative top chord angles never raise the maximum. For
                        // angles -10 and 20 the maximum is 20; for -10 alone it stays 0.
                        float maxTCchordAngle = 0;
                        for (int i = 0; i < tcPitches.Count; i++)
                            maxTCchordAngle = Math.Max(maxTCchordAngle, tcPitches[i]);

                        // The second bottom chord angle must be upward and steeper than both the
                        // first bottom chord angle and the steepest top chord angle.
                        equalityFlag = GeometryHelper.IsUpwardAnglePitch(bcPitches[1])
                            && GeometryHelper.IsSteeperPitch(bcPitches[1], bcPitches[0])
                            && GeometryHelper.IsSteeperPitch(bcPitches[1], maxTCchordAngle);
                    }
                }
            }

            if (equalityFlag)
                return ComparerResult.Equal;

            return ComparerResult.NotEqual;
        }

        #endregion IEntityTypePropertyComparer Members
    }
}
