/*
 * Accepts exactly three top chords pitched upward, vertical, then downward, in that order; any
 * other count or order gives NotEqual. The as cast together with the null-conditional check turns
 * null data, non-truss data or a missing top chord list into Unknown.
 */
using System.Collections.Generic;
using LormeNix.EntityTypes.Utility;

namespace LormeNix.EntityTypes.Comparer
{
    class NorthlightTCProfileComparer : IEntityTypePropertyComparer
    {
        #region IEntityTypePropertyComparer Members

        /// <see cref="IEntityTypePropertyComparer.PropertyType"/>
        public EntityTypeProperty PropertyType
        {
            get { return EntityTypeProperty.NorthlightTCProfile; }
        }

        public ComparePrecedenceHint ComparePrecedence
        {
            get { return ComparePrecedenceHint.Middle; }
        }

        /// <see cref="IEntityTypePropertyComparer.Compare"/>
        public ComparerResult Compare(IEntityTypeData data, EntityTypeEditorSettings editorSettings)
        {
            var truss = data as ITrussTypeData;

            if (truss?.TopChordData == null)
                return ComparerResult.Unknown;

            ComparerResult isValid = ComparerResult.NotEqual;

            // A count other than three fails even when the pitches fit, so up, vertical, down,
            // down is NotEqual.
            if (truss.TopChordData.Count == 3 && GeometryHelper.IsUpwardAnglePitch(truss.TopChordData[0].Pitch) && GeometryHelper.IsVerticalPitch(truss.TopChordData[1].Pitch) && GeometryHelper.IsDownwardAnglePitch(truss.TopChordData[2].Pitch))
                isValid = ComparerResult.Equal;

            return isValid;
        }
        #endregion IEntityTypePropertyComparer Members
    }
}
