/*
 * Decides EntityTypeProperty.SteppedBottomPlate. A wall's consolidated bottom plates must be
 * exactly two, both passing IsHorizontalPitch, and GeometryHelper.CompareLineSegMidPointHeights
 * must return a nonzero value for their segments. Null, non-wall or missing bottom plate data
 * gives Unknown.
 */
using LormeNix.EntityTypes.Utility;
using System.Collections.Generic;

namespace LormeNix.EntityTypes.Comparer
{
    internal class SteppedBottomPlateComparer : IEntityTypePropertyComparer
    {
        #region IEntityTypePropertyComparer Members

        public EntityTypeProperty PropertyType
        {
            get
            {
                return EntityTypeProperty.SteppedBottomPlate;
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
            List<IWallPlateData> consolidatedWallPlateData = ComparerHelper.ConsolidateWallPlateData(wallData.BottomPlateData, false);
            ComparerResult result = ComparerResult.NotEqual;
            // One plate, three or more plates, or a pair in which either plate fails the
            // horizontal test all stay NotEqual.
            if(consolidatedWallPlateData.Count == 2)
            {
                if(consolidatedWallPlateData.TrueForAll(tp => (GeometryHelper.IsHorizontalPitch(tp.Pitch))))
                {
                    // The points are passed as plate 0's start and end, then plate 1's start and
                    // end. A return of 0 maps to NotEqual and any other value maps to Equal
                    // whatever its sign, so which plate sits higher does not change the result.
                    result = (GeometryHelper.CompareLineSegMidPointHeights(consolidatedWallPlateData[0].StartPoint, consolidatedWallPlateData[0].EndPoint,
                        consolidatedWallPlateData[1].StartPoint, consolidatedWallPlateData[1].EndPoint) == 0 ? ComparerResult.NotEqual : ComparerResult.Equal);
                }
            }

            return result;
        }

        #endregion

    }
}
