/*
 * Checks a wall for EntityTypeProperty.FlatBottomPlate. Null or non-wall data, or a missing bottom
 * plate, gives Unknown. Equal needs the consolidated bottom plates to come to exactly one entry
 * that passes IsHorizontalPitch.
 */
using LormeNix.EntityTypes.Utility;
using System.Collections.Generic;

namespace LormeNix.EntityTypes.Comparer
{
    internal class FlatBottomPlateComparer : IEntityTypePropertyComparer
    {
        #region IEntityTypePropertyComparer Members

        public EntityTypeProperty PropertyType
        {
            get
            {
                return EntityTypeProperty.FlatBottomPlate;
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
            if(data == null || !(data is IWallTypeData))
            {
                return ComparerResult.Unknown;
            }
            IWallTypeData wallData = data as IWallTypeData;

            if(wallData.BottomPlateData == null)
            {
                return ComparerResult.Unknown;
            }
            // Bottom plates are consolidated with the flag set to false, while the top-plate
            // comparers here pass true.
            List<IWallPlateData> consolidatedWallPlateData = ComparerHelper.ConsolidateWallPlateData(wallData.BottomPlateData, false);
            // No plates, several plates, or a single plate that fails the horizontal test all
            // return NotEqual. The count check runs first, so index 0 is never read on an empty
            // list.
            if((consolidatedWallPlateData.Count != 1) || (!GeometryHelper.IsHorizontalPitch(consolidatedWallPlateData[0].Pitch)))
            {
                return ComparerResult.NotEqual;
            }

            return ComparerResult.Equal;
        }

        #endregion

    }
}
