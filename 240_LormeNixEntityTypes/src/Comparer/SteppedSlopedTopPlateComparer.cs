/*
 * Decides EntityTypeProperty.SteppedSlopedTopPlate. The consolidated top plates must be exactly
 * two, sloping the same way, and must meet at a vertical step. Null, non-wall or missing top plate
 * data gives Unknown, and every other failure leaves NotEqual.
 */
using LormeNix.EntityTypes.Utility;
using LormeNix.Geometry.Utilities;
using System.Collections.Generic;

namespace LormeNix.EntityTypes.Comparer
{
    internal class SteppedSlopedTopPlateComparer : IEntityTypePropertyComparer
    {
        #region IEntityTypePropertyComparer Members

        public EntityTypeProperty PropertyType
        {
            get
            {
                return EntityTypeProperty.SteppedSlopedTopPlate;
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
                // Both plates must pass the upward test, or both must pass the downward test. A
                // rising plate next to a falling one stays NotEqual here.
                if(consolidatedWallPlateData.TrueForAll(tp => GeometryHelper.IsUpwardAnglePitch(tp.Pitch)) || consolidatedWallPlateData.TrueForAll(tp => GeometryHelper.IsDownwardAnglePitch(tp.Pitch)))
                {
                    // The junction test requires plate 0's end X to be within Tolerance.Onemm of
                    // plate 1's start X, while their Y values differ by more than Tolerance.Onemm.
                    // For example, X 3000 for both with Y values of 2700 and 2400 gives a 300 gap.
                    if(System.Math.Abs(consolidatedWallPlateData[0].EndPoint.X - consolidatedWallPlateData[1].StartPoint.X) <= Tolerance.Onemm)
                    {
                        if(System.Math.Abs(consolidatedWallPlateData[0].EndPoint.Y - consolidatedWallPlateData[1].StartPoint.Y) > Tolerance.Onemm)
                        {
                            result = ComparerResult.Equal;
                        }
                    }
                }
            }

            return result;
        }

        #endregion

    }
}
