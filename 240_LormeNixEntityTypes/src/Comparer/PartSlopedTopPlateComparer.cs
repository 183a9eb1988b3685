/*
 * Marks a wall's top plate as EntityTypeProperty.PartSlopedTopPlate when consolidation leaves
 * exactly two plates, one horizontal and the other sloped. Null, non-wall or missing top plate
 * data gives Unknown. Any other shape gives NotEqual.
 */
using LormeNix.EntityTypes.Utility;
using System.Collections.Generic;

namespace LormeNix.EntityTypes.Comparer
{
    internal class PartSlopedTopPlateComparer : IEntityTypePropertyComparer
    {
        #region IEntityTypePropertyComparer Members

        public EntityTypeProperty PropertyType
        {
            get
            {
                return EntityTypeProperty.PartSlopedTopPlate;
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
            ComparerResult result = ComparerResult.NotEqual;
            if(consolidatedWallPlateData.Count == 2)
            {
                // Four pairings are accepted: a rising or falling plate followed by a horizontal
                // one, or a horizontal plate followed by a rising or falling one. The horizontal
                // part may sit on either side, and the sloped part may run either way. A pair in
                // which no plate passes IsHorizontalPitch matches none of these and stays
                // NotEqual.
                if(((GeometryHelper.IsUpwardAnglePitch(consolidatedWallPlateData[0].Pitch)) && (GeometryHelper.IsHorizontalPitch(consolidatedWallPlateData[1].Pitch))) ||
                    ((GeometryHelper.IsDownwardAnglePitch(consolidatedWallPlateData[0].Pitch)) && (GeometryHelper.IsHorizontalPitch(consolidatedWallPlateData[1].Pitch))) ||
                    ((GeometryHelper.IsHorizontalPitch(consolidatedWallPlateData[0].Pitch)) && (GeometryHelper.IsUpwardAnglePitch(consolidatedWallPlateData[1].Pitch))) ||
                    ((GeometryHelper.IsHorizontalPitch(consolidatedWallPlateData[0].Pitch)) && (GeometryHelper.IsDownwardAnglePitch(consolidatedWallPlateData[1].Pitch))))
                {
                    result = ComparerResult.Equal;
                }
            }

            return result;
        }

        #endregion

    }
}
