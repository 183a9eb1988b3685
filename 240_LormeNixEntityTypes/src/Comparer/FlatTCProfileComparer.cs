/*
 * Reports Equal when the truss has at least one top chord and all of its top chords have
 * horizontal pitches, the same test FlatBCProfileComparer applies to bottom chords. Null data,
 * non-truss data or a missing top chord list gives Unknown.
 */
using System.Collections.Generic;
using LormeNix.EntityTypes.Utility;

namespace LormeNix.EntityTypes.Comparer
{
    class FlatTCProfileComparer : IEntityTypePropertyComparer
    {
        #region IEntityTypePropertyComparer Members

        /// <see cref="IEntityTypePropertyComparer.PropertyType"/>
        public EntityTypeProperty PropertyType
        {
            get { return EntityTypeProperty.FlatTCProfile; }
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

            // Default result for an empty list or for a first chord that is not horizontal.
            ComparerResult isValid = ComparerResult.NotEqual;

            int tcChordCount = truss.TopChordData.Count;

            //Check for hip ends
            if (tcChordCount >= 1 && GeometryHelper.IsHorizontalPitch(truss.TopChordData[0].Pitch))
            {
                isValid = ComparerResult.Equal;

				if (tcChordCount > 1)
                {
                    // Any later chord that is not horizontal makes an otherwise flat profile
                    // NotEqual; horizontal, horizontal, upward fails at index 2.
                    for (int index = 1; index < tcChordCount; index++)
                    {
                        if (!GeometryHelper.IsHorizontalPitch(truss.TopChordData[index].Pitch))
                            return ComparerResult.NotEqual;
                    }
                }
            }

            return isValid;
        }

        #endregion IEntityTypePropertyComparer Members
    }
}
