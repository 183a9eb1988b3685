/*
 * Detects a stepped bottom chord. It looks for two horizontal bottom chords, each at least
 * editorSettings.VaultedSteppedBCProfileMinHorizSegmentLength long, whose start heights differ by
 * more than Tolerance.Distance and by no more than editorSettings.SteppedBCProfileMaxStepHeight.
 * Fewer than three bottom chords gives NotEqual; null data, non-truss data or a missing list gives
 * Unknown.
 */
using LormeNix.EntityTypes.Utility;
using LormeNix.Geometry.Utilities;

namespace LormeNix.EntityTypes.Comparer
{
    class SteppedBCProfileComparer : IEntityTypePropertyComparer
    {
        #region IEntityTypePropertyComparer Members

        /// <see cref="IEntityTypePropertyComparer.PropertyType"/>
        public EntityTypeProperty PropertyType
        {
            get { return EntityTypeProperty.SteppedBCProfile; }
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

            if (truss.BottomChordData == null)
                return ComparerResult.Unknown;

            if (truss.BottomChordData.Count < 3)
                return ComparerResult.NotEqual;

            bool validStepHeight = false;
            // Reference horizontal chord that later qualifying horizontal chords are measured
            // against.
            ITrussChordData firstValidHorizontalPitch = null;

            foreach (var chordData in truss.BottomChordData)
            {
                // Length is the straight start-to-end distance; shorter chords are skipped
                // whatever their pitch.
                if (Point2DUtils.GetDistPointPoint(chordData.StartPoint, chordData.EndPoint) >= editorSettings.VaultedSteppedBCProfileMinHorizSegmentLength)
                {
                    if (GeometryHelper.IsHorizontalPitch(chordData.Pitch))
                    {
                        if (null == firstValidHorizontalPitch)
                        {
                            firstValidHorizontalPitch = chordData;
                        }
                        else
                        {
                            // The first later chord within the step limit decides the result and
                            // ends the scan. With a limit of 12 and heights 0, 30, 36, the chord
                            // at 30 is too far, so it becomes the reference, and then 36 − 30 = 6
                            // gives Equal. With heights 0, 0, 5, the second chord is within the
                            // limit but level, so the result is NotEqual and the chord at 5 is
                            // never reached.
                            if ((System.Math.Abs(chordData.StartPoint.Y - firstValidHorizontalPitch.StartPoint.Y) <= editorSettings.SteppedBCProfileMaxStepHeight))
                            {
                                validStepHeight = System.Math.Abs(chordData.StartPoint.Y - firstValidHorizontalPitch.StartPoint.Y) > Tolerance.Distance;
                                break;
                            }
                            else
                                firstValidHorizontalPitch = chordData;
                        }
                    }
                }
            }

            if (!validStepHeight)
                return ComparerResult.NotEqual;

            return ComparerResult.Equal;
        }

        #endregion IEntityTypePropertyComparer Members
    }
}
