/*
 * Applies the single-sloped-plate rule of the bottom-plate version to the top plate, for
 * EntityTypeProperty.FullSlopedTopPlate. Null, non-wall or missing top plate data gives Unknown.
 * Equal needs exactly one consolidated plate that passes either the upward or the downward angle
 * test.
 */
using LormeNix.EntityTypes.Utility;
using System.Collections.Generic;

namespace LormeNix.EntityTypes.Comparer
{
    internal class FullSlopedTopPlateComparer : IEntityTypePropertyComparer
    {
        #region IEntityTypePropertyComparer Members

        public EntityTypeProperty PropertyType
        {
            get
            {
                return EntityTypeProperty.FullSlopedTopPlate;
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
            // Two sloped plates, such as a rise followed by a fall, fail the count test and return
            // NotEqual. Only a lone plate's direction is examined, and either direction is enough.
            if((consolidatedWallPlateData.Count != 1) || ((!GeometryHelper.IsUpwardAnglePitch(consolidatedWallPlateData[0].Pitch)) && (!GeometryHelper.IsDownwardAnglePitch(consolidatedWallPlateData[0].Pitch))))
            {
                return ComparerResult.NotEqual;
            }

            return ComparerResult.Equal;
        }

        #endregion

    }
}
