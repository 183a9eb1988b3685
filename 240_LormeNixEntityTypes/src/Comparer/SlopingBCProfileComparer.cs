/*
 * Reports Equal when at least one bottom chord has a pitch that is neither horizontal nor
 * vertical. Null data, non-truss data or a missing bottom chord list gives Unknown, and an empty
 * list gives NotEqual.
 */
using System.Collections.Generic;
using LormeNix.EntityTypes.Utility;

namespace LormeNix.EntityTypes.Comparer
{
    class SlopingBCProfileComparer : IEntityTypePropertyComparer
    {
        #region IEntityTypePropertyComparer Members

        /// <see cref="IEntityTypePropertyComparer.PropertyType"/>
        public EntityTypeProperty PropertyType
        {
            get { return EntityTypeProperty.SlopingBCProfile; }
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

            if (truss.BottomChordData.Count < 1)
                return ComparerResult.NotEqual;

            bool sloped = false;
            // The loop does not stop early, and a single sloped chord anywhere is enough:
            // horizontal, upward, horizontal is Equal.
            foreach (var chordData in truss.BottomChordData)
            {
                if (!GeometryHelper.IsHorizontalPitch(chordData.Pitch) && !GeometryHelper.IsVerticalPitch(chordData.Pitch))
                    sloped = true;
            }

            if (!sloped)
                return ComparerResult.NotEqual;

            return ComparerResult.Equal;
        }

        #endregion IEntityTypePropertyComparer Members
    }
}
