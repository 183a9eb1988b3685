/*
 * Top-plate form of the stepped check, for EntityTypeProperty.SteppedTopPlate. It needs exactly
 * two consolidated top plates, both passing IsHorizontalPitch, whose segments get a nonzero result
 * from GeometryHelper.CompareLineSegMidPointHeights. Null, non-wall or missing top plate data
 * gives Unknown.
 */
using LormeNix.EntityTypes.Utility;
using System.Collections.Generic;

namespace LormeNix.EntityTypes.Comparer
{
    internal class SteppedTopPlateComparer : IEntityTypePropertyComparer
    {
        #region IEntityTypePropertyComparer Members

        public EntityTypeProperty PropertyType
        {
            get
            {
                return EntityTypeProperty.SteppedTopPlate;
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
            // Counts other than two, or a pair that includes a sloped plate, stay NotEqual. A
            // single flat top plate fails here and matches the flat top plate rule instead.
            if(consolidatedWallPlateData.Count == 2)
            {
                if(consolidatedWallPlateData.TrueForAll(tp => (GeometryHelper.IsHorizontalPitch(tp.Pitch))))
                {
                    // Only a return of 0 is treated as NotEqual; any nonzero value, positive or
                    // negative, gives Equal, so plate order makes no difference to the result.
                    result = (GeometryHelper.CompareLineSegMidPointHeights(consolidatedWallPlateData[0].StartPoint, consolidatedWallPlateData[0].EndPoint, 
                        consolidatedWallPlateData[1].StartPoint, consolidatedWallPlateData[1].EndPoint) == 0 ? ComparerResult.NotEqual : ComparerResult.Equal);
                }
            }

            return result;
        }

        #endregion

    }
}
