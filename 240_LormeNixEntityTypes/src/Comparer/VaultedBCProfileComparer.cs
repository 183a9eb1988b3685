/*
 * Reports Equal when the bottom chord contains a horizontal chord at least
 * editorSettings.VaultedSteppedBCProfileMinHorizSegmentLength long with an upward chord just
 * before it or a downward chord just after it. Null data, non-truss data or a missing list gives
 * Unknown. Fewer than two chords, or no such horizontal chord, gives NotEqual.
 */
using System.Collections.Generic;
using LormeNix.EntityTypes.Utility;
using LormeNix.Geometry.Utilities;

namespace LormeNix.EntityTypes.Comparer
{
    class VaultedBCProfileComparer : IEntityTypePropertyComparer
    {
        #region IEntityTypePropertyComparer Members

        /// <see cref="IEntityTypePropertyComparer.PropertyType"/>
        public EntityTypeProperty PropertyType
        {
            get { return EntityTypeProperty.VaultedBCProfile; }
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

            if (truss.BottomChordData.Count < 2)
                return ComparerResult.NotEqual;

            int bcPitchCount = truss.BottomChordData.Count;

            for (int index = 0; index < bcPitchCount; index++)
            {
                ITrussChordData chordData = truss.BottomChordData[index];
                // Only the horizontal chord's straight start-to-end length is checked; its sloped
                // neighbours may be of any length.
                if (Point2DUtils.GetDistPointPoint(chordData.StartPoint, chordData.EndPoint) >= editorSettings.VaultedSteppedBCProfileMinHorizSegmentLength)
                {
                    if (GeometryHelper.IsHorizontalPitch(chordData.Pitch))
                    {
                        //Check upward before
                        if (index != 0)
                        {
                            // The index != 0 guard protects the look back; upward, horizontal is
                            // Equal at index 1.
                            if (GeometryHelper.IsUpwardAnglePitch(truss.BottomChordData[index - 1].Pitch))
                                return ComparerResult.Equal;
                        }

                        //Check downward after
                        if (index != bcPitchCount - 1)
                        {
                            // Checked even when no upward chord comes before, so horizontal,
                            // downward is Equal at index 0, while horizontal, upward is not.
                            if (GeometryHelper.IsDownwardAnglePitch(truss.BottomChordData[index + 1].Pitch))
                                return ComparerResult.Equal;
                        }
                    }
                }
            }

            // Reached only when no qualifying horizontal chord has a matching neighbour.
            return ComparerResult.NotEqual;
        }

        #endregion IEntityTypePropertyComparer Members
    }
}
