/*
 * Reports Equal when the top and bottom chord lists have the same non-zero length and each top
 * chord has the same pitch, per GeometryHelper.IsSamePitch, as the bottom chord at the same index.
 * Null data, non-truss data or a missing list gives Unknown.
 */
using System.Collections.Generic;
using LormeNix.EntityTypes.Utility;

namespace LormeNix.EntityTypes.Comparer
{
    class TCParallelToBCProfileComparer : IEntityTypePropertyComparer
    {
        #region IEntityTypePropertyComparer Members

        /// <see cref="IEntityTypePropertyComparer.PropertyType"/>
        public EntityTypeProperty PropertyType
        {
            get { return EntityTypeProperty.TCParallelToBCProfile; }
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

            // Chords are paired by index, so differing chord counts or an empty list give NotEqual
            // before any pitch is compared.
            if (truss.BottomChordData.Count <= 0 || truss.TopChordData.Count <= 0 || truss.BottomChordData.Count != truss.TopChordData.Count)
                return ComparerResult.NotEqual;

            // Order matters: top chords up, down against bottom chords down, up fail at index 0,
            // even though the same pitches occur.
            for (int index = 0; index < truss.TopChordData.Count; index++)
            {
                ITrussChordData tcChordData = truss.TopChordData[index];
                ITrussChordData bcChordData = truss.BottomChordData[index];

                if (!GeometryHelper.IsSamePitch(tcChordData.Pitch, bcChordData.Pitch))
                    return ComparerResult.NotEqual;
            }

            return ComparerResult.Equal;
        }

        #endregion IEntityTypePropertyComparer Members
    }
}
