/*
 * Decides EntityTypeProperty.NorthlightSlopedTopPlate for a wall. The consolidated top plates must
 * be exactly two, rising and then falling, and must meet at a vertical step. Null, non-wall or
 * missing top plate data gives Unknown.
 */
using LormeNix.EntityTypes.Utility;
using LormeNix.Geometry.Utilities;
using System.Collections.Generic;

namespace LormeNix.EntityTypes.Comparer
{
    internal class NorthlightSlopedTopPlateComparer : IEntityTypePropertyComparer
    {
        #region IEntityTypePropertyComparer Members

        public EntityTypeProperty PropertyType
        {
            get
            {
                return EntityTypeProperty.NorthlightSlopedTopPlate;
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
            // Order matters: plate 0 must pass IsUpwardAnglePitch and plate 1 must pass
            // IsDownwardAnglePitch. The count test short-circuits before either index is read.
            if((consolidatedWallPlateData.Count == 2) && (GeometryHelper.IsUpwardAnglePitch(consolidatedWallPlateData[0].Pitch)) && (GeometryHelper.IsDownwardAnglePitch(consolidatedWallPlateData[1].Pitch)))
            {
                // The junction compares plate 0's end with plate 1's start. X must agree within
                // Tolerance.Onemm while Y must differ by more than it. For example, both at X 2000
                // with Y values of 2400 and 1800 gives a 600 gap.
                if(System.Math.Abs(consolidatedWallPlateData[0].EndPoint.X - consolidatedWallPlateData[1].StartPoint.X) <= Tolerance.Onemm)
                {
                    if(System.Math.Abs(consolidatedWallPlateData[0].EndPoint.Y - consolidatedWallPlateData[1].StartPoint.Y) > Tolerance.Onemm)
                    {
                        result = ComparerResult.Equal;
                    }
                }
            }

            return result;
        }

        #endregion

    }
}
