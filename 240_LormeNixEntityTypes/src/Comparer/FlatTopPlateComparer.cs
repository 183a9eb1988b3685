/*
 * Top-plate counterpart of the flat bottom check. A wall matches EntityTypeProperty.FlatTopPlate
 * only when its consolidated top plates come to one entry that passes IsHorizontalPitch. Null or
 * non-wall data, or missing top plate data, gives Unknown.
 */
using LormeNix.EntityTypes.Utility;
using System.Collections.Generic;

namespace LormeNix.EntityTypes.Comparer
{
    internal class FlatTopPlateComparer : IEntityTypePropertyComparer
    {
        #region IEntityTypePropertyComparer Members

        public EntityTypeProperty PropertyType
        {
            get
            {
                return EntityTypeProperty.FlatTopPlate;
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

            if(wallData.TopPlateData == null)
            {
                return ComparerResult.Unknown;
            }
            List<IWallPlateData> consolidatedWallPlateData = ComparerHelper.ConsolidateWallPlateData(wallData.TopPlateData, true);
            // Two horizontal plates fail here on count alone, whatever their heights. An empty
            // list also returns NotEqual before index 0 would be read.
            if((consolidatedWallPlateData.Count != 1) || (!GeometryHelper.IsHorizontalPitch(consolidatedWallPlateData[0].Pitch)))
            {
                return ComparerResult.NotEqual;
            }

            return ComparerResult.Equal;
        }

        #endregion

    }
}
