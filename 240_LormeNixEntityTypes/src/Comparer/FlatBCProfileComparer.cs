/*
 * Reports Equal when the truss has at least one bottom chord and every bottom chord pitch is
 * horizontal. An empty list or any non-horizontal chord gives NotEqual, and null data, non-truss
 * data or a missing bottom chord list gives Unknown.
 */
using System.Collections.Generic;
using LormeNix.EntityTypes.Utility;

namespace LormeNix.EntityTypes.Comparer
{
    class FlatBCProfileComparer : IEntityTypePropertyComparer
    {
        #region IEntityTypePropertyComparer Members

        /// <see cref="IEntityTypePropertyComparer.PropertyType"/>
        public EntityTypeProperty PropertyType
        {
            get { return EntityTypeProperty.FlatBCProfile; }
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

            // Starts as NotEqual, so an empty list or a first chord that is not horizontal falls
            // through to NotEqual.
            ComparerResult isValid = ComparerResult.NotEqual;

            int bcChordCount = truss.BottomChordData.Count;

            //Check for hip ends
            if (bcChordCount >= 1 && GeometryHelper.IsHorizontalPitch(truss.BottomChordData[0].Pitch))
            {
                isValid = ComparerResult.Equal;

				if (bcChordCount > 1)
                {
                    // Chord 0 was already tested above, so the scan starts at 1 and returns at the
                    // first non-horizontal chord; horizontal, horizontal, downward fails at index
                    // 2.
                    for (int index = 1; index < bcChordCount; index++)
                    {
                        if (!GeometryHelper.IsHorizontalPitch(truss.BottomChordData[index].Pitch))
                            return ComparerResult.NotEqual;
                    }
                }
            }

            return isValid;
        }

        #endregion IEntityTypePropertyComparer Members
    }
}
