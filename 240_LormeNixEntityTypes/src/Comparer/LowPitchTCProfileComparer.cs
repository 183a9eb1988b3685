/*
 * Accepts a top chord profile whose sloped chords are all no steeper than
 * editorSettings.LowPitchTCProfileMaxPitch; horizontal and vertical chords are ignored. Null data,
 * non-truss data or a missing top chord list gives Unknown, and an empty list gives NotEqual.
 */
using System.Collections.Generic;
using LormeNix.EntityTypes.Utility;

namespace LormeNix.EntityTypes.Comparer
{
    class LowPitchTCProfileComparer : IEntityTypePropertyComparer
    {
        #region IEntityTypePropertyComparer Members

        /// <see cref="IEntityTypePropertyComparer.PropertyType"/>
        public EntityTypeProperty PropertyType
        {
            get { return EntityTypeProperty.LowPitchTCProfile; }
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

            if (truss.TopChordData.Count <= 0)
                return ComparerResult.NotEqual;

            bool validPitch = false;
            foreach (var chordData in truss.TopChordData)
            {
                // Only chords that are neither horizontal nor vertical are measured. The first one
                // steeper than the limit ends the scan with NotEqual.
                if (!GeometryHelper.IsHorizontalPitch(chordData.Pitch) && !GeometryHelper.IsVerticalPitch(chordData.Pitch))
                {
                    if (GeometryHelper.IsSteeperPitch(chordData.Pitch, editorSettings.LowPitchTCProfileMaxPitch))
                        return ComparerResult.NotEqual;

                    validPitch = true;
                }
            }

            // A profile made only of horizontal and vertical chords has no sloped chord to
            // measure, so it is NotEqual.
            if (!validPitch)
                return ComparerResult.NotEqual;

            return ComparerResult.Equal;
        }

        #endregion IEntityTypePropertyComparer Members
    }
}
